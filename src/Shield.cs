/*
 * Runs a timed shield booster and exposes it as a static flag that other scripts test.
 * ActivateShield stores the duration and max level, then turns on the booster board and GUI
 * feedback. Update switches the shield off after the duration unless it is max level; a max-level
 * shield lasts until BreakShield or CancelShieldBooster. BreakShield plays break feedback and
 * clears the flag without the normal fade-out path.
 */
using UnityEngine;

public class Shield : MonoBehaviour
{
    public static bool isActivated = false;

    public float duration;

    private static Shield Instance;
    bool isMaxLevel = false;
    bool needUpdateBooster = false;
    float lerpFactor;

    bool cancelBooster = false;

    void Awake()
    {
        isActivated = false;
        Instance = this;
    }

    void Update()
    {
        if (needUpdateBooster && !isMaxLevel)
        {
            // For example, a duration of 5 reaches 1 after five seconds of scaled time. A duration
            // of 0 divides to infinity and ends the shield on the first frame.
            lerpFactor += Time.deltaTime / duration;

            if (lerpFactor >= 1f)
            {
                if (isActivated)
                {
                    ActiveShieldFeedback(false);
                }
                needUpdateBooster = false;
            }
        }//end if needupdatable
    }//End update

    public static void CancelShieldBooster()
    {
        if(isActivated)
            Instance.ActiveShieldFeedback(false);
    }

    void ActiveShieldFeedback(bool active = true)
    {
        // Every call resets the lerp factor, so reactivating restarts the full duration.
        needUpdateBooster = active;
        isActivated = active;
        lerpFactor = 0f;
        ActiveBoosterBoard(active);

        if (active == true)
        {
            GUIAnimateAlpha.instanceGUIAnimateAlpha.ActiveShieldFeedback();
        }
        else
        {
            GUIAnimateAlpha.instanceGUIAnimateAlpha.DeactiveShieldFeedback();
            SoundManager.FadeOutBoosterSound(BoosterType.shield);
        }
    }

    public void ActiveBoosterBoard(bool active = true)
    {
        // Shows or hides the first two children of the GUI booster board together.
        GameLoader.guiController.boosterBoard.transform.GetChild(0).gameObject.SetActive(active);
        GameLoader.guiController.boosterBoard.transform.GetChild(1).gameObject.SetActive(active);
    }

    public static void BreakShield()
    {
        GUIAnimateAlpha.instanceGUIAnimateAlpha.BreakShieldFeedback();
        SoundManager.PlaySound(GameSounds.ShieldBreak, 1f);
        Instance.ActiveBoosterBoard(false);
        Instance.needUpdateBooster = false;
        isActivated = false;
    }

    public static void ActivateShield(float _duration, bool _maxLevel)
    {
		Instance.isMaxLevel = _maxLevel;
		Instance.duration = _duration;
		Instance.ActiveShieldFeedback(true);
    }
}
