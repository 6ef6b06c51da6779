/*
 * Adds up how far this object moves each frame while a game runs, zeroes the total on reset and
 * holds it at zero during the tutorial.
 */
using UnityEngine;

public class DistanceMeter : MonoBehaviour {
	public static bool debug = false;
	public static float distance { get; private set; }

	Vector3 prevPos;
	Transform tform;

	void Awake () {
		distance = 0;
		prevPos = transform.position;
		tform = transform;
		EventGame.ResetEvent += OnReset;
	}

	void OnDestroy() {
		EventGame.ResetEvent -= OnReset;
	}

	public void OnReset() {
		distance = 0;
		debug = true;
	}

	void Update () {
        if (EventGame.isTutorial) {
            distance = 0;
        }

		if ( !EventGame.isGame ) {
			// Tracking the position while idle keeps a jump made outside play from being counted.
			prevPos = tform.position;
			return;
		}
        

        float movedDistance = (tform.position - prevPos).magnitude;
		distance += movedDistance;
		prevPos = tform.position;

	}
}
