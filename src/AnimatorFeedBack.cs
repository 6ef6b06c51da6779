/*
 * Draws a debug panel of buttons that show or hide feedback canvas images, and sets the animator's
 * isSideColl flag to pick between the side shock and death animations.
 */
using UnityEngine;
using System.Collections;


public class AnimatorFeedBack : MonoBehaviour
{
	public Animator deathAnimator;
	public GameObject deathCanvasImg;
	public GameObject electricSideLeftCanvasImg;
	public GameObject electricSideRightCanvasImg;

	void Awake ()
	{
	
	}

	// Use this for initialization
	void Start ()
	{
	
	}

	// Update is called once per frame
	void Update ()
	{
	
	}



	/// <summary>
	/// Each GUILayout.Button call returns true only in the pass where it was clicked.
	/// </summary>
	void OnGUI ()
	{
	
		if (GUILayout.Button ("SideShock")) {
			deathCanvasImg.SetActive (true);
			deathAnimator.SetBool ("isSideColl", true);
		}

		// Both this and SideShock turn on the same death image; only the isSideColl value differs.
		if (GUILayout.Button ("Death")) {
			deathCanvasImg.SetActive (true);
			deathAnimator.SetBool ("isSideColl", false);
		}


		if (GUILayout.Button ("Stop Death")) {
			deathCanvasImg.SetActive (false);
		}


		if (GUILayout.Button ("Electric Left")) {
			electricSideLeftCanvasImg.SetActive (true);
		}

		if (GUILayout.Button ("Electric Left Stop")) {
			electricSideLeftCanvasImg.SetActive (false);
		}


		if (GUILayout.Button ("Electric Right")) {
			electricSideRightCanvasImg.SetActive (true);
		}

		if (GUILayout.Button ("Electric Right Stop")) {
			electricSideRightCanvasImg.SetActive (false);
		}
	}


	/// <summary>
	/// Waits waitTime seconds, then deactivates goToUnactive; runs only when started with
	/// StartCoroutine.
	/// </summary>
	IEnumerator WaitForUnactive (float waitTime, GameObject goToUnactive)
	{
	
		yield return new WaitForSeconds (waitTime);
		goToUnactive.SetActive (false);
	}
}
