/*
 * Hides its object ten seconds after every enable, using a coroutine.
 */
using UnityEngine;
using System.Collections;

public class AutoCloseLoader : MonoBehaviour
{
	void OnEnable ()
	{
	
		StartCoroutine (WaitToClose ());
	}

	public IEnumerator WaitToClose ()
	{
		yield return new WaitForSeconds (10);
		gameObject.SetActive (false);
	}
}
