using UnityEngine;
using UnityEngine.UI;

public class CountDownAnimator : MonoBehaviour
{
    private Animator animator;
    private static GameObject endScreen;
    private static GameObject miniShop;

    /// <summary>
    /// GameObject.Find returns only active objects, so both panels must be active when this runs.
    /// </summary>
    public static void GetEndScreen()
    {
        endScreen = GameObject.Find("Canvas_HUD_/HUD_Panel_EndScreens_");
        miniShop = GameObject.Find("Canvas_HUD_/HUD_Panel_RevivePopUp_/RevivePopUp_ScrollRect_GemPacks_");
    }

    private void Start() 
    {
        animator = GetComponent<Animator>();    
    }

    private void Update() 
    {
        // Reaching End restarts Loader, making the countdown loop.
        if (animator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.End")) // Animator.StringToHash("Layer1Name.Animationstate") == State Name change it to the Animation name in unity with spelling and caps 1:1.
        {
            animator.Play("Base Layer.Loader"); // Animator.Play("Layer1Name.Animationstate") == State Name change it to the Animation name in unity with spelling and caps 1:1.
        }

        // Requires GetEndScreen to have run first; otherwise these fields are null.
        if (endScreen.activeInHierarchy || miniShop.activeInHierarchy)
        {
            GetComponent<Image>().enabled = false;
        }
        else
        {
            GetComponent<Image>().enabled = true;
        }
    }
}
