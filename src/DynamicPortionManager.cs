/*
 * Decides how often a special portion is put into the path and which one is used. CalculFrequency
 * turns the current level's portion count and the min and max percentages kept in PlayerPrefs into
 * instanceFrequency. CheckIfDynamicPortionIsNeeded tests a piece count against that value.
 * ChooseDynamicPortion draws a prefab without repeating the last one. Start reads
 * CreatePath.instance, which must already be set.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamicPortionManager : MonoBehaviour
{
	public List<GameObject> listOfDyanmicPortions;
    public static DynamicPortionManager instance;

    private int instanceFrequency;

    /// <summary>
    /// Starts at -1 so the first draw is never rejected.
    /// </summary>
    private int lastIndexPicked = -1;

    public int minPercentOfDynamicPortion {
        get {
            return PlayerPrefs.GetInt("minPercentOfDynamicPortion", 25); 
        }
        set { 
            PlayerPrefs.SetInt("minPercentOfDynamicPortion", value);
        }
    }
    public int maxPercentOfDynamicPortion {
        get { 
            return PlayerPrefs.GetInt("maxPercentOfDynamicPortion", 35); 
        }
        set { 
            PlayerPrefs.SetInt("maxPercentOfDynamicPortion", value);
        }
    }


    void Start() {
        instance = this;
        CalculFrequency();
	}

    public bool CheckIfDynamicPortionIsNeeded(int _pieceCount) {
        // Modulo by instanceFrequency. A value of 0 would throw, and that can happen when
        // portionsPerLevel is 0.
        if (_pieceCount != 0 && _pieceCount % instanceFrequency == 0 && CreatePath.instance.currentLevel != 0) {
            return true;
        } else
            return false;
    }

    public GameObject ChooseDynamicPortion() {
        int randomChoice = Random.Range(0, listOfDyanmicPortions.Count);

        //We prevent it from taking the same dynamic portion twice
        while (randomChoice == lastIndexPicked && listOfDyanmicPortions.Count > 1) {
            randomChoice = Random.Range(0, listOfDyanmicPortions.Count);
        }
        lastIndexPicked = randomChoice;

        return listOfDyanmicPortions[randomChoice];
    }

    public void CalculFrequency() {

        if (CreatePath.instance.currentLevel != 0) {

            int portPerLvl = CreatePath.instance.portionsPerLevel[CreatePath.instance.currentLevel];
            // The upper bound of Random.Range is exclusive. For example, with 20 portions at 25
            // and 35 percent, the range is 5 to 7, so the result is 5 or 6 and the frequency is
            // 20/5 = 4 or 20/6 rounded up = 4.
            int dynamicPortionCount = Random.Range(portPerLvl * minPercentOfDynamicPortion / 100, portPerLvl * maxPercentOfDynamicPortion / 100);
            // Small levels round down: 3 portions give Range(0, 1), which returns 0, so the count
            // is clamped to 1 and the frequency becomes 3.
            dynamicPortionCount = Mathf.Max(1, dynamicPortionCount);
            instanceFrequency = Mathf.CeilToInt((float)portPerLvl / dynamicPortionCount);
        } else {
            // The upper bound is exclusive, so level 0 always gets a frequency of 4.
            instanceFrequency = Random.Range(4, 5);
        }
    }

    /// <summary>
    /// Runs the same calculation as CalculFrequency, but for a level passed in rather than
    /// CreatePath's current one.
    /// </summary>
    public void CalculFrequencyTest(int currentLevel) {

        if (currentLevel != 0) {

            int portPerLvl = CreatePath.instance.portionsPerLevel[currentLevel];
            int dynamicPortionCount = Random.Range(portPerLvl * minPercentOfDynamicPortion / 100, portPerLvl * maxPercentOfDynamicPortion / 100);
            dynamicPortionCount = Mathf.Max(1, dynamicPortionCount);
            instanceFrequency = Mathf.CeilToInt((float)portPerLvl / dynamicPortionCount);
        } else {
            instanceFrequency = Random.Range(4, 5);
        }
    }
}
