/*
 * Holds a wind speed and direction, with the direction defaulting to the object's forward axis.
 * When an object tagged Player with a Rigidbody enters the trigger, it looks up its TubeAndGyro
 * and computes a force.
 */
using UnityEngine;

public class WindTrigger
    : MonoBehaviour
{
    public float windSpeed = 1000f;
    public Vector3 windDirection = Vector3.zero;

    // Use this for initialization
    void Start ()
    {
        if (windDirection == Vector3.zero)
            windDirection = transform.forward;
    }
    
    void OnTriggerEnter (Collider other)
    {
        if (other.tag == "Player" && other.GetComponent<Rigidbody>())
        {
            var player = other.GetComponent<TubeAndGyro>();
            var windForce = windDirection * windSpeed;
        }
    }
}
