/*
 * Reads input and runs stamina in Update, then moves the object and sets its animation and
 * flashlight pose in FixedUpdate. Update sets movementspeed each frame to 2, or to 4 while
 * sprinting, and FixedUpdate applies the latest value. The static moving flag is written in
 * FixedUpdate and cleared once Endgame is set, so other code can tell whether the player is
 * walking. With Endgame true, input and stamina stop and the player is hidden and muted.
 */
using UnityEngine;

/// <summary>
/// Level-one player: moves with arrow/WASD input, sprints with Left Shift on stamina (0 to
/// 100) and faces its flashlight toward the last direction.
/// </summary>
public class Player : MonoBehaviour {

    private Animator myanimator;
    private Rigidbody2D myrigidbody;
    private bool facingright=true;
    [SerializeField]
    public float movementspeed;
    public GameObject light;
    private bool keybutton = true;
    public bool Endgame = false;
    public UnityEngine.UI.Slider sld;
    int stamina=100;
    float limit = 0.15f;
    public AudioSource myaudiosource;
    public static bool moving;
    public AudioClip walk;
    /// <summary>
    /// One timer is shared by drain and regeneration, so each reset restarts both intervals.
    /// </summary>
    float timer;
    float limit2 = 0.01f;
    // Use this for initialization
    void Start () {
        myanimator = GetComponent<Animator>();
        myrigidbody = GetComponent<Rigidbody2D>();
       
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (Endgame == false)
        {
            sld.value = stamina;
            // Reset every frame; only the sprint branch below raises it to 4.
            movementspeed = 2f;


            // At stamina 1 to 10, Shift still drains but gives no speed, and the else branch below
            // also runs. At 60 fps each frame adds about 0.017 s, over limit2, so one point goes
            // per frame and timer is reset before regeneration could reach 0.15 s.
            if (Input.GetKey(KeyCode.LeftShift) && stamina <= 10 && stamina > 0)
            {
                timer += Time.deltaTime;
                if (timer >= limit2)
                {
                    stamina = stamina - 1;
                    sld.value = stamina;
                    timer = 0;
                }

            }

            // Sprinting drains at most one point per frame, since timer resets after each drain:
            // at 60 fps, going from 100 down to 10 takes about 1.5 s.
            if (Input.GetKey(KeyCode.LeftShift) && stamina > 10)
            {
                timer += Time.deltaTime;
                if (timer >= limit2)
                {
                    stamina = stamina - 1;
                    timer = 0;
                }

                movementspeed = 4f;
            }
            else
            {
                // Regeneration adds one point per 0.15 s, capped at 100, so refilling from 0 takes
                // about 15 s.
                timer += Time.deltaTime;
                if (timer >= limit)
                {
                    if (stamina < 100)
                    {
                        stamina = stamina + 1;
                    }
                    timer = 0;
                }
            }
        }
        else
        {
            // moving is static and shared with the camera shake; clearing it stops shaking after
            // the round ends.
            moving = false;
        }
    }
    private void FixedUpdate()
    {
        if (Endgame == false)
        {
            float vertical = Input.GetAxisRaw("Vertical");
            float horizontal = Input.GetAxisRaw("Horizontal");

            // Moves the transform directly rather than through the rigidbody; inside FixedUpdate,
            // Time.deltaTime returns the fixed timestep. Both axes apply at once, so diagonal
            // movement is about 1.41 times faster.
            transform.position += new Vector3(horizontal * movementspeed * Time.deltaTime, vertical * movementspeed * Time.deltaTime, 0);
            // The four direction checks are not exclusive and a later one overwrites an earlier
            // one, so up-right ends facing Up and any left input ends facing Left.
            if (horizontal > 0)
            {
                myanimator.SetBool("Down", false);
                myanimator.SetBool("Up", false);
                myanimator.SetBool("Left", false);
                myanimator.SetBool("Right", true);
                light.transform.rotation = Quaternion.Euler(-0.543f, 28.918f, -103.506f);
                light.transform.localPosition = new Vector3(0.56f,-0.22f, -0.8631833f);
            }
            if (vertical > 0)
            {
                myanimator.SetBool("Down", false);
                myanimator.SetBool("Up", true);
                myanimator.SetBool("Left", false);
                myanimator.SetBool("Right", false);
                light.transform.rotation = Quaternion.Euler(-28.855f ,2.07f, -18.773f);
                light.transform.localPosition = new Vector3(-0.04733386f, 0.2331516f, -0.8631833f);
            }
            if (vertical < 0)
            {
                myanimator.SetBool("Down", true);
                myanimator.SetBool("Up", false);
                myanimator.SetBool("Left", false);
                myanimator.SetBool("Right", false);
                light.transform.rotation = Quaternion.Euler(28.853f, -2.093f, 161.18f);
                light.transform.localPosition = new Vector3(0.08f, -0.8f, -0.8631833f);
            }
            if (horizontal < 0)
            {
                myanimator.SetBool("Down", false);
                myanimator.SetBool("Up", false);
                myanimator.SetBool("Left", true);
                myanimator.SetBool("Right", false);
                light.transform.rotation = Quaternion.Euler(-3.508f, -28.727f, 69.14101f);
                light.transform.localPosition = new Vector3(-0.49f, -0.53f, -0.8631833f);
            }
            // Idle: picks the stay pose matching whichever direction bool the last movement left
            // set.
            if (horizontal == 0 && vertical == 0)
            {
                if (myanimator.GetBool("Right"))
                {
                    myanimator.SetBool("Rightstay", true);
                    myanimator.SetBool("Upstay", false);
                    myanimator.SetBool("Downstay", false);
                    myanimator.SetBool("Leftstay", false);
                }
                if (myanimator.GetBool("Up"))
                {
                    myanimator.SetBool("Upstay", true);
                    myanimator.SetBool("Rightstay", false);
                    myanimator.SetBool("Downstay", false);
                    myanimator.SetBool("Leftstay", false);
                }
                if (myanimator.GetBool("Down"))
                {
                    myanimator.SetBool("Downstay", true);
                    myanimator.SetBool("Rightstay", false);
                    myanimator.SetBool("Upstay", false);
                    myanimator.SetBool("Leftstay", false);
                }
                if (myanimator.GetBool("Left"))
                {
                    myanimator.SetBool("Leftstay", true);
                    myanimator.SetBool("Rightstay", false);
                    myanimator.SetBool("Upstay", false);
                    myanimator.SetBool("Downstay", false);
                }
                // moving tells ShakeBehavior whether the player is moving.
                moving = false;

            }

            else
            {
                myanimator.SetBool("Leftstay", false);
                myanimator.SetBool("Rightstay", false);
                myanimator.SetBool("Upstay", false);
                myanimator.SetBool("Downstay", false);
                moving = true;

            }
        }
        else
        {
            // Runs every physics step after Endgame, keeping the player hidden, without light and
            // muted.
            light.SetActive(false);
            GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
            myaudiosource.mute = true;
        }
    }
            
    void flip(float horizontal)
    {
        // Mirrors the sprite by negating localScale.x only when the horizontal input opposes
        // facingright.
        if ((horizontal > 0 && !facingright) || (horizontal < 0 && facingright)) {
            facingright = !facingright;
            Vector3 theScale = transform.localScale;
            theScale.x *= -1;
            transform.localScale = theScale;
        }
    }
    public void walksound()
    {
        // PlayOneShot layers the walk clip over anything already playing on myaudiosource.
        myaudiosource.PlayOneShot(walk);
    }

}
