using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Level-two UI button handlers; scene names must match the build settings.
/// </summary>
public class GameCenter2 : MonoBehaviour {


	// Use this for initialization
	void Start () {
		
	}

    // Update is called once per frame
    void Update ()
    {
		
	}
    public void btnRestart()
    {
        SceneManager.LoadScene("Lvl2");
    }
    /// <summary>
    /// Goes back to level one.
    /// </summary>
    public void btnBack()
    {
        SceneManager.LoadScene("Lvl1");
    }

}
