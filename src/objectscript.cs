using UnityEngine;

/// <summary>
/// First collectible: spins in place, counts pickups from both items and unlocks the door when the
/// count reaches 2.
/// </summary>
public class objectscript : MonoBehaviour
{
    float timer;
    public GameObject gamemanger;
    public GameObject canvasobject;
    public GameObject Door;
    public int counter = 0;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        timer += Time.deltaTime;
        // Rotates 3 degrees about 20 times a second, independent of frame rate.
        if(timer > 0.05)
        {
            timer = 0;
            transform.Rotate(0, 3, 0);
        }
        if (counter == 2) {
            if (Door.GetComponent<Door22>() != null)
                Door.GetComponent<Door22>().keyfound = true;
            else
                Door.GetComponent<Door>().keyfound = true;
        }
		
	}
    /// <summary>
    /// Touching hides the sprite and turns off the collider, so the item counts once.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag.Equals("Player")) {
            counter++;
            canvasobject.SetActive(true);
            GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
            GetComponent<Collider2D>().enabled = false;
            
        }
    }
}
