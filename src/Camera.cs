/*
 * Follows the object named "Bill" each frame in LateUpdate, two units ahead on x, with x and y
 * clamped to the serialized bounds and its own z kept.
 */
using UnityEngine;

public class Camera : MonoBehaviour {
    [SerializeField]
   private float xmax;
    [SerializeField]
    private float ymax;
    [SerializeField]
    private float xmin;
    [SerializeField]
    private float ymin;
    private Transform target;
 

    // Use this for initialization
    void Start () {
        target = GameObject.Find("Bill").transform;
	}

    // Update is called once per frame
    void LateUpdate ()
    {
        // Example: target x 9 with xmax 10 gives 9 + 2 = 11, clamped to camera x 10.
        transform.position= new Vector3(Mathf.Clamp(target.position.x+2,xmin ,xmax),Mathf.Clamp(target.position.y,ymin,ymax),transform.position.z);
    }
}
