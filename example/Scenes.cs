/*
 * Builds each scene in code when the player loads it. BuildSettings gives each scene's name and
 * the method that makes it, in build-index order. Player.Begin loads index 0, and
 * SceneManager.LoadScene looks a name up by its index in this array. Every object is made through
 * Make, and a new GameObject adds itself to the player's object list, so the next load destroys it
 * unless it was kept with DontDestroyOnLoad. The game scene wires one manager, four buildings, one
 * sound manager and three monsters that share the same three effects.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Makes each scene in code when it loads, as its scene in the editor would be: the objects and
/// components that the scripts use, with the fields set that the scripts read.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The array order is the build index: Main must stay first, because Begin loads index 0.
    /// </summary>
    public static readonly (string name, Action make)[] BuildSettings = { ("Main", MainScene), ("Game", GameScene), ("Credits", CreditsScene) };

    /// <summary>
    /// The GameObject adds itself to Player.objects in its constructor, so whatever this makes
    /// belongs to the scene being loaded.
    /// </summary>
    static T Make<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

    static void MainScene()
    {
        Make<mainMenu>("Menu");
        var menuSound = Make<soundManager>("MenuSound");
        // The source needs a clip to play; music is also set as that clip, so a Play on the source
        // writes the music clip's name.
        menuSound.sound = menuSound.gameObject.AddComponent<AudioSource>();
        menuSound.button = new AudioClip { name = "button" };
        menuSound.music = menuSound.sound.clip = new AudioClip { name = "music" };
    }

    static void CreditsScene() => Make<creditButton>("Back");

    static void GameScene()
    {
        var game = Make<Game_Manager>("GameManager");
        game.Money = 100;
        game.MoneyDelay = 1;
        game.MoneyIncreaseMultiplier = 1;
        game.MonsterSpawnDelay = 20;
        game.MonsterDamage = 10;
        game.DamageMultiplier = 1.2f;
        // GetFields returns only public fields. Each Text field gets its own object named after
        // the field, so the screen lists texts by field name.
        foreach (var field in typeof(Game_Manager).GetFields().Where(f => f.FieldType == typeof(Text)))
        {
            field.SetValue(game, Make<Text>(field.Name));
        }
        game.AttacksSurvivedText.text = "0";
        game.DeathText.text = "The city has fallen";
        game.PausePanel = new GameObject("PausePanel");

        // The city starts built at level 1 with 100 of 100 health. Each wall starts at level 0
        // with no health, so it has to be built first.
        game.CityBuilding = MakeBuilding("City", Building.BuildingType.City, Building.DefenseType.City, 1, 100);
        game.SoundBuilding = MakeBuilding("Sound wall", Building.BuildingType.Wall, Building.DefenseType.Sound, 0, 50);
        game.SeismicBuilding = MakeBuilding("Seismic wall", Building.BuildingType.Wall, Building.DefenseType.Seismic, 0, 50);
        game.TidalBuilding = MakeBuilding("Tidal wall", Building.BuildingType.Wall, Building.DefenseType.Tidal, 0, 50);

        var sounds = Make<soundManagerGameScene>("GameSound");
        sounds.gameObject.AddComponent<AudioSource>();
        // Each clip is named after its field, so a sound line such as "♪ siren" shows which field
        // was played.
        foreach (var field in typeof(soundManagerGameScene).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
        {
            field.SetValue(sounds, new AudioClip { name = field.Name });
        }

        // The three monsters get these same three instances, in the order seismic, tidal, sound.
        // The tuple in MakeMonster relies on this order.
        PlayEffect[] effects = { MakeEffect("SeismicEffect", new Vector3(0, 0)), MakeEffect("TidalEffect", new Vector3(0, 0)), MakeEffect("SoundProjectile", new Vector3(0.3f, 2.5f, -0.2f)) };
        // Each monster's position puts it on its own side: left, right or top.
        game.MonsterLeftObj = MakeMonster("MonsterLeft", Monster.MonsterTypes.Seismic, new Vector3(-14, 0), game, sounds, effects);
        game.MonsterRightObj = MakeMonster("MonsterRight", Monster.MonsterTypes.Tidal, new Vector3(14, -2), game, sounds, effects);
        game.MonsterTopObj = MakeMonster("MonsterTop", Monster.MonsterTypes.Sound, new Vector3(0, 9), game, sounds, effects);
    }

    /// <summary>
    /// A wall or the city: built at level 1 with full health, or not built at level 0.
    /// </summary>
    static Building MakeBuilding(string kind, Building.BuildingType type, Building.DefenseType defense, int level, int maxHealth)
    {
        var building = Make<Building>(kind);
        building.gameObject.AddComponent<SpriteRenderer>();
        building.BldgType = type;
        building.DefType = defense;
        building.Level = level;
        building.MaxHealth = maxHealth;
        // A level above 0 means built and at full health; level 0 means unbuilt, with 0 health.
        building.CurHealth = level > 0 ? maxHealth : 0;
        building.InitalCost = 50;
        // The tests expect an upgrade cost of 50 to show as 75 after one build or upgrade, which
        // is 50 × 1.5.
        building.UpgradeCost = 50;
        building.UpgradeMultiplier = 1.5f;
        building.RepairCostMultiplier = 0.5f;
        // There are four names, one for each level from 0 to 3; for example, the city at level 1
        // is "City level 1".
        building.Names = Enumerable.Range(0, 4).Select(i => kind + " level " + i).ToArray();
        // There is one placeholder sprite per level, named like that level.
        building.LevelSprites = building.Names.Select(n => new Sprite { name = n }).ToArray();
        return building;
    }

    static PlayEffect MakeEffect(string name, Vector3 position)
    {
        var effect = Make<PlayEffect>(name);
        effect.transform.position = position;
        effect.anim = effect.gameObject.AddComponent<Animator>();
        effect.render = effect.gameObject.AddComponent<SpriteRenderer>();
        // The renderer and the effect's own Sprite field hold the same placeholder.
        effect.render.sprite = effect.Sprite = new Sprite { name = name };
        return effect;
    }

    static GameObject MakeMonster(string name, Monster.MonsterTypes type, Vector3 position, Game_Manager game, soundManagerGameScene sounds, PlayEffect[] effects)
    {
        var monster = Make<Monster>(name);
        monster.gameObject.AddComponent<Animator>();
        monster.transform.position = position;
        monster.MyMonsterType = type;
        // The int is copied once when the monster is made. A later change to game.MonsterDamage
        // does not reach this monster.
        monster.Damage = game.MonsterDamage;
        monster.gameManager = game;
        monster.soundManager = sounds;
        (monster.seismic, monster.tidal, monster.sound) = (effects[0], effects[1], effects[2]);
        return monster.gameObject;
    }
}
