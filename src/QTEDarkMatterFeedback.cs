/*
 * Shows a side-shock feedback through the GUIAnimateAlpha on Canvas_FeedBack when the Player
 * enters the trigger, then hides it after that component's sideShockAnimTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QTEDarkMatterFeedback : MonoBehaviour
{

    private GUIAnimateAlpha guiAnimateAlphaInst;

    // Use this for initialization
    void Start()
    {
        // The lookup by name runs once, so Canvas_FeedBack must exist when this object starts.
        guiAnimateAlphaInst = GameObject.Find("Canvas_FeedBack").GetComponent<GUIAnimateAlpha>();
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            guiAnimateAlphaInst.SideCollActivate();
            // Each entry starts its own coroutine, so overlapping entries each hide the feedback
            // when their own wait ends.
            StartCoroutine(TimerSideShock(guiAnimateAlphaInst.sideShockAnimTime));
        }
    }

    private IEnumerator TimerSideShock(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        guiAnimateAlphaInst.DesactivateSideShock();
    }

}
