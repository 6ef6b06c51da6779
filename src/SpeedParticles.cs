/*
 * Moves the particle backward along its own z axis at 8 units per second and destroys it 0.3 s
 * after Start, after about 2.4 units of travel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpeedParticles : MonoBehaviour
{
	GameObject go;
	void Start ()
	{
		go = this.gameObject;
		StartCoroutine(WaitAndDestroy(0.3f));
	}

	void Update ()
	{
        transform.Translate (Vector3.back * Time.deltaTime * 8);
	}
		
	IEnumerator WaitAndDestroy(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		Destroy (go);
	}
}
