/*
 * Scrolls the laser texture horizontally, lowering the offset by 1.5 units per second on this
 * object's own material instance.
 */
using UnityEngine;

public class LaserAnimScript : MonoBehaviour {

	Material laserMat;
	float newOffset;
	float factor = 1.5f;

	void Start () {

		laserMat = gameObject.GetComponent<MeshRenderer>().material;
		laserMat.mainTextureOffset = new Vector2(newOffset, 0);
	}

	void Update () {

		newOffset -= Time.deltaTime * factor;

		laserMat.mainTextureOffset = new Vector2(newOffset, 0);
	}
}
