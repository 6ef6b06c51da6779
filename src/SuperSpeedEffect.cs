/*
 * Plays a speed burst on each enable: shows speedEffectImg, widens the main camera's field of view
 * for the particle system's duration, eases it back, then hides the image and disables the object
 * after two seconds. On first enable OnEnable runs before Start, so firstLaunch leaves the first
 * burst to Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SuperSpeedEffect : MonoBehaviour
{
    GameObject go;
    public ParticleSystem particlesSys;
    float fovOriginal;
    float fovDistortion;
    public Camera camMain;
    private float waitTime;
    private float countDown;
    private float counter;
    /// <summary>
    /// Degrees of field of view added per second, e.g. a 1 s duration adds about 50.
    /// </summary>
    private float speed = 50f;
    public GameObject speedEffectImg;
    private bool firstLaunch = true;
    // Use this for initialization

    void Start()
    {
        go = gameObject;
        camMain = Camera.main;
        fovOriginal = camMain.fieldOfView;
        // This value is computed but never read.
        fovDistortion = fovOriginal + 30;
        waitTime = particlesSys.duration;
        StartCoroutine(AnimateCamFocalAndDestroy(waitTime));
        firstLaunch = false;
    }
    void OnEnable()
    {
        if (!firstLaunch)
        {
            StartCoroutine(AnimateCamFocalAndDestroy(waitTime));
        }
    }
    IEnumerator AnimateCamFocalAndDestroy(float _waitTime)
    {
        speedEffectImg.SetActive(true);
        countDown = 0;
        counter = 0;
        while (countDown < _waitTime)
        {
            countDown += Time.deltaTime;
            camMain.fieldOfView += Time.deltaTime * speed;
            yield return null;
        }
        while (camMain.fieldOfView > fovOriginal)
        {
            counter += Time.deltaTime;
            // counter grows each frame, so after one second t reaches 1, Lerp returns fovOriginal
            // and the loop ends.
            camMain.fieldOfView = Mathf.Lerp(camMain.fieldOfView, fovOriginal, counter);
            yield return null;
        }
        speedEffectImg.SetActive(false);
        yield return new WaitForSeconds(2f);
        go.SetActive(false);
    }
}
