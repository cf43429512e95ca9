/*
 * While either player's static moving flag is true, Update rotates cmp by a random z angle within
 * ±0.25° each frame and counter-rotates it every 0.5 s; when neither is moving, cmp snaps back to
 * zero rotation. FixedUpdate separately jitters the local position around initialPosition while
 * shakeDuration, set to 2 by TriggerShake, is above zero.
 */
using UnityEngine;

public class ShakeBehavior : MonoBehaviour
{
    private float shakeMagnitude = 0.7f;
    private float dampingSpeed = 1f;
    private Transform transform;
    public GameObject cmp;
    float shakeDuration;
    Vector3 initialPosition;
    float timer = 0;
    float limit = 0.5f;
    // Use this for initialization
    void Start () {
		
	}
    private void OnEnable()
    {
        initialPosition = transform.localPosition;
        
    }
    private void Awake()
    {
        // The transform field hides the inherited property and ends up as cmp.transform; Awake
        // runs before OnEnable, so initialPosition is cmp's local position.
        if (transform == null)
        {
            transform = GetComponent(typeof(Transform)) as Transform;
            transform = cmp.transform;
        }
    }
    // Update is called once per frame
    void Update () {

        // Player2 inherits Player's static moving flag, so one component works on either
        // level.
        if (Player2.moving == true || Player.moving == true)
        {
            float value = Random.Range(-0.25f, 0.25f);
            cmp.transform.Rotate(0, 0, value);
            CounterSway(value*-1);
          

        }
        else
        {
            cmp.transform.rotation = Quaternion.Euler(0, 0, 0);
        }
    }
        /// <summary>
        /// Example: Update rotates by 0.2 and passes -0.2; when the 0.5 s timer fires, this rotates
        /// by -0.4.
        /// </summary>
        void CounterSway(float angle) {
            timer += Time.deltaTime;
            if (timer >= limit)
            {
                cmp.transform.Rotate(0, 0, 2 * angle);
                timer = 0;
            }
        }
    void FixedUpdate () {
        if (shakeDuration > 0)
        {
            transform.localPosition = initialPosition + Random.insideUnitSphere * shakeMagnitude;
            // With dampingSpeed 1 this counts down real time, so each TriggerShake jitters for 2
            // s.
            shakeDuration -= Time.deltaTime * dampingSpeed;
        }
        else
        {
            shakeDuration = 0f;
            transform.localPosition = initialPosition;
        }

	}
    public void TriggerShake()
    {
        shakeDuration = 2f;
     
    }
}
