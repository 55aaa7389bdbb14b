using UnityEngine;
using UnityEngine.SceneManagement;
public class mainMenu : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
    /// <summary>
    /// Scene names here must match the build settings exactly.
    /// </summary>
    public void loadGameScene()
    {
        SceneManager.LoadScene("Game");
    }
    public void quitGame()
    {
        // Does nothing in the editor; it only quits a built player.
        Application.Quit();
    }
    public void loadCreditScene()
    {
        SceneManager.LoadScene("Credits");
    }
}
