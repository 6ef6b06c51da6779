/*
 * Turns distance travelled into an on-screen score, scaled by a score multiplier and a timed x2
 * booster. Update runs only during a game outside the tutorial; it converts new distance into
 * points and advances the booster timer until the booster ends. Static members reach the component
 * through Instance, which the last object to wake sets. A game reset clears the score and both
 * multipliers.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoresCounter : MonoBehaviour {
    static ScoresCounter Instance = null;

    int _MainScores;
    public int MainScores {
        get { return _MainScores; }
        set {
            _MainScores = value;
            // Spaces in the format split the digits into groups of three, and the final 0 makes a
            // zero score print as 0.
            MainScoresText.text = value.ToString("### ### ### ##0") + " " + Scores.scoreWording;
        }
    }

    public Text MainScoresText;
    public Text MultiplierText;
    public Text MultiplierTextShadow;

    Color multiTextColor;
    /// <summary>
    /// Green below a score multiplier of 5 and yellow from 5 up; used while a booster is shown.
    /// </summary>
    Color currentWantedBoosterColor;

    float prevDistance;
    public static bool isActivated;

    int boosterMultiplier = 1;
    int scoreMultiplier = 1;

    float duration;
    bool needUpdateBooster;
    float lerpFactor;

    bool cancelBooster;

    void Awake() {
        Instance = this;

        MultiplierText.text = MultiplierTextShadow.text = 'x' + scoreMultiplier.ToString();

        EventGame.ResetEvent += OnReset;

        multiTextColor = MultiplierText.color;
        MultiplierTextShadow.color = Color.black;

        currentWantedBoosterColor = Color.green;
        
        MainScores = 0;
    }

    void OnDestroy() {
        EventGame.ResetEvent -= OnReset;
    }

    void Update() {
        if ( !EventGame.isGame || EventGame.isTutorial ) {
            return;
        }

        // Each frame adds the new distance times the multiplier times the booster, rounded to a
        // whole number. For example, 1.3 m at x3 x2 gives 8. prevDistance moves on by the distance
        // those points stand for, so the rest counts on the next frames.
        int points = Mathf.RoundToInt( ( DistanceMeter.distance - prevDistance ) * scoreMultiplier * boosterMultiplier);
        MainScores  += points;
        prevDistance += (float) points / ( scoreMultiplier * boosterMultiplier );

        if (needUpdateBooster) {
            // Grows from 0 to 1 over duration seconds of frames. Update returns early outside
            // play, so the booster clock pauses then.
            lerpFactor += Time.deltaTime / duration;

            if (lerpFactor >= 1) {
                if (isActivated)
                    StopScoreBooster();

                needUpdateBooster = false;
            }
        }
    }

    public static void CancelScoreBooster() {
        if (isActivated) {
            Instance.StopScoreBooster();
        }
    }

    void StopScoreBooster() {
        SoundManager.FadeOutBoosterSound(BoosterType.multi);
        boosterMultiplier = 1;
        MultiplierText.text = MultiplierTextShadow.text = 'x' + (scoreMultiplier * boosterMultiplier).ToString();

        MultiplierText.color = scoreMultiplier >= 5 ? Color.yellow : multiTextColor;

        Instance.ActiveScoreFeedback(false);
    }

    /// <summary>
    /// Zeroing lerpFactor makes each boost run its full duration; children 0 and 3 of the booster
    /// board are shown or hidden with it.
    /// </summary>
    void ActiveScoreFeedback(bool active = true) {
        needUpdateBooster = active;
        isActivated = active;
        lerpFactor = 0;

        GameLoader.guiController.boosterBoard.transform.GetChild(0).gameObject.SetActive(active);
        GameLoader.guiController.boosterBoard.transform.GetChild(3).gameObject.SetActive(active);
    }

    /// <summary>
    /// Boosting while a booster is already running restarts the timer with the new duration; the
    /// booster stays at x2 and does not stack.
    /// </summary>
    public static void BoostScore(float a_duration) {
        Instance.duration = a_duration;
        Instance.StartBoostScore();
    }

    void StartBoostScore() {
        ActiveScoreFeedback(true);

        boosterMultiplier = 2;
        MultiplierText.text = MultiplierTextShadow.text = 'x' + (scoreMultiplier * boosterMultiplier).ToString();
        MultiplierText.color = currentWantedBoosterColor;
    }

    /// <summary>
    /// The label shows the product of both multipliers, so a value of 3 during a booster reads x6.
    /// From 5 up the label turns yellow whether or not a booster runs.
    /// </summary>
    public void UpdateScoreMultiplier(int value) {
        scoreMultiplier = value;
        MultiplierText.text = MultiplierTextShadow.text = 'x' + (scoreMultiplier * boosterMultiplier).ToString();
        if (scoreMultiplier >= 5) {
            currentWantedBoosterColor = Color.yellow;
            MultiplierText.color = currentWantedBoosterColor;
        } else {
            currentWantedBoosterColor = Color.green;
            if (boosterMultiplier >= 2)
                MultiplierText.color = currentWantedBoosterColor;
            else
                MultiplierText.color = multiTextColor;
        }
    }

    public void OnReset() {
        MainScores = 0;
        boosterMultiplier = 1;
        // DistanceMeter also zeroes its distance on reset; a stale value here would make the next
        // frame's difference negative.
        prevDistance = 0;
        scoreMultiplier = 1;
        MultiplierText.text = MultiplierTextShadow.text = 'x' + (scoreMultiplier * boosterMultiplier).ToString();
        MultiplierText.color = multiTextColor;
    }

    /// <summary>
    /// Zeroes only the shown score; prevDistance and the multipliers keep their values.
    /// </summary>
    public static void ResetMainScore() {
        Instance.MainScores = 0;
    }

    public int ReturnMainScore() {
        return MainScores;
    }
}
