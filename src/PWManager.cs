/*
 * Holds the shop state of three boosters (shield, magnet and score) and draws their upgrade
 * panels. Each booster's name, current level and level prices live in PlayerPrefs, and the static
 * properties read or write them on every access. Awake caches the static UI references by
 * hierarchy path. Each Refresh method then reads the saved level, tints that many level images,
 * and either shows the next price from GetPrice or, when GetPrice returns 0, switches the panel to
 * its max-level state. UpgradeBooster only checks whether one more level fits under maxBoostLvl
 * and changes nothing itself.
 */
using UnityEngine;
using UnityEngine.UI;
using ProgressBar;
using System.Collections.Generic;
using DRASAREX;

public class PWManager : MonoBehaviour
{
	/// <summary>
	/// This class never assigns it; while it is null, the level text is just a space followed by
	/// the number.
	/// </summary>
	public static string levelLabel;
	
	/// <summary>
	/// Found once in Awake; each Refresh method reads the Image and Text children of its panel.
	/// </summary>
	public static GameObject boost_shield_lvlPanel;
	public static GameObject boost_magnet_lvlPanel;
	public static GameObject boost_score_lvlPanel;
	
	public Text test;
    #region const price for boster

    //const for Lvl Max of boosters 
    public static int maxBoostLvl = 4;

	#endregion
	
	#region description for boosters
	public static string shieldDescription_Lvl01 = "Shield";
	public static string shieldDescription_Lvl02 = "Shield";
	public static string shieldDescription_Lvl03 = "Shield";
	public static string shieldDescription_Lvl04 = "Shield";
	public static string shieldDescription_LvlMax = "Shield";			
	/// <summary>
	/// Indexed by the saved level, 0 to 4, so slot 4 holds the max-level text. The slots stay null
	/// until MakeArrayDescription copies the strings above into them.
	/// </summary>
	public static string[] shieldDesc = new string[5];

	public static string magnetDescription_Lvl01 = "Magnet";
	public static string magnetDescription_Lvl02 = "Magnet";
	public static string magnetDescription_Lvl03 = "Magnet";
	public static string magnetDescription_Lvl04 = "Magnet";
	public static string magnetDescription_LvlMax = "Magnet";	
	public static string[] magnetDesc = new string[5];

	public static string scoreDescription_Lvl01 = "Score";
	public static string scoreDescription_Lvl02 = "Score";
	public static string scoreDescription_Lvl03 = "Score";
	public static string scoreDescription_Lvl04 = "Score";
	public static string scoreDescription_LvlMax = "Score";	
	public static string[] scoreDesc = new string[5];
	#endregion
	
	#region color for booster lvl
	/// <summary>
	/// Tint given to the level images from the first one up to the current level.
	/// </summary>
	public static Color activeLevelColor = new Color(0.82f, 0.72f, 0.35f, 1f);
	public static Color desableLevelColor = new Color(1f, 1f, 1f, 0.09f);
	#endregion
	
    #region name and price booster list

    private List<int> pricesScore;

    /// <summary>
    /// shield list of price and current lvl
    /// </summary>
    /// 
    public static string boost_shield_name
    {
        get { return PlayerPrefs.GetString("ShieldName", "Shield"); }
        set { PlayerPrefs.SetString("ShieldName", value); }
    }
    public static int boost_shield_current_lvl
    {
        // The saved level starts at 0. It is the index into shieldDesc and the number of level
        // images lit in RefreshShieldTexture.
        get { return PlayerPrefs.GetInt("ShieldLvl", 0); }
        set { PlayerPrefs.SetInt("ShieldLvl", value); }
    }
    public static int boost_shield_price_1
    {
        // Cost of the upgrade from level 0. GetPrice maps levels 0 to 3 onto price_1 to price_4,
        // and a value stored through a setter replaces the default.
        get { return PlayerPrefs.GetInt("boost_shield_price_1",100); }
        set { PlayerPrefs.SetInt("boost_shield_price_1",value); }
    }

    public static int boost_shield_price_2
    {
        get { return PlayerPrefs.GetInt("boost_shield_price_2", 100); }
        set { PlayerPrefs.SetInt("boost_shield_price_2", value); }
    }

    public static int boost_shield_price_3
    {
        get { return PlayerPrefs.GetInt("boost_shield_price_3", 100); }
        set { PlayerPrefs.SetInt("boost_shield_price_3", value); }
    }

    public static int boost_shield_price_4
    {
        get { return PlayerPrefs.GetInt("boost_shield_price_4", 100); }
        set { PlayerPrefs.SetInt("boost_shield_price_4", value); }       
    }

    public static int boost_shield_price_5
    {
        get { return PlayerPrefs.GetInt("boost_shield_price_5", 100); }
        set { PlayerPrefs.SetInt("boost_shield_price_5", value); }
    }

    /// <summary>
    /// magnet list of price and current lvl
    /// </summary>
    /// 
    public static string boost_magnet_name
    {
        get { return PlayerPrefs.GetString("MagnetName", "Magnet"); }
        set { PlayerPrefs.SetString("MagnetName", value); }
    }
    public static int boost_magnet_current_lvl
    {
        get { return PlayerPrefs.GetInt("MagnetLvl", 0); }
        set { PlayerPrefs.SetInt("MagnetLvl", value); }
    }
    public static int boost_magnet_price_1
    {
        // The magnet defaults fall from 300 at level 0 to 200 at level 1, then 100 from level 2
        // on.
        get { return PlayerPrefs.GetInt("boost_magnet_price_1", 300); }
        set { PlayerPrefs.SetInt("boost_magnet_price_1", value); }
    }

    public static int boost_magnet_price_2
    {
        get { return PlayerPrefs.GetInt("boost_magnet_price_2", 200); }
        set { PlayerPrefs.SetInt("boost_magnet_price_2", value); }
    }

    public static int boost_magnet_price_3
    {
        get { return PlayerPrefs.GetInt("boost_magnet_price_3", 100); }
        set { PlayerPrefs.SetInt("boost_magnet_price_3", value); }
    }

    public static int boost_magnet_price_4
    {
        get { return PlayerPrefs.GetInt("boost_magnet_price_4", 100); }
        set { PlayerPrefs.SetInt("boost_magnet_price_4", value); }
    }

    public static int boost_magnet_price_5
    {
        get { return PlayerPrefs.GetInt("boost_magnet_price_5", 100); }
        set { PlayerPrefs.SetInt("boost_magnet_price_5", value); }
    }

    /// <summary>
    /// score list of price and current lvl.
    /// </summary>
    /// 
    public static string boost_score_name
    {
        get { return PlayerPrefs.GetString("ScoreName", "Score"); }
        set { PlayerPrefs.SetString("ScoreName", value); }
    }
    public static int boost_score_current_lvl
    {
        get { return PlayerPrefs.GetInt("ScoreLvl", 0); }
        set { PlayerPrefs.SetInt("ScoreLvl", value); }
    }
    public static int boost_score_price_1
    {
        get { return PlayerPrefs.GetInt("boost_score_price_1", 100); }
        set { PlayerPrefs.SetInt("boost_score_price_1", value); }
    }

    public static int boost_score_price_2
    {
        get { return PlayerPrefs.GetInt("boost_score_price_2", 100); }
        set { PlayerPrefs.SetInt("boost_score_price_2", value); }
    }

    public static int boost_score_price_3
    {
        get { return PlayerPrefs.GetInt("boost_score_price_3", 100); }
        set { PlayerPrefs.SetInt("boost_score_price_3", value); }
    }

    public static int boost_score_price_4
    {
        get { return PlayerPrefs.GetInt("boost_score_price_4", 100); }
        set { PlayerPrefs.SetInt("boost_score_price_4", value); }
    }

    public static int boost_score_price_5
    {
        get { return PlayerPrefs.GetInt("boost_score_price_5", 100); }
        set { PlayerPrefs.SetInt("boost_score_price_5", value); }
    }
 
    #endregion

    #region Shop GUI
	
        //gameobject panel Level text and color img;
	public static Text shieldPrice;
	/// <summary>
	/// Hidden together with the matching coin icon once that booster reaches its max level.
	/// </summary>
	public static Text magnetPrice;
    public static Text scorePrice;

    public static Image kreditIconShield;
    public static Image kreditIconMagnet;
    public static Image kreditIconScore;

    #endregion

    void Awake()
    {
        // GameObject.Find with a full path matches only active objects at exactly that place in
        // the hierarchy, so the shop panels must be active when this runs. A renamed object makes
        // Find return null, and the GetComponent calls then fail. Because these fields are static,
        // the Refresh methods depend on an instance having run Awake first.
        boost_shield_lvlPanel = GameObject.Find("Canvas_MainMenu_/MainMenu_Panel_Shop_/Shop_Panel_ShopBooster_/ShopBooster_Panel_ScrollRect_/ScrollRect_Panel_BoosterList_/BoosterList_Panel_Shield_/Shield_Btn_ShieldUpgradeBtn_/ShieldUpgradeBtn_Panel_ShieldLvl_");
		boost_magnet_lvlPanel = GameObject.Find("Canvas_MainMenu_/MainMenu_Panel_Shop_/Shop_Panel_ShopBooster_/ShopBooster_Panel_ScrollRect_/ScrollRect_Panel_BoosterList_/BoosterList_Panel_Magnet_/Magnet_Btn_MagnetUpgradeBtn_/MagnetUpgradeBtn_Panel_MagnetLvl_");
		boost_score_lvlPanel = GameObject.Find("Canvas_MainMenu_/MainMenu_Panel_Shop_/Shop_Panel_ShopBooster_/ShopBooster_Panel_ScrollRect_/ScrollRect_Panel_BoosterList_/BoosterList_Panel_Multi_/Multi_Btn_MultiUpgradeBtn_/MultiUpgradeBtnUpgradeBtn_Panel_MultiLvl_");

        shieldPrice = GameObject.Find("Canvas_MainMenu_/MainMenu_Panel_Shop_/Shop_Panel_ShopBooster_/ShopBooster_Panel_ScrollRect_/ScrollRect_Panel_BoosterList_/BoosterList_Panel_Shield_/Shield_Btn_ShieldUpgradeBtn_/ShieldUpgradeBtn_Panel_ShieldPrice_/ShieldPrice_Txt_PriceShieldAmount").GetComponent<Text>();
		magnetPrice = GameObject.Find("Canvas_MainMenu_/MainMenu_Panel_Shop_/Shop_Panel_ShopBooster_/ShopBooster_Panel_ScrollRect_/ScrollRect_Panel_BoosterList_/BoosterList_Panel_Magnet_/Magnet_Btn_MagnetUpgradeBtn_/MagnetUpgradeBtn_Panel_MagnetPrice_/MagnetPrice_Txt_PriceMagnetAmount").GetComponent<Text>();
		scorePrice = GameObject.Find("Canvas_MainMenu_/MainMenu_Panel_Shop_/Shop_Panel_ShopBooster_/ShopBooster_Panel_ScrollRect_/ScrollRect_Panel_BoosterList_/BoosterList_Panel_Multi_/Multi_Btn_MultiUpgradeBtn_/MultiUpgradeBtnUpgradeBtn_Panel_MultiPrice_/MultiPrice_Txt_PriceMultiAmount").GetComponent<Text>();

        kreditIconShield = GameObject.Find("Canvas_MainMenu_/MainMenu_Panel_Shop_/Shop_Panel_ShopBooster_/ShopBooster_Panel_ScrollRect_/ScrollRect_Panel_BoosterList_/BoosterList_Panel_Shield_/Shield_Btn_ShieldUpgradeBtn_/ShieldUpgradeBtn_Panel_ShieldPrice_/ShieldPrice_Img_CoinsLogo").GetComponent<Image>();
		kreditIconMagnet = GameObject.Find("Canvas_MainMenu_/MainMenu_Panel_Shop_/Shop_Panel_ShopBooster_/ShopBooster_Panel_ScrollRect_/ScrollRect_Panel_BoosterList_/BoosterList_Panel_Magnet_/Magnet_Btn_MagnetUpgradeBtn_/MagnetUpgradeBtn_Panel_MagnetPrice_/MagnetPrice_Img_CoinsLogo").GetComponent<Image>();
		kreditIconScore = GameObject.Find("Canvas_MainMenu_/MainMenu_Panel_Shop_/Shop_Panel_ShopBooster_/ShopBooster_Panel_ScrollRect_/ScrollRect_Panel_BoosterList_/BoosterList_Panel_Multi_/Multi_Btn_MultiUpgradeBtn_/MultiUpgradeBtnUpgradeBtn_Panel_MultiPrice_/MultiPrice_Img_CoinsLogo").GetComponent<Image>();
    }

    #region Static Method
	//Set Description of rtheboosters
	public static void MakeArrayDescription()
	{
		// Call this before GetPwUpDesc. It copies the strings' current values, so any later change
		// to them needs another call.
		shieldDesc[0] = shieldDescription_Lvl01;
		shieldDesc[1] = shieldDescription_Lvl02;
		shieldDesc[2] = shieldDescription_Lvl03;
		shieldDesc[3] = shieldDescription_Lvl04;
		shieldDesc[4] = shieldDescription_LvlMax;

		magnetDesc[0] = magnetDescription_Lvl01;
		magnetDesc[1] = magnetDescription_Lvl02;
		magnetDesc[2] = magnetDescription_Lvl03;
		magnetDesc[3] = magnetDescription_Lvl04;
		magnetDesc[4] = magnetDescription_LvlMax;

		scoreDesc[0] = scoreDescription_Lvl01;
		scoreDesc[1] = scoreDescription_Lvl02;
		scoreDesc[2] = scoreDescription_Lvl03;
		scoreDesc[3] = scoreDescription_Lvl04;
		scoreDesc[4] = scoreDescription_LvlMax;
	}
	
	//Refresh the description of boosters in tooltip
	public static string GetPwUpDesc(string pwUpName)
	{
		// Names are matched exactly and in lower case, so "Shield" falls through to the message at
		// the end.
		if(pwUpName == "shield")
		{
			// The value describes the next level: base duration plus per-level duration times
			// (level + 1). At saved level 2 it is base plus three times the per-level amount.
			return shieldDesc[boost_shield_current_lvl].ReplaceKeyInString("{value}", (Item.baseShieldDuration + (Item.shieldDurationPerLevel * (boost_shield_current_lvl+1))).ToString());
		}
		else if(pwUpName == "magnet")
		{
			return magnetDesc[boost_magnet_current_lvl].ReplaceKeyInString("{value}", (Item.baseMagnetDuration + (Item.magnetDurationPerLevel * (boost_magnet_current_lvl+1))).ToString());
		}
		else if (pwUpName == "score")
		{
			return scoreDesc[boost_score_current_lvl].ReplaceKeyInString("{value}", (Item.baseScoreDuration + (Item.scoreDurationPerLevel * (boost_score_current_lvl+1))).ToString());
		}
		// An unknown name returns this message, not null.
		return "no booster have this name, try Shield, Magnet, Score";	
	}

	public static void ChangeTextColorToAlphaZero(Text txtToChange, Color baseColor)
	{
		// Keeps the RGB of baseColor and sets alpha to 0, so the text disappears but its object
		// stays active.
		txtToChange.color = new Color (baseColor.r, baseColor.g, baseColor.b, 0f);
	}

	public static void RefreshScoreTexture()
    {
        // Passing true includes inactive children. The array follows hierarchy order and begins
        // with the panel's own Image if it has one, so the level images must sit in order from
        // first to last.
        Image[] levelImages = boost_score_lvlPanel.GetComponentsInChildren<Image>(true);
		
        //set image to active color (like bracelet or ring)
		for (int i = 0; i < boost_score_current_lvl; i++)
        {
			// Lights images 0 to level − 1, so level 3 tints the first three; no image is set back
			// to another colour here.
			levelImages [i].color = activeLevelColor;
        }
		
		Text[] levelTexts = boost_score_lvlPanel.GetComponentsInChildren<Text>(true);
		
		// This is the first Text under the panel, and the max-level branch below overwrites the
		// same Text.
		levelTexts[0].text = levelLabel + " " + boost_score_current_lvl.ToString();

        // GetPrice returns 0 for level 4 and above, which is how the maximum is detected. A saved
        // price of 0 at a lower level also takes this branch.
        if (GetPrice("score", boost_score_current_lvl) != 0)
        {
			scorePrice.text = GetPrice("score", boost_score_current_lvl).ToString();
        }
        else
        {
            // Puts in the text GameLoader.jr.ChooseText returns for "maxLevelBooster", then hides
            // the price and coin icon and disables the button so no further purchase can start.
            boost_score_lvlPanel.GetComponentsInChildren<Text>(true)[0].text = GameLoader.jr.ChooseText("maxLevelBooster");
            scorePrice.gameObject.SetActive(false);
			kreditIconScore.gameObject.SetActive(false);
            GameLoader.guiController.pwupScore.GetComponent<Button>().enabled = false;
            // Child 2 of the button is the text that gets faded out, so the button's children must
            // keep that order.
            Text txtToChange = GameLoader.guiController.pwupScore.transform.GetChild(2).GetComponent<Text>();
            ChangeTextColorToAlphaZero(txtToChange, txtToChange.color); 
        }
    }
	
    public static void RefreshShieldTexture()
    {
        // Same steps as RefreshScoreTexture, using the shield level, panel, price text, icon and
        // button.
        Image[] levelImages = boost_shield_lvlPanel.GetComponentsInChildren<Image>(true);

        //set image to active color (like bracelet or ring)
        for (int i = 0; i < boost_shield_current_lvl; i++)
        {
            levelImages[i].color = activeLevelColor;
        }

        Text[] levelTexts = boost_shield_lvlPanel.GetComponentsInChildren<Text>(true);

        levelTexts[0].text = levelLabel + " " + boost_shield_current_lvl.ToString();

        if (GetPrice("shield",boost_shield_current_lvl) != 0)
        {
            shieldPrice.text = GetPrice("shield",boost_shield_current_lvl).ToString();
        }
        else
        {
            boost_shield_lvlPanel.GetComponentsInChildren<Text>(true)[0].text = GameLoader.jr.ChooseText("maxLevelBooster");
            shieldPrice.gameObject.SetActive(false);
            kreditIconShield.gameObject.SetActive(false);
            GameLoader.guiController.pwupShield.GetComponent<Button>().enabled = false;
            Text txtToChange = GameLoader.guiController.pwupShield.transform.GetChild(2).GetComponent<Text>();
            ChangeTextColorToAlphaZero(txtToChange, txtToChange.color);
        }
    }

	public static void RefreshMagnetTexture()
    {
        // Same steps as RefreshScoreTexture, using the magnet counterparts.
        Image[] levelImages = boost_magnet_lvlPanel.GetComponentsInChildren<Image>(true);

        //set image to active color (like bracelet or ring)
        for (int i = 0; i < boost_magnet_current_lvl; i++)
        {
            levelImages[i].color = activeLevelColor;
        }

        Text[] levelTexts = boost_magnet_lvlPanel.GetComponentsInChildren<Text>(true);

        levelTexts[0].text = levelLabel + " " + boost_magnet_current_lvl.ToString();

        if (GetPrice("magnet", boost_magnet_current_lvl) != 0)
        {
            magnetPrice.text = GetPrice("magnet", boost_magnet_current_lvl).ToString();
        }
        else
        {
            boost_magnet_lvlPanel.GetComponentsInChildren<Text>(true)[0].text = GameLoader.jr.ChooseText("maxLevelBooster");
            magnetPrice.gameObject.SetActive(false);
            kreditIconMagnet.gameObject.SetActive(false);
            GameLoader.guiController.pwupMagnet.GetComponent<Button>().enabled = false;
            Text txtToChange = GameLoader.guiController.pwupMagnet.transform.GetChild(2).GetComponent<Text>();
            ChangeTextColorToAlphaZero(txtToChange, txtToChange.color);
        }
    }

    public static bool UpgradeBooster(string buyType)
    {
        switch (buyType)
        {
            case "shield":
                // True when one more level fits. At level 3, 3 + 1 ≤ 4 allows it; at level 4, 5 >
                // 4 returns false.
                if (boost_shield_current_lvl + 1 <= maxBoostLvl)
                {
					return true;
                }
                else
                {
					return false;
                }
           
            case "magnet":
                if (boost_magnet_current_lvl + 1 <= maxBoostLvl)
                {
					return true;
                }
                else
                {
					return false;
                }

            case "score":
                if (boost_score_current_lvl + 1 <= maxBoostLvl)
                {
					return true;
                }
                else
                {
					return false;
                }

			// Any other type string is never upgradable.
			default:
				return false;
        }
    }

    public static int GetPrice(string boostType,int boostLvl)
    {
        // Returns the saved cost of going from boostLvl to the next level; for example, ("magnet",
        // 1) returns boost_magnet_price_2, which is 200 unless something has overwritten it.
        switch (boostType)
        {
            case "shield":
                switch (boostLvl)
                {
                    case 0:
                        return boost_shield_price_1;
                    case 1:
                        return boost_shield_price_2;
                    case 2:
                        return boost_shield_price_3;
                    case 3:
                        return boost_shield_price_4;
                }
                // Levels outside 0 to 3 leave the inner switch and reach the final return.
                break;
            case "magnet":
                switch (boostLvl)
                {
                    case 0:
                        return boost_magnet_price_1;
                    case 1:
                        return boost_magnet_price_2;
                    case 2:
                        return boost_magnet_price_3;
                    case 3:
                        return boost_magnet_price_4;
                }
                break;
            case "score":
                switch (boostLvl)
                {
                    case 0:
                        return boost_score_price_1;
                    case 1:
                        return boost_score_price_2;
                    case 2:
                        return boost_score_price_3;
                    case 3:
                        return boost_score_price_4;
                }
                break;
        }
        // 0 means no price for this type and level, and the Refresh methods read it as the max
        // level being reached.
        return 0;
    }
    #endregion
}
