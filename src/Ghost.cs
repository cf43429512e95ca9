/*
 * Drives a patrolling ghost that moves horizontally along direction and turns around after leaving
 * a "Room" trigger. When enemy overlaps an attack circle it stops, shows Alamat and plays its clip
 * the first time; after five 0.1 s ticks it either chases at speed 1.6 or resumes patrol,
 * depending on whether enemy is still in range. While chasing it steers toward enemy on both axes
 * and checks its kill circles every frame; a hit sets Endgame on itself and on Player and shows
 * Gameover. Endgame freezes and hides it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Ghost : MonoBehaviour {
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
    /// Sets the pose for the new direction, then negates direction: from 1 it uses Left false with
    /// the light at x 7.34, the same pairing the chase code uses when moving toward lower x.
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
        // Leaving a Room only raises flipp; the turn happens in the patrol branch of Update, so it
        // is skipped while chasing.
        if (collision.gameObject.tag.Equals("Room")) {
            flipp = true;

        }
    }


    // Update is called once per frame
    void Update ()
    {
        if (Endgame)
        {
            // Checked every frame, so setting Endgame from outside freezes the ghost and makes its
            // sprite fully transparent on the next Update.
            myrigidbody.velocity = new Vector2(0, 0);
            GetComponent<SpriteRenderer>().color = new Color(0,0,0,0);
            light.SetActive(false);
        }
        else
        {
            if (EnemyInRange() && !chase)
            {
                noticing = true;
                // With speed 0, handlemovement below sets x velocity to 0, so the ghost halts
                // while noticing.
                movementspeed = 0;
            }
            // noticeticks counts 0.1 s ticks while noticing; at 5 ticks (about half a second) the
            // ghost decides to chase or resume.
            if (noticing)
            {
                Alamat.SetActive(true);
                timer += Time.deltaTime;
                // At 60 fps each frame adds about 0.017 s, so a tick comes every 6 frames; at most
                // one tick is added per frame and any leftover time is dropped.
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

                    // Both axes get the full movementspeed, so moving diagonally at 1.6 the ghost
                    // covers about 2.26 units per second; on an exactly equal axis the previous
                    // velocity for that axis is kept.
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
                // noticeticks is checked with ==, so the decision runs only while it equals 5.
                if (noticeticks == 5 && EnemyInRange())
                {
                    Alamat.SetActive(false);
                    movementspeed = 1.6f;
                    // Nothing in this class sets chase back to false, so the ghost keeps chasing
                    // until Endgame.
                    chase = true;
                    KillRange();

                }
                if (noticeticks == 5 && EnemyInRange() == false)
                {
                    noticing = false;
                    // Resetting noticeticks allows a later notice, but playonce stays false, so
                    // the clip does not play again.
                    noticeticks = 0;
                    Alamat.SetActive(false);
                    movementspeed = 1.6f;

                }
                handlemovement();
            }
        }

    }
    /// <summary>
    /// Tests a circle of attackradius around each attack area, limited to the whatisenemy layers,
    /// and returns true at the first collider belonging to enemy; an empty array gives false.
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
    /// Uses killradus circles around each killarea point and does not stop at the first hit, so
    /// several overlapping circles just set the same flags and show Gameover again.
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
                    Player.GetComponent<Player>().Endgame = true;
                    Debug.Log("killed");
                    Gameover.SetActive(true);

                }
            }
        }

    }
    private void FixedUpdate()
    {
        // The clip plays in the first physics step after noticing starts; playonce is never reset,
        // so only the first notice in the scene is heard.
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
