using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI; 

/// <summary>
/// Handlers for the level-one UI buttons; scene names must match the build settings.
/// </summary>
public class GameCenter : MonoBehaviour {


	// Use this for initialization
	void Start () {
		
	}

    // Update is called once per frame
    void Update ()
    {
		
	}
    public void btnRestart()
    {
        SceneManager.LoadScene("Lvl1");
    }
    public void btnNextlvl()
    {
        SceneManager.LoadScene("Lvl2");
    }

}
