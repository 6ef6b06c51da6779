/*
 * Keeps tutorial progress and reward counters in PlayerPrefs through static properties, and
 * animates the shared coin counter one coin per frame. Awake stores the static instance that
 * IsFirstDeath reads, so that property fails before an instance has woken.
 */
using System.Collections;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    public static TutorialManager instance;

    #region PlayerPrefs

    public static  string tutoPlayedStringValue = "tutoPlayed";
    public static  string tutoNotPlayedStringValue = "tutoNotPlayed";

    public static string isTutorialPlayedStringPlayerpref
    {
        get { return PlayerPrefs.GetString("Tutorial", tutoNotPlayedStringValue); }
        set { PlayerPrefs.SetString("Tutorial", value); }
    }

    public static int tutoPlayedIntPlayerpref
    {
        get { return PlayerPrefs.GetInt("TutorialInt", 0); }
        set { PlayerPrefs.SetInt("TutorialInt", value); }
    }


    /// <summary>
    /// Keeps the string and int flags in step: tutoPlayedStringValue stores -1, and any other
    /// string stores 0.
    /// </summary>
    public static void SetTutoPlayerprefs(string _isTutoPlayed)
    {
        isTutorialPlayedStringPlayerpref = _isTutoPlayed;

        if (_isTutoPlayed == tutoPlayedStringValue)
        {
            tutoPlayedIntPlayerpref = -1;
        }
        else
        {
            tutoPlayedIntPlayerpref = 0;
        }
    }
    
    public static int TutorialCount
    {
        get { return PlayerPrefs.GetInt("TutorialCount",0); }
        set { PlayerPrefs.SetInt("TutorialCount", value); }
    }


   public static int nbOfTutoFinished
    {
        get { return PlayerPrefs.GetInt("nbOfTutoFinished", 0); }
        set { PlayerPrefs.SetInt("nbOfTutoFinished", value); }
    }

    public static int FreeReviveGift
    {
        // Returns 300 while the key has never been written.
        get { return PlayerPrefs.GetInt("FreeReviveGift", 300); }
        set { PlayerPrefs.SetInt("FreeReviveGift", value); }
    }

    #endregion

    #region DynamicVariable

    private bool isFirstDeathAfterTuto = false;

    private float coinsAnimationTimer = 0f;

    private bool animCoinsCounter;


    private int startCoins;
    private int addedCoins;
    public float coinsAnimationTime = 7f;

    #endregion

    void Awake()
    {
        instance = this;
    }

    public static bool IsFirstDeath
    {
        get
        {
            return instance.isFirstDeathAfterTuto;
        }
        set
        {
            instance.isFirstDeathAfterTuto = value;
        }
    }

    /// <summary>
    /// Returns true for every stored value except -1, so it is also true for the default 0.
    /// </summary>
    public static bool isTutoPlaying()
    {
        if (tutoPlayedIntPlayerpref == -1)
            return false;
        
        else
            return true;
    }

    public void StartCoinsAnimation(int _amount) {

        // Example: 120 collected plus 30 gives a target of 150, reached after 30 frames outside
        // the menu.
        int coins = ItemController.collectedCoins + _amount;
        StartCoroutine(AnimateCoinsCounter(coins));
    }

    public IEnumerator AnimateCoinsCounter(int _coinsAmout, int _decrementialAmount = 0, int _finalCoinsToAdd = 0)
    {
        // Each frame moves ItemController.collectedCoins one step toward _coinsAmout, up or down.
        // In the menu it jumps straight to the target. The loop ends when the counter equals the
        // target.
        while (ItemController.collectedCoins != _coinsAmout)
        {
            if (!EventGame.isMenu)
            {
                if (_coinsAmout > 0 && ItemController.collectedCoins < _coinsAmout)
                {
                    ItemController.collectedCoins += 1;
                }

                else if (ItemController.collectedCoins > _coinsAmout)
                {
                    ItemController.collectedCoins -= 1;
                }
            }
            else
            {
                ItemController.collectedCoins = _coinsAmout;
            }
            yield return null;
        }  
    }
}
