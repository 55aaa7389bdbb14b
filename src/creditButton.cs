using UnityEngine;
using UnityEngine.SceneManagement;
public class creditButton : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
    /// <summary>
    /// Returns to the menu scene by name; "Main" must be in the build settings.
    /// </summary>
    public void loadMenuScene()
    {
        SceneManager.LoadScene("Main");
    }
}
