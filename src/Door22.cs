/*
 * Runs a level's exit door that starts closed and solid, then in Update opens once keyfound is set
 * elsewhere: the collider becomes a trigger, Open is set and z moves to 1.1. A player entering
 * while keyfound holds shows Win, closes the door at z 1 and sets Endgame on ghost's Ghost21 and
 * Bill's Player2.
 */
using UnityEngine;

public class Door22 : MonoBehaviour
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
        myanimator.SetBool("Open", false);
        // Keeps the door blocking movement until it is unlocked; OnTriggerEnter2D cannot fire
        // while the collider is solid.
        mbc.GetComponent<BoxCollider2D>().isTrigger = false;
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Runs once; opened stays 1 afterward.
        if (opened == 0 && keyfound == true) {
            mbc.GetComponent<BoxCollider2D>().isTrigger = true;
            myanimator.SetBool("Open", true);
            transform.position = new Vector3(transform.position.x, transform.position.y, 1.1f);
            opened = 1;
        }
            

    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (keyfound == true && collision.gameObject.tag.Equals("Player")) {
            Debug.Log("finished");
            Win.SetActive(true);
            myanimator.SetBool("Open", false);
            transform.position = new Vector3(transform.position.x, transform.position.y, 1f);
            ghost.GetComponent<Ghost21>().Endgame = true;
            Bill.GetComponent<Player2>().Endgame = true;

        }

    }
}
