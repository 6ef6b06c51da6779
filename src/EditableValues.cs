/*
 * Applies a remotely served JSON configuration to static tuning values across the game, and fills
 * fixed ten-row leaderboard arrays from leaderboard JSON. EditConfig parses the payload and writes
 * each value into other classes' statics or singletons, persisting some in PlayerPrefs. It saves
 * the raw config only when every field parsed, falls back to a saved or base local config when the
 * data object is empty, and asks once for an older remote version after a failure. The leaderboard
 * methods choose which rows to show around the player's rank, then pass rank, name and score
 * arrays to LeaderBoardManager through SendDataToLbManager. Awake and Start cache sibling
 * components into fields that the static methods later depend on.
 */
using System;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class EditableValues : MonoBehaviour {

    /// <summary>
    /// Rows for the board built by EditLeaderBoard; reallocated on each call, so rows it does not
    /// fill stay 0 or null.
    /// </summary>
    public static int[] lbRankData = new int[10];
    public static int[] lbScoreData = new int[10];
    public static string[] lbNameData = new string[10];

    /// <summary>
    /// Shown with a localized message in place of the weekly list when the weekly payload is too
    /// small.
    /// </summary>
    public UnityEngine.UI.Text errorTxtWeeklyEmpty;
	public GameObject weeklyScrollRect;

    /// <summary>
    /// Static so the static EditConfig can reach it; set in Awake from the same GameObject, so
    /// EditConfig needs Awake to have run first.
    /// </summary>
    public static SmartConfigConnections smartConfig;
    public LeaderBoardManager lBManager;

	/// <summary>
	/// Compared with SmartConfigConnections.versionConfig to choose between the saved local config
	/// and the base local config when the remote payload is empty.
	/// </summary>
	public static string originalConf = "1.0.3";

    /// <summary>
    /// Facebook board rows; unlike the rows above these are never reallocated, so rows left from an
    /// earlier, longer list stay in place.
    /// </summary>
    public static int[] lbRankDataFb = new int[10];
    public static int[] lbScoreDataFb = new int[10];
    public static string[] lbNameDataFb = new string[10];

    /// <summary>
    /// Leaderboard rewards backed by PlayerPrefs: the getters return 5000, 2500 or 1000 until a
    /// value is stored, and each set writes through at once. EditConfig overwrites all three from
    /// rewardGold, rewardSilver and rewardBronze.
    /// </summary>
    public static int lbRewardDataGold
    {
        get{return PlayerPrefs.GetInt("lbRewardDataGold", 5000);}
        set { PlayerPrefs.SetInt("lbRewardDataGold", value); }
    }
    public static int lbRewardDataSilver
    {
        get { return PlayerPrefs.GetInt("lbRewardDataSilver", 2500); }
        set { PlayerPrefs.SetInt("lbRewardDataSilver", value); }
    }
    public static int lbRewardDataBronze
    {
        get { return PlayerPrefs.GetInt("lbRewardDataBronze", 1000); }
        set { PlayerPrefs.SetInt("lbRewardDataBronze", value); }
    }

    /// <summary>
    /// Coin amounts for shop slots 0 to 4, persisted with defaults 1, 3, 5, 10 and 30; EditConfig
    /// replaces them from CoinsPack0 to CoinsPack4, and EditShopCountValue pushes them to the
    /// store.
    /// </summary>
    public static int kreditCount1
    {
        get { return PlayerPrefs.GetInt("kreditCount1", 1); }
        set { PlayerPrefs.SetInt("kreditCount1", value); }
    }
    public static int kreditCount2
    {
        get { return PlayerPrefs.GetInt("kreditCount2", 3); }
        set { PlayerPrefs.SetInt("kreditCount2", value); }
    }
    public static int kreditCount3
    {
        get { return PlayerPrefs.GetInt("kreditCount3", 5); }
        set { PlayerPrefs.SetInt("kreditCount3", value); }
    }
    public static int kreditCount4
    {
        get { return PlayerPrefs.GetInt("kreditCount4", 10); }
        set { PlayerPrefs.SetInt("kreditCount4", value); }
    }
    public static int kreditCount5
    {
        get { return PlayerPrefs.GetInt("kreditCount5", 30); }
        set { PlayerPrefs.SetInt("kreditCount5", value); }
    }

    /// <summary>
    /// Set on the first failed parse so that only one retry with the previous version is started;
    /// nothing shown resets it, so from then on a failure still marks the load as done.
    /// </summary>
    public static bool secondTry = false;

    /// <summary>
    /// Assigned in Start, after Awake; EditShopCountValue dereferences it, so EditConfig relies on
    /// Start having run.
    /// </summary>
    public static Store store;


    /// <summary>
    /// Copies the five persisted pack sizes into store slots 0 to 4 in order, then has CoreManager
    /// reload its counts and prices, which EditConfig saved just before calling this.
    /// </summary>
    public static void EditShopCountValue()
    {
        store.EditCoinsCount(0, kreditCount1);
        store.EditCoinsCount(1, kreditCount2);
        store.EditCoinsCount(2, kreditCount3);
        store.EditCoinsCount(3, kreditCount4);
        store.EditCoinsCount(4, kreditCount5);
        CoreManager.instance.LoadCoreCount();
        CoreManager.instance.LoadCorePrice();
    }

    /// <summary>
    /// Runs before Start, so smartConfig is available to EditConfig earlier than store is.
    /// </summary>
    private void Awake()
    {
        lBManager = GetComponent<LeaderBoardManager>();
        smartConfig = GetComponent<SmartConfigConnections>();
    }

    void Start()
    {
        store = GetComponent<Store>();
    }

   
    public static void InitOldConfigValue()
    {
    }

    /// <summary>
    /// isLocalConf marks a payload read from local storage and skips the empty-data fallback, so
    /// the recursive calls below cannot loop. The result is reported through GameLoader.wsCall:
    /// true once values are applied or a fallback is taken, and false only when the first failure
    /// starts a retry.
    /// </summary>
    public static void EditConfig(string config, bool isLocalConf = false)
    {
        SimpleJSON.JSONNode jsonNodeFeed = SimpleJSON.JSON.Parse(config);

        // An empty data object means nothing new came from the server. If the stored version
        // differs from originalConf, the previously saved config is applied; otherwise the base
        // one is. Each is applied through a recursive call with isLocalConf true.
        if (jsonNodeFeed["data"].Count == 0 && !isLocalConf) {
            Debug.LogWarning("config allready got");

            if (SmartConfigConnections.versionConfig != originalConf)
            {
                EditConfig(JsonReader.LoadConf(), true);
                Debug.LogWarning("LoadConf local its not the baseconf, but she was allready saved");
            }
            else
            {
                EditConfig(JsonReader.LoadConfBase(), true);
                Debug.LogWarning("LoadConf local base");
			}

			// Set after the recursive call, so the load counts as finished even if parsing the
			// local copy failed and that call set it false; the recursive call has already run
			// EditShopCountValue.
			GameLoader.wsCall = true;
			return;
        }



        // Every field is read inside one try block. Any value that fails to parse throws, fields
        // assigned before that point keep their new values, and fields after it keep their old
        // ones.
        try
        {
            
                TubeAndGyro.lowPassFilterFactor = float.Parse(jsonNodeFeed["data"]["lowPassFilterFactor"]
                    .Value);

            TubeAndGyro.rollSpeedFactor = float.Parse(jsonNodeFeed["data"]["rollSpeedFactor"].Value);
            TubeAndGyro.rolldivideFactor = float.Parse(jsonNodeFeed["data"]["rolldivideFactor"].Value);
            TubeAndGyro.shipSpeed = float.Parse(jsonNodeFeed["data"]["shipSpeed"].Value);
            TubeAndGyro.maxMagn = float.Parse(jsonNodeFeed["data"]["maxMagn"].Value);

            TubeAndGyro.increaseShipMagnFactor =
                float.Parse(jsonNodeFeed["data"]["increaseShipMagnFactor"].Value);

            TubeAndGyro.increaseHoverForceFactor =
                float.Parse(jsonNodeFeed["data"]["increaseHoverForceFactor"].Value);

            TubeAndGyro.hoverForceMax = float.Parse(jsonNodeFeed["data"]["hoverForceMax"].Value);
            TubeAndGyro.hoverForceInit = float.Parse(jsonNodeFeed["data"]["hoverForceInit"].Value);
            TubeAndGyro.hoverHeight = float.Parse(jsonNodeFeed["data"]["hoverHeight"].Value);
            TubeAndGyro.magnFactor = float.Parse(jsonNodeFeed["data"]["magnFactor"].Value);


            PWManager.boost_shield_price_1 =
                int.Parse(jsonNodeFeed["data"]["boost_shield_price"]["boost_shield_price_2"].Value);

            PWManager.boost_shield_price_2 =
                int.Parse(jsonNodeFeed["data"]["boost_shield_price"]["boost_shield_price_3"].Value);

            PWManager.boost_shield_price_3 =
                int.Parse(jsonNodeFeed["data"]["boost_shield_price"]["boost_shield_price_4"].Value);

            PWManager.boost_shield_price_4 =
                int.Parse(jsonNodeFeed["data"]["boost_shield_price"]["boost_shield_price_5"].Value);
            PWManager.boost_magnet_price_1 =
                int.Parse(jsonNodeFeed["data"]["boost_magnet_price"]["boost_magnet_price_2"].Value);

            PWManager.boost_magnet_price_2 =
                int.Parse(jsonNodeFeed["data"]["boost_magnet_price"]["boost_magnet_price_3"].Value);

            PWManager.boost_magnet_price_3 =
                int.Parse(jsonNodeFeed["data"]["boost_magnet_price"]["boost_magnet_price_4"].Value);

            PWManager.boost_magnet_price_4 =
                int.Parse(jsonNodeFeed["data"]["boost_magnet_price"]["boost_magnet_price_5"].Value);

            PWManager.boost_score_price_1 =
                int.Parse(jsonNodeFeed["data"]["boost_score_price"]["boost_score_price_2"].Value);

            PWManager.boost_score_price_2 =
                int.Parse(jsonNodeFeed["data"]["boost_score_price"]["boost_score_price_3"].Value);

            PWManager.boost_score_price_3 =
                int.Parse(jsonNodeFeed["data"]["boost_score_price"]["boost_score_price_4"].Value);

            PWManager.boost_score_price_4 =
                int.Parse(jsonNodeFeed["data"]["boost_score_price"]["boost_score_price_5"].Value);


            CalibrationStarter.reviveLerpTime = int.Parse(jsonNodeFeed["data"]["ReviveLerpTime"].Value);
            TutorialManager.FreeReviveGift = int.Parse(jsonNodeFeed["data"]["FreeReviveGift"].Value);
            Item.baseShieldDuration = int.Parse(jsonNodeFeed["data"]["baseShieldDuration"].Value);
            Item.shieldDurationPerLevel = int.Parse(jsonNodeFeed["data"]["shieldDurationPerLevel"].Value);
            Item.baseMagnetDuration = int.Parse(jsonNodeFeed["data"]["baseMagnetDuration"].Value);
            Item.magnetDurationPerLevel = int.Parse(jsonNodeFeed["data"]["magnetDurationPerLevel"].Value);
            Item.baseScoreDuration = int.Parse(jsonNodeFeed["data"]["baseScoreDuration"].Value);
            Item.scoreDurationPerLevel = int.Parse(jsonNodeFeed["data"]["scoreDurationPerLevel"].Value);

            // PortionsPerLevel must supply at least eight entries; exactly eight are read and
            // passed to CreatePath in one call.
            int[] tempArray = new int[8];

            for (int i = 0; i < tempArray.Length; i++)
            {
                tempArray[i] = int.Parse(jsonNodeFeed["data"]["PortionsPerLevel"][i].Value);
            }
            CreatePath.instance.SavePortionsPerLevel(tempArray);

            // The loop length follows the existing static array, not the JSON, so the JSON must
            // hold at least that many entries. Each value is also stored in PlayerPrefs under the
            // name plus its index, for example ScoreLevelToSetShipMagn0.
            for (int i = 0; i < TubeAndGyro.ScoreLevelToSetShipMagn.Length; i++)
            {
                TubeAndGyro.ScoreLevelToSetShipMagn[i] =
                    int.Parse(jsonNodeFeed["data"]["ScoreLevelToSetShipMagn"][i].Value);
                PlayerPrefs.SetInt("ScoreLevelToSetShipMagn" + i,
                    int.Parse(jsonNodeFeed["data"]["ScoreLevelToSetShipMagn"][i].Value));
            }

            for (int i = 0; i < TubeAndGyro.shipMagnLevelsToStart.Length; i++)
            {
                TubeAndGyro.shipMagnLevelsToStart[i] =
                    int.Parse(jsonNodeFeed["data"]["shipMagnLevelsToStart"][i].Value);
                PlayerPrefs.SetInt("shipMagnLevelsToStart" + i,
                    int.Parse(jsonNodeFeed["data"]["shipMagnLevelsToStart"][i].Value));
            }

            // Both starting magnitudes take the first level just loaded only while no shipMagnInit
            // key has been stored; once the key exists, this assignment is skipped.
            if (!PlayerPrefs.HasKey("shipMagnInit"))
            {
                TubeAndGyro.shipMagnInit = TubeAndGyro.shipMagnTutoInit = TubeAndGyro.shipMagnLevelsToStart[0];
            }
            DailyGiftManager.minDailyGiftHour = int.Parse(jsonNodeFeed["data"]["minDailyGiftHour"].Value);
            DailyGiftManager.maxDailyGiftHour = int.Parse(jsonNodeFeed["data"]["maxDailyGiftHour"].Value);
            DailyGiftManager.maxDailyGiftCount = int.Parse(jsonNodeFeed["data"]["maxDailyGiftCount"].Value);
            PlayerPrefs.SetInt("maxDailyGiftCount",
                int.Parse(jsonNodeFeed["data"]["maxDailyGiftCount"].Value));
            // maxDailyGiftCount is assigned first because it bounds the loop, and the list is
            // cleared so that repeated loads do not stack rewards. Entry i comes from dailyGiftKey
            // i and dailyGiftValue i; a count of 3 reads keys 0 to 2, and each pair is mirrored in
            // PlayerPrefs.
            DailyGiftManager.ResetRewardList();
            for (int i = 0; i < DailyGiftManager.maxDailyGiftCount; i++)
            {
                DailyGiftManager.AddRewardToList(jsonNodeFeed["data"]["dailyGiftKey" + i].Value,
                    int.Parse(jsonNodeFeed["data"]["dailyGiftValue" + i].Value));
                PlayerPrefs.SetString("dailyGiftKey" + i,
                    jsonNodeFeed["data"]["dailyGiftKey" + i].Value);
                PlayerPrefs.SetInt("dailyGiftValue" + i,
                    int.Parse(jsonNodeFeed["data"]["dailyGiftValue" + i].Value));

            }

            // Called only after the reward list has been rebuilt and the count persisted.
            DailyGiftManager.instance.InitDailygiftPopup();


            ShopEndManager.gemUnitPrice = int.Parse(jsonNodeFeed["data"]["GemUnitPrice"].Value);
            ShopEndManager.maxGemNeededToRevive =
                int.Parse(jsonNodeFeed["data"]["MaxGemNeededToRevive"].Value);
            // These setters write to PlayerPrefs immediately; the store only sees the new values
            // when EditShopCountValue runs at the end of this method.
            kreditCount1 = int.Parse(jsonNodeFeed["data"]["CoinsPack0"].Value);
            kreditCount2 = int.Parse(jsonNodeFeed["data"]["CoinsPack1"].Value);
            kreditCount3 = int.Parse(jsonNodeFeed["data"]["CoinsPack2"].Value);
            kreditCount4 = int.Parse(jsonNodeFeed["data"]["CoinsPack3"].Value);
            kreditCount5 = int.Parse(jsonNodeFeed["data"]["CoinsPack4"].Value);

            // Unlike PortionsPerLevel, the core arrays take their length from the JSON array, so a
            // longer or shorter list changes how many values CoreManager saves.
            int[] tempArrayCoreCount = new int[jsonNodeFeed["data"]["CoreCount"].Count];

            for (int i = 0; i < tempArrayCoreCount.Length; i++)
            {
                tempArrayCoreCount[i] = int.Parse(jsonNodeFeed["data"]["CoreCount"][i].Value);
            }
            CoreManager.instance.SaveCoreCount(tempArrayCoreCount);

            int[] tempArrayCorePrice = new int[jsonNodeFeed["data"]["CorePrice"].Count];

            for (int i = 0; i < tempArrayCorePrice.Length; i++)
            {
                tempArrayCorePrice[i] = int.Parse(jsonNodeFeed["data"]["CorePrice"][i].Value);
            }
            CoreManager.instance.SaveCorePrice(tempArrayCorePrice);
            


            AdManager.rewardAmount = int.Parse(jsonNodeFeed["data"]["RewardedVideoAmount"].Value);
            AdManager.gamesBeforeNextInterstitial = int.Parse(jsonNodeFeed["data"]["GamesBeforeNextInterstitial"].Value);
            AdManager.SaveAdManagerEditableValue();
            FBManager.rewardForFacebookConnect =
                int.Parse(jsonNodeFeed["data"]["rewardForFacebookConnect"].Value);
            FBManager.rewardForFacebookShare =
                int.Parse(jsonNodeFeed["data"]["rewardForFacebookShare"].Value);

            lbRewardDataGold = int.Parse(jsonNodeFeed["data"]["rewardGold"].Value);
            lbRewardDataSilver = int.Parse(jsonNodeFeed["data"]["rewardSilver"].Value);
            lbRewardDataBronze = int.Parse(jsonNodeFeed["data"]["rewardBronze"].Value);
            // Runs after the three reward properties have been persisted.
            LeaderBoardManager.EditReward();

            AlgorithmArrayManager.rate = float.Parse(jsonNodeFeed["data"]["rate"].Value);
            AlgorithmArrayManager.pond = float.Parse(jsonNodeFeed["data"]["pond"].Value);
            AlgorithmArrayManager.nbOfLvl = int.Parse(jsonNodeFeed["data"]["nbOfLvl"].Value);
            AlgorithmArrayManager.nbOfPieceDifficulty = int.Parse(jsonNodeFeed["data"]["nbOfPieceDifficulty"].Value);

            // Instance fields on the cached SmartConfigConnections, which is why smartConfig must
            // be set before EditConfig runs.
            smartConfig.timerRequestLBSave = int.Parse(jsonNodeFeed["data"]["timerRequestLB"].Value);
            smartConfig.timerFastCall = float.Parse(jsonNodeFeed["data"]["timerFastCall"].Value);
            smartConfig.timerSlowCall = float.Parse(jsonNodeFeed["data"]["timerSlowCall"].Value);
            SugestRatting.stepToSugest = int.Parse(jsonNodeFeed["data"]["stepToSugest"].Value);
        
		
			// Insert at position 0 prepends, so each successful load adds one more element at the
			// front of these lists rather than replacing the first; values from earlier loads
			// shift back by one.
			ConsumableManager.instance.consoDistanceLvlPrice.Insert(0, int.Parse(jsonNodeFeed["data"]["consoDistanceLvlPrice"].Value));
			ConsumableManager.instance.consoDistanceLvlStart.Insert(0, int.Parse(jsonNodeFeed["data"]["consoDistanceLvlStart"].Value));
			ConsumableManager.instance.consoDistanceLvlScore.Insert(0, int.Parse(jsonNodeFeed["data"]["consoDistanceLvlScore"].Value));

			DynamicPortionManager.instance.minPercentOfDynamicPortion = int.Parse(jsonNodeFeed["data"]["minPercentOfDynamicPortion"].Value);
			DynamicPortionManager.instance.maxPercentOfDynamicPortion = int.Parse(jsonNodeFeed["data"]["maxPercentOfDynamicPortion"].Value);

			ItemController.Instance.minBonusDistance = int.Parse(jsonNodeFeed["data"]["minBonusDistance"].Value);
			ItemController.Instance.maxBonusDistance = int.Parse(jsonNodeFeed["data"]["maxBonusDistance"].Value);


			// Runs after the ship magnitude tables above are filled.
			TubeAndGyro.UpdateShipMagnWithPlayerHighScore();


            // The version and the raw JSON are stored last, so a config that failed anywhere above
            // is never saved or recorded as the previous version; previousVersion is the version
            // the retry below requests.
            SmartConfigConnections.versionConfig = jsonNodeFeed["data"]["smartconfig_data"]["version"].Value;
            SmartConfigConnections.previousVersion = SmartConfigConnections.versionConfig;
            JsonReader.SaveConf(config);

			GameLoader.wsCall = true;
        }
        catch
        {
			// Any exception from the parsing above lands here and marks the load unfinished, so
			// the retry check below can fire.
			GameLoader.wsCall = false;
        }

        // On the first failure, one request for the last version that parsed is started. Any later
        // call, with secondTry now true, sets wsCall true whether its payload parsed or not.
        // Example: the remote config fails, giving secondTry false and wsCall false, so the
        // coroutine starts and secondTry becomes true.
        if (!secondTry && !GameLoader.wsCall)
        {
            secondTry = true;
            smartConfig.StartCoroutine(smartConfig.GetOldConfig(SmartConfigConnections.previousVersion));
        }
        else if (secondTry)
        {
			GameLoader.wsCall = true;
		}
        // Reached on every path except the empty-data return, whose recursive call already ran it.
        // It applies the pack counts even when parsing failed, using whatever PlayerPrefs holds.
        EditShopCountValue();
    }



    /// <summary>
    /// Fills the Facebook arrays from data.1.facebook, a list whose order gives the rank. The
    /// player's rank is the position of the last entry matching idPlayer plus one, and stays -1
    /// when no entry matches.
    /// </summary>
    public void EditFacebookLeaderBoard(string json, string idPlayer)
    {
        SimpleJSON.JSONNode jsonNodeFeed = SimpleJSON.JSON.Parse(json);
        int playerRank = -1;

        for (int i = 0; i < jsonNodeFeed["data"]["1"]["facebook"].Count; i++)
        {
            if (idPlayer == jsonNodeFeed["data"]["1"]["facebook"][i]["user_id"].Value)
            {
                playerRank = i + 1;
            }
        }
        // A player in the top ten, or not found at all (-1), gets the plain top ten. The first
        // argument to MoveFbBtn is then the zero-based row, which is -2 for a missing player.
        if (playerRank <= 10)
        {
            for (int i = 0; i < jsonNodeFeed["data"]["1"]["facebook"].Count && i < 10; i++)
            {
                lbRankDataFb[i] = i + 1;
                lbNameDataFb[i] = jsonNodeFeed["data"]["1"]["facebook"][i]["nickname"].Value;
                lbScoreDataFb[i] = int.Parse(jsonNodeFeed["data"]["1"]["facebook"][i]["score"].Value);
            }
            lBManager.MoveFbBtn(playerRank - 1, playerRank - 1,"fb",true);
        }
        else if (playerRank > 10)
        {
            // Outside the top ten the board shows the first five entries, then up to five entries
            // starting two places above the player. Example: rank 20 reads list indexes 17 to 21
            // (ranks 18 to 22) into rows 5 to 9, which puts the player in row 7, the row passed to
            // MoveFbBtn.
            for (int i = 0; i < 5; i++)
            {

                lbRankDataFb[i] = i + 1;
                lbNameDataFb[i] = jsonNodeFeed["data"]["1"]["facebook"][i]["nickname"].Value;
                lbScoreDataFb[i] = int.Parse(jsonNodeFeed["data"]["1"]["facebook"][i]["score"].Value);
            }
            int index = 5;
            for (int i = playerRank - 3; i < jsonNodeFeed["data"]["1"]["facebook"].Count && i < playerRank + 4; i++)
            {
                if (index < 10)
                {
                    lbRankDataFb[index] = i + 1;
                    lbNameDataFb[index] = jsonNodeFeed["data"]["1"]["facebook"][i]["nickname"].Value;
                    lbScoreDataFb[index] = int.Parse(jsonNodeFeed["data"]["1"]["facebook"][i]["score"].Value);
                    index++;
                }
                else
                {
                    break;
                }
            }
            lBManager.MoveFbBtn(7, playerRank, "fb", true);

        }
     


        Array.Sort(lbScoreDataFb);
        Array.Reverse(lbScoreDataFb);
        SendDataToLbManager("fb", lbRankDataFb,  lbNameDataFb,  lbScoreDataFb);
    }




    /// <summary>
    /// Builds ten rows for board idLb from data[idLb]. The top list holds the leading entries and
    /// the optional user list holds entries around the player. Ranks come from each entry's rank
    /// field, not from its position, and the result goes to SetGlobalLbTexts for "1" or
    /// SetWeeklyLbTexts for "2".
    /// </summary>
    public void EditLeaderBoard(string json, string idPlayer, string idLb)
    {
        // Fresh arrays on each call, so rows not written below stay 0 or null instead of showing
        // an earlier board.
        lbRankData = new int[10];
        lbNameData = new string[10];
        lbScoreData = new int[10];
        // Resets the empty-weekly state first, because an earlier call may have hidden the list.
        errorTxtWeeklyEmpty.gameObject.SetActive(false);
        weeklyScrollRect.SetActive(true);

        SimpleJSON.JSONNode jsonNodeFeed = SimpleJSON.JSON.Parse(json);


        if(idLb == "2")
        {
            // A weekly node with fewer than three children hides the loader, shows the localized
            // empty message in place of the list, reopens the weekly panel and menu, and returns
            // without sending any rows.
            if (jsonNodeFeed["data"][idLb].Count < 3)
            {
                LeaderBoardManager.loaderPanelInstance.SetActive(false);
                errorTxtWeeklyEmpty.gameObject.SetActive(true);
                errorTxtWeeklyEmpty.text = smartConfig.jsonR.ChooseText("Error_NoPlayerInWeekly");
                weeklyScrollRect.SetActive(false);
				GameLoader.guiController.weaklyPanel.SetActive(true);
				LeaderBoardManager.lbMenuInstance.SetActive(true);
                return;
            }
        }

        int playerRank = -1;
        bool isTop = true;
        // With no user key, the player's own entry, if any, has to be looked up in top.
        foreach (string key in jsonNodeFeed["data"][idLb].Keys)
        {
            if (key == "user")
            {
                isTop = false;
            }

                 
        }

        bool isEnoughPlayersInLb = true;
        if (isTop)
        {

            // For the weekly board, isEnoughPlayersInLb ends true only if the player appears in
            // top or top is empty: each non-matching entry sets it false, and a match breaks out
            // with it true. The global board leaves it true.
            for (int i = 0; i < jsonNodeFeed["data"][idLb]["top"].Count; i++)
            {
                if (idPlayer == jsonNodeFeed["data"][idLb]["top"][i]["user_id"].Value)
                {
                    playerRank = int.Parse(jsonNodeFeed["data"][idLb]["top"][i]["rank"].Value);
                    if (idLb == "2")
                    {
                        isEnoughPlayersInLb = true;
                        break;
                    }
                }else if (idLb =="2")
                {
                    isEnoughPlayersInLb = false;
                }
            }
        }
        else
        {
            // The last matching entry wins, and the rank stays -1 if the player is not listed.
            for (int i = 0; i < jsonNodeFeed["data"][idLb]["user"].Count; i++)
            {
                if (idPlayer == jsonNodeFeed["data"][idLb]["user"][i]["user_id"].Value)
                {
                    playerRank = int.Parse(jsonNodeFeed["data"][idLb]["user"][i]["rank"].Value);
                }
            }
        }

        // Top ten, or not found: every top entry is copied, so top must hold at most ten entries
        // to fit the arrays.
        if (playerRank <= 10)
        {
            for (int i = 0; i <  jsonNodeFeed["data"][idLb]["top"].Count; i++)
            {
                lbRankData[i] = int.Parse(jsonNodeFeed["data"][idLb]["top"][i]["rank"].Value);
                lbNameData[i] = jsonNodeFeed["data"][idLb]["top"][i]["nickname"].Value;
                lbScoreData[i] = int.Parse(jsonNodeFeed["data"][idLb]["top"][i]["score"].Value);
            }
            lBManager.MoveFbBtn(playerRank - 1, playerRank - 1, idLb, isEnoughPlayersInLb);
        }
        else if (playerRank >= 13)
        {
            // Rank 13 or lower: five top rows, then up to five user rows starting at row 5,
            // however far the player is from the top.
            for (int i = 0; i < 5; i++)
            {
                 lbRankData[i] = int.Parse(jsonNodeFeed["data"][idLb]["top"][i]["rank"].Value);
                 lbNameData[i] = jsonNodeFeed["data"][idLb]["top"][i]["nickname"].Value;
                 lbScoreData[i] = int.Parse(jsonNodeFeed["data"][idLb]["top"][i]["score"].Value);
            }
            for (int i = 5; i - 5 < jsonNodeFeed["data"][idLb]["user"].Count &&  i < 10; i++)
            {
                lbRankData[i] = int.Parse(jsonNodeFeed["data"][idLb]["user"][i - 5]["rank"].Value);
                lbNameData[i] = jsonNodeFeed["data"][idLb]["user"][i - 5]["nickname"].Value;
                lbScoreData[i] = int.Parse(jsonNodeFeed["data"][idLb]["user"][i - 5]["score"].Value);

            }

            lBManager.MoveFbBtn(7, playerRank - 1, idLb,isEnoughPlayersInLb);

        }
        else if (playerRank == 12)
        {
            // Rank 12: rows 0 to 4 come from top, row 5 from top[9] (the tenth entry), and rows 6
            // to 9 from up to four user entries.
            for (int i = 0; i < 5; i++)
            {
                lbRankData[i] = int.Parse(jsonNodeFeed["data"][idLb]["top"][i]["rank"].Value);
                lbNameData[i] = jsonNodeFeed["data"][idLb]["top"][i]["nickname"].Value;
                lbScoreData[i] = int.Parse(jsonNodeFeed["data"][idLb]["top"][i]["score"].Value);
            }
            lbRankData[5] = int.Parse(jsonNodeFeed["data"][idLb]["top"][9]["rank"].Value);
            lbNameData[5] = jsonNodeFeed["data"][idLb]["top"][9]["nickname"].Value;
            lbScoreData[5] = int.Parse(jsonNodeFeed["data"][idLb]["top"][9]["score"].Value);

            for (int i = 6; i - 6 < jsonNodeFeed["data"][idLb]["user"].Count && i < 10; i++)
            {
                lbRankData[i] = int.Parse(jsonNodeFeed["data"][idLb]["user"][i - 6]["rank"].Value);
                lbNameData[i] = jsonNodeFeed["data"][idLb]["user"][i - 6]["nickname"].Value;
                lbScoreData[i] = int.Parse(jsonNodeFeed["data"][idLb]["user"][i - 6]["score"].Value);

            }

            lBManager.MoveFbBtn(7, playerRank, idLb,isEnoughPlayersInLb);

        } else if (playerRank == 11)
        {
            // Rank 11: rows 0 to 4 come from top, rows 5 and 6 from top[8] and top[9] (i + 3 maps
            // 5 to 8 and 6 to 9), and rows 7 to 9 from up to three user entries.
            for (int i = 0; i < jsonNodeFeed["data"][idLb]["top"].Count && i < 5; i++)
            {
                lbRankData[i] = int.Parse(jsonNodeFeed["data"][idLb]["top"][i]["rank"].Value);
                lbNameData[i] = jsonNodeFeed["data"][idLb]["top"][i]["nickname"].Value;
                lbScoreData[i] = int.Parse(jsonNodeFeed["data"][idLb]["top"][i]["score"].Value);
            }

            for (int i = 5; i < jsonNodeFeed["data"][idLb]["top"].Count && i < 7; i++)
            {
                lbRankData[i] = int.Parse(jsonNodeFeed["data"][idLb]["top"][i + 3]["rank"].Value);
                lbNameData[i] = jsonNodeFeed["data"][idLb]["top"][i + 3]["nickname"].Value;
                lbScoreData[i] = int.Parse(jsonNodeFeed["data"][idLb]["top"][i + 3]["score"].Value);
            }

            for (int i = 7; i - 7 < jsonNodeFeed["data"][idLb]["user"].Count && i < 10; i++)
            {
                lbRankData[i] = int.Parse(jsonNodeFeed["data"][idLb]["user"][i - 7]["rank"].Value);
                lbNameData[i] = jsonNodeFeed["data"][idLb]["user"][i - 7]["nickname"].Value;
                lbScoreData[i] = int.Parse(jsonNodeFeed["data"][idLb]["user"][i - 7]["score"].Value);
            }

            lBManager.MoveFbBtn(7, playerRank, idLb, isEnoughPlayersInLb);


        }

        // A weekly board with only one or two top entries gets placeholder rows up to rank 3, with
        // fixed names and scores, overwriting whatever those rows held.
        if (idLb == "2")
        {
            if(jsonNodeFeed["data"]["2"]["top"].Count == 1)
            {
                lbRankData[1] = 2;
                lbNameData[1] = "Anonymous";
                lbScoreData[1] = 19;

                lbRankData[2] = 3;
                lbNameData[2] = "Anonymous";
                lbScoreData[2] = 12;
            }
            else if (jsonNodeFeed["data"]["2"]["top"].Count == 2)
            {
                lbRankData[2] = 3;
                lbNameData[2] = "Anonymous";
                lbScoreData[2] = 12;
            }
        }



           SendDataToLbManager(idLb, lbRankData, lbNameData, lbScoreData);
    }


    /// <summary>
    /// Routes rows by board id. For fb the arguments are ignored and SetFbLbTexts is called with
    /// none; any other id does nothing.
    /// </summary>
    public void SendDataToLbManager(string idLb, int[] rank, string[] name, int[] score)
    {
        if(idLb == "1")
            LeaderBoardManager.SetGlobalLbTexts(rank, name, score);
        else if (idLb == "2")
            LeaderBoardManager.SetWeeklyLbTexts(rank, name, score);
        else if (idLb == "fb")
            LeaderBoardManager.SetFbLbTexts();
    }

}
