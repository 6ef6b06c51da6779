/*
 * Makes a renderer's material pulse between opaque and transparent white. Each frame, alpha eases
 * 10 × deltaTime of the way toward the current target. The target flips when alpha comes within
 * 0.025 of either end.
 */
using UnityEngine;

public class alphaAnimation : MonoBehaviour {

	private Color newColor;
	private Color initColor = new Color (1f, 1f, 1, 1);
	private Color alphaColor = new Color (1, 1f, 1f, 0);
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(GetComponent<Renderer> ().material.color.a <= 0.025f)
		{
			newColor = initColor;
		}
		else if(GetComponent<Renderer> ().material.color.a >= 0.975f)
		{
			newColor = alphaColor;
		}
		
		float newAlpha = Mathf.Lerp(GetComponent<Renderer> ().material.color.a, newColor.a, Time.deltaTime*10);

		GetComponent<Renderer> ().material.color = new Color (1, 1f, 1f, newAlpha);
	}
}
