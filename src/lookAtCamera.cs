using UnityEngine;

public class lookAtCamera : MonoBehaviour
{
    private Camera actuelCam;
    // Use this for initialization
    void Start () {
        // Cached once. A camera tagged MainCamera must exist when Start runs.
        actuelCam = Camera.main;
    }
	
	// Update is called once per frame
	void Update () {
        transform.LookAt(actuelCam.transform);
    }
}
