using UnityEngine;
using SimpleJSON;

public class WeeklyRewards : MonoBehaviour {
    

    //cagnote récompense (défini après le premier call seulement (dépend du nombre de joueurs dans le leaderboard) et recalculé à chaque fois que le call est fait (a controller avec le texte qui apparait dans le shop))
    public static int firstPoolReward { get { return PlayerPrefs.GetInt("firstPoolReward", 6000); } set { PlayerPrefs.SetInt("firstPoolReward", value); } }
    /// <summary>
    /// The defaults 6000, 4000 and 2000 apply until values are stored.
    /// </summary>
    public static int secondPoolReward { get { return PlayerPrefs.GetInt("secondPoolReward", 4000); } set { PlayerPrefs.SetInt("secondPoolReward", value); } }
    public static int thirdPoolReward { get { return PlayerPrefs.GetInt("thirdPoolReward", 2000); } set { PlayerPrefs.SetInt("thirdPoolReward", value); } }

    //rank qui détermine la valeur de la récompense hebdo


    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public static int rankLastWeekly;

    /// <summary>
    /// Zero means no reward. Any other value shows the reward popup with the last rank.
    /// </summary>
    public static void GiveWeeklyReward(string data)
    {
        int rewardValue = ChooseWeeklyReward(data);

        if (rewardValue == 0)
        {
            ///user n'as pas de recompense
      
        }
        else
        {
            //user a droit a une recompense
       
            GameLoader.guiController.ShowWeeklyReward(rewardValue, rankLastWeekly);
        }
    }
    
    /// <summary>
    /// Reads only the first data entry. Ranks 1 to 3 get fixed values; other ranks use rank /
    /// count. For example, 10/40 = 0.25 gives the first pool, 20/40 the second and 30/40 the third.
    /// </summary>
    public static int ChooseWeeklyReward(string data)
    {
        float playerCount = 0;

        var N = JSON.Parse(data);
        if (N["data"].Count > 0)
        {
            // int.Parse throws on non-numeric text, and the exception leaves GiveWeeklyReward
            // uncaught. The rank is stored even when no reward is returned.
            rankLastWeekly = int.Parse(N["data"][0]["rank"].Value);
            playerCount = int.Parse(N["data"][0]["count"].Value);


            // Only the exact string "false" leads to a reward. Any other value returns 0.
            if (N["data"][0]["reward"].Value == "false")
            {
                //Donnast reward and preReward gold
                if (rankLastWeekly == 1)
                {
                    return EditableValues.lbRewardDataGold;
                }
                //Donnast reward and preReward Silver
                else if (rankLastWeekly == 2)
                {
                    return EditableValues.lbRewardDataSilver;
                }
                //Donnast reward and preReward Silver Bronze
                else if (rankLastWeekly == 3)
                {
                    return EditableValues.lbRewardDataBronze;
                }
                //Donnast reward and preReward random standard util le cash est kapout!
                else
                {
                    //calculer poucentage de successus!
                    float pourcentage = (rankLastWeekly / playerCount);
                    // playerCount is a float, so the division is not integer. A count of 0 gives
                    // infinity and selects the third pool.
                    if (pourcentage <= 0.33f)
                    {
                        return firstPoolReward;
                    }
                    else if (pourcentage >= 0.66f)
                    {
                        return thirdPoolReward;
                    }
                    else
                    {
                        return secondPoolReward;
                    }
                }
            }
        }
        else
        {
            //dontnast no reward and no Reward
        }
        return 0;
    }
}
