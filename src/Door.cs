/*
 * Runs a level's exit door. Update unlocks it once keyfound is set from outside: the collider
 * becomes a trigger, Open is set and the door moves to z 1.1. A Player-tagged object entering
 * while keyfound holds shows Win, closes the door at z 1 and sets Endgame on ghost's Ghost and
 * Bill's Player so both stop. A player leaving the trigger makes the door solid again at z 2.1.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    public BoxCollider2D mbc;
    public Animator myanimator;
    public bool keyfound;
    int opened;
    public GameObject gamecenter;
    public GameObject ghost;
    public GameObject Bill;
    public GameObject Win;
    // Use this for initialization
    void Start ()
    {
        myanimator = GetComponent<Animator>();
        mbc = GetComponent<BoxCollider2D>();
        myanimator.SetBool("Open", true);
     }
	
	// Update is called once per frame
	void Update ()
    {
        // opened latches so the opening runs only once, not every frame after keyfound turns true.
        if (opened == 0 && keyfound == true) {
            mbc.GetComponent<BoxCollider2D>().isTrigger = true;
            myanimator.SetBool("Open", true);
            transform.position = new Vector3(transform.position.x, transform.position.y, 1.1f);
            opened = 1;
        }
            

    }
    /// <summary>
    /// After this, opened is still 1, so Update never turns the collider back into a trigger and
    /// the door stays solid.
    /// </summary>
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag.Equals("Player")) {
            mbc.GetComponent<BoxCollider2D>().isTrigger = false;
            myanimator.SetBool("Open", false);
            transform.position = new Vector3(transform.position.x, transform.position.y, 2.1f);
        }

        
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (keyfound == true && collision.gameObject.tag.Equals("Player")) {
            Debug.Log("finished");
            Win.SetActive(true);
            myanimator.SetBool("Open", false);
            transform.position = new Vector3(transform.position.x, transform.position.y, 1f);
            ghost.GetComponent<Ghost>().Endgame = true;
            Bill.GetComponent<Player>().Endgame = true;
        }

    }
}
