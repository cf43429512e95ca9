using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// Intro screen timer: counts whole seconds and loads the first level once twelve have passed.
/// </summary>
public class hamin : MonoBehaviour {

    private int seconds =0;
    private float timer;
    float limit=1;
	// Use this for initialization
	void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
        timer += Time.deltaTime;
        if (timer >= limit) {
            timer = 0;
            seconds++;
        }
        // Exact equality fires once per second-tick; seconds keeps growing afterward, so the load
        // is requested on frames where seconds is 12.
        if (seconds == 12) {
            SceneManager.LoadScene("Lvl1");
        }
	}
}
