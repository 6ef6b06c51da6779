using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Text and canvas references used by the alpha animation; nothing in Update changes the alpha yet.
/// </summary>
public class TutoAnimTextScript : MonoBehaviour
{
    Text AnimWording;
    bool needUpdateCanvasAlpha;
    private float lerpTime = 1f;
    private float lerpFactor;

	public CanvasGroup tutoMainCanvas;

    // Use this for initialization
    void Start ()
    {
        AnimWording = GetComponentInChildren<Text>();
    }

    // Update is called once per frame
    void Update ()
    {
        if (needUpdateCanvasAlpha)
        {
        }
    }
}
