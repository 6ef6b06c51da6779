using UnityEngine;

public class MagnetAnimScript : MonoBehaviour {

	float speedFactor = 75;

	void Start () 
	{
		
	}

	/// <summary>
	/// Метод обработки, аниумация коллектабл магнита (рисуется автоматически в MonoBehaviour)
	/// </summary>
	void Update () {

		// The magnet turns 75 degrees per second around world up, whatever the frame rate.
		float newSpeedFactor = Time.deltaTime * speedFactor;
		transform.Rotate(Vector3.up, newSpeedFactor, Space.World);

	}
}
