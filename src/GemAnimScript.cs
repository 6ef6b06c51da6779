/*
 * Spins the gem's collider object and, once the gem is caught, grows its second child, the shock
 * wave.
 */
using UnityEngine;

public class GemAnimScript : MonoBehaviour {

	public bool objectCatched;
	GameObject gemGo;
	Transform gemShockWave;
	public float rotateValue = 25f;
	public float scaleValue = 2;

	void Start () {
		gemGo = transform.GetComponentInChildren<Collider> ().gameObject;
		gemShockWave = transform.GetChild (1);
	}

	void Update () {
		float newRotateValue = Time.deltaTime * rotateValue;
		gemGo.transform.Rotate (0f, newRotateValue, 0f);
		if(objectCatched)
		{
			// Each frame the scale moves 10% of the way toward scale plus scaleValue, so every
			// axis grows by 0.1 × scaleValue per frame. scaleValue also rises by 100 per second,
			// so the growth speeds up.
			scaleValue += Time.deltaTime * 100;
			gemShockWave.localScale = Vector3.Lerp(gemShockWave.localScale, 
				new Vector3(gemShockWave.localScale.x + scaleValue, gemShockWave.localScale.y + scaleValue, gemShockWave.localScale.z + scaleValue), 0.1f);
		}
	}
}
