/*
 * Spins a coin and, once it is marked caught, flies it from its spot beside the player to the HUD
 * coin icon over animDuration seconds while shrinking it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinsAnimScript : MonoBehaviour {

	private Transform m_Player;						// Reference to player's position.
	Transform targetTransform;
	public bool objectCatched;
	public static float rotateValue = 50f;
	Transform tform;
	Vector3 playerOffset;
	Vector3 coinIconScreenPosition;
	Vector3 coinIconWorldPosition;
	bool savePos;
	public float animDuration;
	float lerpRatio;


	float moveX =10f;
	float moveY = 10f;
	float moveZ = 10f;
	int speedAnimation = 8;

	void Start () {
		tform = this.transform;
		tform.Rotate(0, 0, Random.Range(0, 180));
		m_Player = GameObject.Find("Controller").transform;
		targetTransform = m_Player.GetComponentInChildren<ComputeInterface3DPosition>().coinIcon.transform;
	}

	void LateUpdate () {
		
		tform.Rotate(0, 0, Time.deltaTime * rotateValue);
		if(objectCatched)
		{
			// The offset from the player is saved only on the first caught frame, so the start
			// point keeps following the player as it moves.
			if(!savePos)
			{
				SaveCoinsPosition();
			}
			lerpRatio += Time.deltaTime / animDuration;
			// Vector3.Lerp clamps its factor to 0..1, so the coin keeps full size until lerpRatio
			// reaches 0.25 and shrinks to 0.02 by 0.5. With animDuration 1, at 0.375 s the factor
			// is 0.5 and the scale is 0.51.
			tform.localScale = Vector3.Lerp(Vector3.one, Vector3.one * 0.02f, (lerpRatio * 4) - 1);
			try
			{
				tform.position = Vector3.Lerp(playerOffset + m_Player.position, targetTransform.position, lerpRatio);
			}
			catch
			{
				
			}
		}
	}

	void SaveCoinsPosition()
	{
		playerOffset = tform.position - m_Player.position;

		savePos = true;
		lerpRatio = 0;
	}
}
