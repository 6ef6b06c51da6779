using UnityEngine;

public class WindObstacle
    : MonoBehaviour
{
    public float rotateSpeed = 1000f;

    // Use this for initialization
    void Start ()
    {
    
    }
    
    // Update is called once per frame
    void Update ()
    {
        // Turns about local Z at rotateSpeed degrees per second, independent of frame rate.
        transform.Rotate (Vector3.forward * rotateSpeed * Time.deltaTime);
    }
}
