/*
 * Plays the game through the same typed commands as the program and checks the results against the
 * scene's objects and the sound log. Each test instance redirects Player.Out into its own log and
 * restarts at the main menu. Frames last 0.02 seconds, so "wait 28" runs 1400 frames. Seeded
 * random draws decide which monster attacks first.
 */
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// Each test starts the game as the program does and plays it through typed commands; the engine's
/// state is static, so the tests share one class and run one after another.
/// </summary>
public class GameTests
{
    /// <summary>
    /// This collects the "♪" sound lines and any Debug.Log output, so a test can check that a sound
    /// played.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    /// <summary>
    /// xUnit makes a new instance for each test. Begin un-keeps every object and reloads Main, so
    /// no scene or kept sound manager carries over from an earlier test.
    /// </summary>
    public GameTests()
    {
        Player.Out = log;
        Commands.Start();
    }

    /// <summary>
    /// This is looked up on each use, because a scene load makes a new manager and the old one is
    /// destroyed.
    /// </summary>
    static Game_Manager Game => Object.FindObjectOfType<Game_Manager>();

    static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            // Run returns false when the current scene has no such command. The command text is
            // the failure message.
            Assert.True(Commands.Run(command), command);
        }
    }

    [Fact]
    public void MenuButtonsLoadTheirScenesAndQuit()
    {
        Run("play");
        Assert.Equal("Game", Player.Scene);
        // Start goes back to Main, because the Game scene has no command that returns to the menu.
        Commands.Start();
        Run("credits");
        Assert.Equal("Credits", Player.Scene);
        Run("back");
        Assert.Equal("Main", Player.Scene);
        Run("quit");
        Assert.True(Player.Quit);
        Assert.Contains("♪ button", log.ToString());
    }

    [Fact]
    public void MenuMusicKeepsOnlyTheFirstCopy()
    {
        soundManager first = soundManager.instance;
        Run("credits", "back");
        // Reloading Main makes a second soundManager; only the first must be left, and it must
        // still be the instance.
        Assert.Same(first, Assert.Single(Object.FindObjectsOfType<soundManager>()));
        Assert.True(soundManager.instance == first);
    }

    [Fact]
    public void MoneyTicksInAfterMoneyDelay()
    {
        // 1.1 seconds is 55 frames. That is past the 1-second MoneyDelay, so one tick adds 1 to
        // the 100 starting money.
        Run("play", "wait 1.1");
        Assert.Equal(101, Game.Money);
        Assert.Equal("101", Game.MoneyText.text);
        Assert.Equal("+1", Game.MoneyAddedText.text);
        // The "+1" text has started fading but has not finished.
        Assert.InRange(Game.MoneyAddedText.canvasRenderer.GetAlpha(), 0.5f, 0.999f);
    }

    [Fact]
    public void MonsterHitsTheCityWhereNoWallStands()
    {
        // The monster spawns after its 20-second delay and hits the unwalled city for 10 (100 →
        // 90). Damage then grows by 1.2 (10 → 12), and income rises to 2.
        Run("play", "wait 28");
        Assert.Contains("♪ siren", log.ToString());
        Assert.Equal(90, Game.CityBuilding.CurHealth);
        Assert.Equal("1", Game.AttacksSurvivedText.text);
        Assert.Equal(12, Game.MonsterDamage);
        Assert.Equal(2, Game.MoneyIncreaseAmount);
    }

    [Fact]
    public void SoundMonsterLaunchesItsProjectile()
    {
        // Seed 0 is what makes the top monster attack first.
        Random.InitState(0); // the first draw sends the top, sound monster
        Run("play", "wait 28");
        PlayEffect projectile = Game.MonsterTop.sound;
        Assert.Equal("Play", projectile.anim.state);
        // While it plays, the projectile has moved down from its start height of 2.5. After the
        // effect ends, it returns there.
        Assert.True(projectile.transform.position.y < 2);
        Run("wait 6");
        Assert.Equal("base", projectile.anim.state);
        Assert.Equal(2.5f, projectile.transform.position.y);
    }

    [Fact]
    public void ClickShowsTheBuildingInTheBottomMenu()
    {
        Run("play", "click sound");
        // The fields are name, health, build cost, repair cost and upgrade cost. An unbuilt wall
        // shows no health and no repair cost.
        Assert.Equal(new[] { "Sound wall level 0", "", "50", "", "50" }, BottomMenu());
        Run("click city");
        Assert.Equal(new[] { "City level 1", "100/100", "", "0", "50" }, BottomMenu());
    }

    static string[] BottomMenu() => new[] { Game.BuildingNameText.text, Game.HealthText.text, Game.BuildCostText.text, Game.RepairCostText.text, Game.UpgradeCostText.text };

    [Fact]
    public void BuildChargesItsCostAndRaisesTheWall()
    {
        Run("play", "click tidal");
        int cost = int.Parse(Game.BuildCostText.text);
        Run("build");
        Assert.Equal(100 - cost, Game.Money);
        Assert.Equal(1, Game.TidalBuilding.Level);
        Assert.Equal("50/50", Game.HealthText.text);
        // The first upgrade costs 50 × 1.5 = 75.
        Assert.Equal("75", Game.UpgradeCostText.text);
    }

    [Fact]
    public void BuildIsRefusedWithoutMoneyOrOnABuiltBuilding()
    {
        // The city is already built, so "build" charges nothing. The two 50-cost walls then use up
        // all 100, and the third build is refused.
        Run("play", "click city", "build");
        Assert.Equal(100, Game.Money);
        Run("click sound", "build", "click seismic", "build", "click tidal", "build");
        Assert.Equal(0, Game.Money);
        Assert.Equal(0, Game.TidalBuilding.Level);
    }

    [Fact]
    public void UpgradeChargesItsCostAndGrowsTheBuilding()
    {
        Run("play", "click city");
        int cost = int.Parse(Game.UpgradeCostText.text);
        Run("upgrade");
        Assert.Equal(100 - cost, Game.Money);
        Assert.Equal(2, Game.CityBuilding.Level);
        Assert.Equal("150/150", Game.HealthText.text);
        Assert.Equal("75", Game.UpgradeCostText.text);
    }

    [Fact]
    public void UpgradeIsRefusedAtLevelZeroBelowFullHealthAndAtLevelThree()
    {
        Run("play", "click sound", "upgrade");
        Assert.Equal(100, Game.Money);
        Run("click city");
        Game.CityBuilding.CurHealth = 99;
        Run("upgrade");
        Assert.Equal(1, Game.CityBuilding.Level);
        Game.CityBuilding.CurHealth = 100;
        Game.Money = 1000;
        Run("upgrade", "upgrade", "upgrade");
        Assert.Equal(3, Game.CityBuilding.Level);
        // Two upgrades cost 50 and 75. The third is refused, because level 3 is the top.
        Assert.Equal(1000 - 50 - 75, Game.Money);
    }

    [Fact]
    public void RepairChargesHalfTheMissingHealthRoundedUp()
    {
        Run("play", "click city");
        Game.CityBuilding.CurHealth = 89;
        // One frame lets the manager refresh the texts. The missing 11 health × 0.5 = 5.5 rounds
        // up to 6.
        Run("wait 0.02");
        Assert.Equal("6", Game.RepairCostText.text);
        Run("repair");
        Assert.Equal(94, Game.Money);
        Assert.Equal(100, Game.CityBuilding.CurHealth);
        // At full health, a second repair charges nothing.
        Run("repair");
        Assert.Equal(94, Game.Money);
        Run("click sound", "repair"); // an unbuilt wall is not repaired
        Assert.Equal(0, Game.SoundBuilding.CurHealth);
    }

    [Fact]
    public void FallenWallIsUnbuiltAndTheRestHitsTheCity()
    {
        Random.InitState(1); // the first draw sends the left, seismic monster
        Run("play", "click seismic", "build");
        // A hit of 10 breaks the wall, which has 4 health, and the other 6 reach the city (100 →
        // 94). The wall goes back to level 0, with its upgrade cost reset to 50.
        Game.SeismicBuilding.CurHealth = 4;
        Run("wait 28");
        Assert.Equal(0, Game.SeismicBuilding.Level);
        Assert.Equal(50, Game.SeismicBuilding.UpgradeCost);
        Assert.Equal(94, Game.CityBuilding.CurHealth);
    }

    [Fact]
    public void PlayAttackShowsTheWallEffectWhereTheWallStands()
    {
        Run("play");
        Monster monster = Game.MonsterRight;
        // playAttack is called directly with indices 1 and 2. With no wall standing, both effects
        // play the city state.
        monster.playAttack(1);
        monster.playAttack(2);
        Assert.Equal(("play_city", "play_city"), (monster.tidal.anim.state, monster.seismic.anim.state));
        Run("click tidal", "build", "click seismic", "build");
        monster.playAttack(1);
        monster.playAttack(2);
        Assert.Equal(("play_wall", "play_wall"), (monster.tidal.anim.state, monster.seismic.anim.state));
        Assert.Contains("♪ TidalAttack", log.ToString());
        Assert.Contains("♪ seismicAttack", log.ToString());
    }

    [Fact]
    public void EscapePausesTheTimersAndQQuitsOnlyWhilePaused()
    {
        Run("play", "q");
        Assert.False(Player.Quit);
        Run("esc");
        Assert.True(Game.PausePanel.activeSelf);
        (float money, float monster) = (Game.TimerTillMoney, Game.TimerTillMonster);
        Run("wait 2");
        Assert.Equal((money, monster), (Game.TimerTillMoney, Game.TimerTillMonster));
        Run("esc");
        Assert.False(Game.PausePanel.activeSelf);
        // Resuming must restore normal time.
        Assert.Equal(1, Time.timeScale);
        Run("esc", "q");
        Assert.True(Player.Quit);
    }

    [Fact]
    public void MonsterTimerShowsSecondsInTwoDigits()
    {
        Run("play", "wait 13");
        // After 13 of the 20 seconds, 7 remain, shown with a leading zero.
        Assert.Equal("07", Game.MonsterTimerText.text);
    }

    [Fact]
    public void FallenCityShowsDeathAndAClickStartsANewGame()
    {
        // 130 seconds of attacks are enough to bring the city down and show the death text.
        Run("play", "wait 130");
        Game_Manager fallen = Game;
        Assert.True(fallen.DeathText.gameObject.activeSelf);
        // Releasing the mouse button loads a fresh game. A click then reaches the new manager's
        // unbuilt sound wall.
        Run("mouse", "click sound");
        Assert.NotSame(fallen, Game);
        Assert.Equal("Sound wall level 0", Game.BuildingNameText.text);
    }
}
