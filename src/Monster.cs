/*
 * Holds one monster's type and current damage, which Game_Manager reads and overwrites during
 * attacks, plus the effects and sound manager for its strike. playAttack takes 1 for tidal, 2 for
 * seismic and 3 for sound. The tidal and seismic effects play a wall or a city animation,
 * depending on whether the matching building is built.
 */
using UnityEngine;

public class Monster : MonoBehaviour
{
    public Game_Manager gameManager;
    public MonsterTypes MyMonsterType;
    public enum MonsterTypes
    {
        Sound, Tidal, Seismic
    };

    /// <summary>
    /// Reset to Game_Manager.MonsterDamage after each hit.
    /// </summary>
    public int Damage;

    public PlayEffect seismic, tidal, sound;
    public soundManagerGameScene soundManager;
    public Monster(MonsterTypes type, int dam)
    {
        MyMonsterType = type;
        Damage = dam;
        
    }

    public void playAttack(int type) {
        switch (type) {
            case 1:
                soundManager.playTidalSound();
                if (gameManager.TidalBuilding.Level > 0) {
                    tidal.anim.Play("play_wall");
                } else {
                    tidal.anim.Play("play_city");
                }
                break;
            case 2:
                soundManager.playSeismicAttackSound();
                if (gameManager.SeismicBuilding.Level > 0) {
                    seismic.anim.Play("play_wall");
                } else {
                    seismic.anim.Play("play_city");
                }
                break;
            case 3:
                soundManager.playSoundAttackeSound();
                sound.anim.Play("Play");
                break;
        }
    }

    
}
