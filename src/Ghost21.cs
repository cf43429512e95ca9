/*
 * Runs a ghost that patrols horizontally and reverses after leaving a "Room" trigger. An enemy
 * inside an attack circle makes it stop, show Alamat and play its clip the first time; five 0.1 s
 * ticks later it chases at speed 1.6 if enemy is still in range, otherwise it goes back to
 * patrolling. Chasing steers on both axes toward enemy and checks the kill circles each frame; a
 * hit sets Endgame here and on Player's Player2 and shows Gameover. Endgame stops and hides the
 * ghost.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Ghost21 : MonoBehaviour {
    public Rigidbody2D myrigidbody;
    public bool flipp;
    public int direction;
    public float movementspeed;
    public Animator myanimator;
    public GameObject light;
    [SerializeField]
    private Transform[] attackAreas;
    [SerializeField]
    private float attackradius;
    [SerializeField]
    private  Transform[] killarea;
    [SerializeField]
    private float killradus;
    [SerializeField]
    private LayerMask whatisenemy;
    private bool enemyinrange;
    public GameObject enemy;
    private bool chase;
    public bool Endgame;
    public GameObject Player;
    public GameObject Gameover;
    public GameObject Alamat;
    public AudioSource ghostaudiosource;
    public AudioClip nani;
    private int noticeticks=0;
    private bool noticing=false;
    private float timer=0;
    private float limit = 0.1f;
    private bool onam = false;
    private bool playonce = true;
    // Use this for initialization
    void Start () {
        myrigidbody = GetComponent<Rigidbody2D>();
        myanimator = GetComponent<Animator>();
        
    }
    /// <summary>
    /// Applies the pose for the direction being switched to, then negates direction; from 1 it
    /// picks Left false and the light at x 7.34, as the chase code does when heading toward lower
    /// x.
    /// </summary>
    void flip() {
        if (direction == 1)
        {
            myanimator.SetBool("Left", false);
            light.transform.localPosition = new Vector3(7.34f, -0.04f,0f);
            light.transform.rotation= Quaternion.Euler(-0.199f, -58.294f, 0.323f);


        }
        else
        {
            myanimator.SetBool("Left", true);
           
            light.transform.localPosition = new Vector3(-5.98f, -0.04f,0f);
            light.transform.rotation= Quaternion.Euler(-0.199f, 58.294f, 0.323f);
        }
        direction *= -1;
       
    }
    void handlemovement()
    {
        myrigidbody.velocity = new Vector2(direction * movementspeed, myrigidbody.velocity.y);
    }
    void OnTriggerExit2D(Collider2D collision)
    {
        // Only sets flipp; Update performs the turn in its patrol branch, so no turn happens while
        // chasing.
        if (collision.gameObject.tag.Equals("Room")) {
            flipp = true;

        }
    }


    // Update is called once per frame
    void Update ()
    {
        if (Endgame)
        {
            // Read every frame, so an Endgame set by a door or by KillRange stops the ghost and
            // turns its sprite fully transparent on the next Update.
            myrigidbody.velocity = new Vector2(0, 0);
            GetComponent<SpriteRenderer>().color = new Color(0,0,0,0);
            light.SetActive(false);
        }
        else
        {
            if (EnemyInRange() && !chase)
            {
                noticing = true;
                // Speed 0 makes handlemovement set x velocity to 0, holding the ghost still while
                // it notices.
                movementspeed = 0;
            }
            if (noticing)
            {
                Alamat.SetActive(true);
                timer += Time.deltaTime;
                // Example: at 60 fps a frame adds about 0.017 s, so a tick lands every 6 frames;
                // one tick per frame at most, and the remainder past 0.1 is discarded.
                if (timer >= limit)
                {
                    noticeticks = noticeticks + 1;
                    
                    timer = 0;
                }
                Debug.Log(noticeticks);

            }
            if (chase)
            {
                KillRange();
                Alamat.SetActive(false);
                if (myrigidbody.transform.position.x == enemy.GetComponent<Rigidbody2D>().transform.position.x && myrigidbody.transform.position.y == enemy.GetComponent<Rigidbody2D>().transform.position.y)
                {

                  

                }
                else
                {
                    if (myrigidbody.transform.position.x > enemy.GetComponent<Rigidbody2D>().transform.position.x)
                    {
                        myrigidbody.velocity = new Vector2(-1 * movementspeed, myrigidbody.velocity.y);
                        myanimator.SetBool("Left", false);
                        light.transform.localPosition = new Vector3(7.34f, -0.04f, 0f);
                        light.transform.rotation = Quaternion.Euler(-0.199f, -58.294f, 0.323f);

                    }
                    else if (myrigidbody.transform.position.x == enemy.GetComponent<Rigidbody2D>().transform.position.x)
                    {
                    }
                    else
                    {
                        myrigidbody.velocity = new Vector2(1 * movementspeed, myrigidbody.velocity.y);
                        myanimator.SetBool("Left", true);

                        light.transform.localPosition = new Vector3(-5.98f, -0.04f, 0f);
                        light.transform.rotation = Quaternion.Euler(-0.199f, 58.294f, 0.323f);

                    }

                    // Each axis is set to the full movementspeed, so a diagonal chase at 1.6 moves
                    // about 2.26 units per second; when an axis matches exactly, that axis keeps
                    // last frame's velocity.
                    if (myrigidbody.transform.position.y > enemy.GetComponent<Rigidbody2D>().transform.position.y)
                    {
                        myrigidbody.velocity = new Vector2(myrigidbody.velocity.x, -1 * movementspeed);

                    }
                    else if (myrigidbody.transform.position.y == enemy.GetComponent<Rigidbody2D>().transform.position.y)
                    {
                    }
                    else
                    {
                        myrigidbody.velocity = new Vector2(myrigidbody.velocity.x, 1 * movementspeed);
                    }
                }


            }
            else
            {
              

                if (flipp)
                {
                    flip();
                    flipp = false;
                }
                if (noticeticks == 5 && EnemyInRange())
                {
                    Alamat.SetActive(false);
                    movementspeed = 1.6f;
                    // chase is never cleared in this class, so from here the ghost chases until
                    // Endgame.
                    chase = true;
                    KillRange();

                }
                if (noticeticks == 5 && EnemyInRange() == false)
                {
                    noticing = false;
                    // Clearing noticeticks lets the ghost notice again, though playonce remains
                    // false and the clip stays silent.
                    noticeticks = 0;
                    Alamat.SetActive(false);
                    movementspeed = 1.6f;

                }
                handlemovement();
            }
        }

    }
    /// <summary>
    /// Checks a circle of attackradius at each attack area on the whatisenemy layers and returns
    /// true at the first collider that is enemy; with no areas it returns false.
    /// </summary>
    bool EnemyInRange()
    {
        foreach (Transform attackarea in attackAreas)
        {
            foreach (Collider2D colider in Physics2D.OverlapCircleAll(attackarea.position, attackradius, whatisenemy))
            {
                if (colider.gameObject == enemy)
                {
                    Debug.Log("enemy in range");
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Checks killradus circles at each killarea point without stopping at the first hit, so
    /// overlapping circles only repeat the same flags and Gameover activation.
    /// </summary>
    private void KillRange()
    {
        foreach (Transform attackarea in killarea)
        {
            foreach (Collider2D colider in Physics2D.OverlapCircleAll(attackarea.position, killradus, whatisenemy))
            {
                if (colider.gameObject == enemy)
                {
                    Endgame = true;
                    Player.GetComponent<Player2>().Endgame = true;
                    Debug.Log("killed");
                    Gameover.SetActive(true);

                }
            }
        }

    }
    private void FixedUpdate()
    {
        // The clip plays in the first physics step after noticing begins; since playonce is never
        // reset, later notices in the scene are silent.
        if (noticing)
        {
            if (playonce)
            {
                ghostaudiosource.PlayOneShot(nani);
                playonce = false;
            }
            
        }
    }

}
