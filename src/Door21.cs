/*
 * Drives a door that Update opens once keyfound is set elsewhere, by making its collider a
 * trigger, setting Open and moving it to z 1.1. When a Player-tagged object leaves the trigger,
 * the door turns solid, closes and moves to z 2.1. It has no enter handler, so passing through it
 * ends nothing.
 */
using UnityEngine;

public class Door21 : MonoBehaviour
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
        // opened makes the unlock run only on the first frame keyfound is true.
        if (opened == 0 && keyfound == true) {
            mbc.GetComponent<BoxCollider2D>().isTrigger = true;
            myanimator.SetBool("Open", true);
            transform.position = new Vector3(transform.position.x, transform.position.y, 1.1f);
            opened = 1;
        }

    }
    /// <summary>
    /// Because opened stays 1, this close is final.
    /// </summary>
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag.Equals("Player")) {
            Debug.Log("gooz");
            mbc.GetComponent<BoxCollider2D>().isTrigger = false;
            myanimator.SetBool("Open", false);
            transform.position = new Vector3(transform.position.x, transform.position.y, 2.1f);
        }

        
    }
}
