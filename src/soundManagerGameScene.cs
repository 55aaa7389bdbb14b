/*
 * Plays one-shot clips for the game scene on this object's AudioSource, fetched in Start. The
 * repair, build and upgrade methods play their clip and then call the matching Game_Manager
 * handler, which may still refuse the action, so the clip plays either way. The remaining methods
 * only play a clip and are called by Game_Manager and Monster.
 */
using UnityEngine;

public class soundManagerGameScene : MonoBehaviour {

    public AudioSource sound;
    Game_Manager gameManager;
    [Header("Button Sounds")]
    
    public AudioClip repair;
    public AudioClip build;
    public AudioClip upgrade;
    public AudioClip siren;
    public AudioClip deathMusic;

    [Header("Monster Sounds")]
    public AudioClip seismicAttack;
    public AudioClip soundAttack;
    public AudioClip TidalAttack;
    public AudioClip damage;

    // Use this for initialization
    void Start () {
        sound = GetComponent<AudioSource>();
        // Found by type, so the scene needs a Game_Manager before the three button methods are
        // used.
        gameManager = Object.FindObjectOfType<Game_Manager>();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void playRepairSound()
    {
        sound.PlayOneShot(repair);
        gameManager.RepairButton();
    }

    public void playBuildSound()
    {
        sound.PlayOneShot(build);
        gameManager.BuildButton();
    }

    public void playUpgradeSound()
    {
        sound.PlayOneShot(upgrade);
        gameManager.UpgradeButton();
    }

    public void playSirenSound()
    {
        sound.PlayOneShot(siren);
    }

    public void playSeismicAttackSound()
    {
        sound.PlayOneShot(seismicAttack);
    }

    public void playSoundAttackeSound()
    {
        sound.PlayOneShot(soundAttack);
    }

    public void playTidalSound()
    {
        sound.PlayOneShot(TidalAttack);
    }

    public void playDamageSound()
    {
        sound.PlayOneShot(damage);
    }
    public void playDeathMusic()
    {
        sound.PlayOneShot(deathMusic);
    }
}
