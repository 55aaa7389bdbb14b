/*
 * The first instance survives scene loads and starts playing its AudioSource. Any later copy
 * destroys itself, leaving one. playButtonSound plays the button clip as a one-shot.
 */
using UnityEngine;

public class soundManager : MonoBehaviour {
    public static soundManager instance;
    public AudioSource sound;

    public AudioClip button;
    public AudioClip music;
	
	// Use this for initialization
	void Start ()
    {
		if(instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            playMusic();
        }
        else
        {
            Destroy(gameObject);
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
    public void playButtonSound()
    {
        sound.PlayOneShot(button);
    }
    public void playMusic()
    {
        sound.Play();
    }
}
