/*
 * Follows the object named "Bill2" in LateUpdate, shifted by xoffset on x, with x and y clamped to
 * the serialized bounds and z left unchanged.
 */
using UnityEngine;

public class Camera2 : MonoBehaviour {
    [SerializeField]
    private float xmax;
    [SerializeField]
    private float ymax;
    [SerializeField]
    private float xmin;
    [SerializeField]
    private float ymin;
    /// <summary>
    /// Added to the target's x before clamping, so the view sits 2 units to the right of it.
    /// </summary>
    float xoffset = 2f;
    private Transform target;


    // Use this for initialization
    void Start()
    {
        target = GameObject.Find("Bill2").transform;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        transform.position = new Vector3(Mathf.Clamp(target.position.x+xoffset ,xmin ,xmax),Mathf.Clamp(target.position.y,ymin,ymax),transform.position.z);
    }
}
