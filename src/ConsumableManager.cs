/*
 * Sells a one-shot distance boost before a run and then applies it. CheckForDistanceConsumable
 * picks the last tier in list order that the player can afford, stores it in consoDistanceIndex
 * and shows the buy button for a limited time. A click runs UseDistanceConsumable, whose coroutine
 * waits for the game to start, takes the coins and raises the score. The price, start, score and
 * name lists are indexed in parallel, so they must have the same length. isDistanceConsoBought
 * stays true from purchase until the score ramp ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ProgressBar;

public class ConsumableManager : MonoBehaviour {

	private const string consoDistanceLabel = "consoDistance";
	public static ConsumableManager instance = null;

	public ScoresCounter instanceScoreCounter;
	public CreatePath instanceCreatePath;

	public AnimationClip introStartAnim;

	public int consoDistanceIndex;
	public int consoDistanceNbOfItems;
	public List<int> consoDistanceLvlPrice;
	public List<int> consoDistanceLvlStart;
	public List<int> consoDistanceLvlScore;
	public List<string> consoDistanceNames;

	//REFERENCES GAMEOBJECTS
	public GameObject distanceItem;
	//STATIC
	public static bool isDistanceConsoBought = false;

	//ANIM
	public GameObject speedEffect;
	void Awake () 
	{
		// Awake replaces any lists set in the inspector with empty ones, so the tier data must be
		// added after Awake and before anything indexes into these lists.
		consoDistanceNbOfItems = 1;
		consoDistanceNames = new List<string>();
		consoDistanceLvlPrice = new List<int>();
		consoDistanceLvlStart = new List<int>();
		consoDistanceLvlScore = new List<int>();
	}

	void Start ()
	{
		instance = this;
	}

	#region EVENTSYSTEM
	public void BuyDistanceConsumableOnClick()
	{
		distanceItem.SetActive (false);
		isDistanceConsoBought = true;
		UseDistanceConsumable ();
	}


	#endregion

	#region Static Methods
	public void UseDistanceConsumable()
	{
		// The path level changes at once, while the coin and score effects wait in
		// IncrementeBonusScore until EventGame.isGame is true.
		instanceCreatePath.currentLevel = consoDistanceLvlStart[consoDistanceIndex];
        GAManager.SendEvent(GAEventCategories.home,GAEventActions.start, "start booster", 1);
		StartCoroutine (IncrementeBonusScore ());
	}

	public void LaunchConsoAnimation(string consoName)
	{
		switch (consoName) {
		case consoDistanceLabel:
			speedEffect.SetActive (true);
				break;
		}
	}
	//WaitAtStartForConsumableBought
    public IEnumerator IncrementeBonusScore() 
	{
		//avoid cheat 
		while (!EventGame.isGame) 
		{
			yield return new WaitForEndOfFrame();
		}
		//anim
		LaunchConsoAnimation(consoDistanceLabel);
		//decrement coins and update text label
        ItemController.collectedCoins = ItemController.collectedCoins; // refreshes the label with the coins earned in the menu since
        GUIController.coins -= consoDistanceLvlPrice[consoDistanceIndex];

        // Counts the coin label down by one per frame until it shows the new balance; a label of
        // 500 and a price of 200 take 200 frames.
        while (int.Parse(ItemController.Instance.CoinsCountLabel.text) != GUIController.coins) 
		{
            int coins = int.Parse(ItemController.Instance.CoinsCountLabel.text);
            coins--;
            ItemController.Instance.CoinsCountLabel.text = coins.ToString();
			yield return null;
        }
		//increment scores value amount mesure
        while (instanceScoreCounter.MainScores < consoDistanceLvlScore [consoDistanceIndex]) 
		{
            // Adds 50 per frame until the target is met or passed; starting at 0 with a target of
            // 120, the score stops at 150.
            instanceScoreCounter.MainScores+=50;
            yield return new WaitForEndOfFrame();
        }
		isDistanceConsoBought = false;
        yield return new WaitForEndOfFrame();
    }

    public void CheckForDistanceConsumable()
    {
		bool distanceConsoAvailable = false;
		// There is no break, so each affordable tier overwrites the index and the last one in list
		// order wins; prices 100, 300 and 500 with 350 coins give index 1.
		for (int i = 0;i < consoDistanceLvlPrice.Count;i++)
		{
			if (consoDistanceLvlPrice[i] <= GUIController.coins) 
			{
				consoDistanceIndex = i;
				distanceConsoAvailable = true;
			} 
		}
        if (distanceConsoAvailable)
        {
            distanceItem.SetActive(true);
            // Index 1 is taken as the price text and index 0 as the name text, following their
            // order under distanceItem.
            distanceItem.GetComponentsInChildren<Text>()[1].text = consoDistanceLvlPrice[consoDistanceIndex].ToString();
            distanceItem.GetComponentsInChildren<Text>()[0].text = consoDistanceNames[consoDistanceIndex];
            StartCoroutine(WaitToDestroyButton());
        }
	}

	public IEnumerator WaitToDestroyButton()
	{
		// Hides the button one second before the intro clip's length has passed.
		yield return new WaitForSeconds(introStartAnim.length-1);
		distanceItem.SetActive (false);
	}
	#endregion
}
