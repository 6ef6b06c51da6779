using UnityEngine;

public class ShieldAnimScript : MonoBehaviour {

	float speedFactor = 75;

	void Start () 
	{
		
	}

	/// <summary>
	/// Метод обработки, аниумация коллектабл щита (рисуется автоматически в MonoBehaviour)
	/// </summary>
	void Update () {

		// The shield turns 75 degrees per second around world up, whatever the frame rate.
		float newSpeedFactor = Time.deltaTime * speedFactor;
		transform.Rotate(Vector3.up, newSpeedFactor, Space.World);

	}
}
