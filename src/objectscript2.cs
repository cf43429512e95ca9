/*
 * Runs a spinning pickup. When a Player-tagged object touches it, it shows canvasobject, adds one
 * to counter on Otherobject's objectscript, makes its sprite transparent and disables its collider
 * so the touch counts once.
 */
using UnityEngine;

public class objectscript2 : MonoBehaviour {
    float timer;
    public GameObject gamemanger;
    public GameObject canvasobject;
    public GameObject Door;
    public GameObject Otherobject;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        timer += Time.deltaTime;
        // Turns 3° per 0.05 s tick, with at most one tick per frame.
        if (timer > 0.05)
        {
            timer = 0;
            transform.Rotate(0, 3, 0);
        }

    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag.Equals("Player")) {
            canvasobject.SetActive(true);
            Otherobject.GetComponent<objectscript>().counter++;
            GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
            GetComponent<Collider2D>().enabled = false;
        }
    }
}
