/*
 * Makes a renderer's material pulse between white and red by easing its green and blue channels
 * together by 5 × deltaTime each frame. The target switches to red once blue reaches 0.975 and
 * back to white once it drops to 0.025. Red and alpha stay at 1.
 */
using UnityEngine;

public class colorAnimation : MonoBehaviour {
	
	private Color newColor;
	private Color initColor = new Color (1f, 1f, 1, 1);
	private Color redColor = new Color (1, 0, 0, 1);
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(GetComponent<Renderer> ().material.color.b <= 0.025f)
		{
			newColor = initColor;
		}
		else if(GetComponent<Renderer> ().material.color.b>= 0.975f)
		{
			newColor = redColor;
		}

		float newGreen = Mathf.Lerp(GetComponent<Renderer> ().material.color.g, newColor.g, Time.deltaTime*5);
		float newBlue = Mathf.Lerp(GetComponent<Renderer> ().material.color.b, newColor.b, Time.deltaTime*5);

		GetComponent<Renderer> ().material.color = new Color (1, newGreen, newBlue);
	}
}
