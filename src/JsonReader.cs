/*
 * Loads a language file from Resources, parses it with SimpleJSON, and writes its strings into the
 * UI and into static fields of other classes. InitLangSystem picks the stored or system language
 * and calls JsonStart. JsonStart sets the file name, reads and parses the file, gathers Text
 * components from the canvases and replaces those whose GameObject name is a key. The static
 * instance set in Awake and the parsed json back the popup text helpers, so JsonStart must run
 * before they are called. It also saves and loads a configuration JSON in persistent storage.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using System.IO;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Text;

public class JsonReader : MonoBehaviour {

    /// <summary>
    /// Set in Awake; the static popup helpers read through it.
    /// </summary>
    public static JsonReader instance;

    public GameObject canvasCredits;
    public GameObject canvasFeedBack;
    public GameObject canvasHud;
    public GameObject canvasCalibration;
    public GameObject canvasTuto;
    public GameObject canvasEndScreen;
    public GameObject canvasMainMenu;
    public GameObject canvasPopup;
    public GameObject canvasLoadGame;

    public Text debugBlaaaaa;
    string debugS;

    public string path = "C:/Users/jdoe/Desktop/GameobjectNames";

    private string fileName = "English";
    private JSONNode json;
    private int x;

    public enum languages : int
    {
        French,
        English,
        Spanish,
        German,
        Italian,
		PortugueseBR
    }

    List<Text> AllTextsList = new List<Text>();


    void Awake()
    {
        instance = this;
    }
    public void InitLangSystem()
    {
        if (!PlayerPrefs.HasKey("Language"))
        {
            // On first run the system language name, such as French, is used and stored, so later
            // runs keep it until the pref changes.
            JsonStart(Application.systemLanguage.ToString());
            PlayerPrefs.SetString("Language", Application.systemLanguage.ToString());
        }
        else
        {
            JsonStart(PlayerPrefs.GetString("Language"));
        }
    }

    public void JsonStart(string lang)
    {

        ChooseLanguage(lang);
        string jsonString = ReadJson();
        json = SimpleJSON.JSON.Parse(jsonString);
        GetAllTexts();
        ChangeAllText();
        // The flag is highlighted with lang as passed, not with the name ChooseLanguage
        // substitutes for an empty string.
        if (!GameLoader.guiController.optionScreen.activeInHierarchy) GameLoader.guiController.HighLightFlag(lang);

        PWManager.MakeArrayDescription();
    }

    void BlankAllTexts()
    {
        foreach (Text t in AllTextsList)
        {
            if (!t.name.Contains("TxtNE")) t.text = " ";
        }
    }

    void GetAllTexts()
    {
        // Inactive objects are included, so texts on hidden screens are localised too.
        AllTextsList.AddRange(canvasCredits.GetComponentsInChildren<Text>(true));
        AllTextsList.AddRange(canvasFeedBack.GetComponentsInChildren<Text>(true));
        AllTextsList.AddRange(canvasHud.GetComponentsInChildren<Text>(true));
        AllTextsList.AddRange(canvasCalibration.GetComponentsInChildren<Text>(true));
        AllTextsList.AddRange(canvasTuto.GetComponentsInChildren<Text>(true));
        AllTextsList.AddRange(canvasEndScreen.GetComponentsInChildren<Text>(true));
        AllTextsList.AddRange(canvasMainMenu.GetComponentsInChildren<Text>(true));
        AllTextsList.AddRange(canvasPopup.GetComponentsInChildren<Text>(true));
    }

    public string ChooseText(string key)
    {
        // Looks up key in the current language's JSON; json is null until JsonStart has run.
        return json[key].Value;
    }

    void ChangeAllText()
    {

        // Only Texts whose GameObject name appears among the top-level keys are changed; the
        // others keep their text.
        string[] list = json.Keys.ToArray();

        foreach (Text t in AllTextsList)
        {
            if (list.Contains(t.name))
            {
                t.text = json[t.name].Value;
            }
        }

        //Pw Descriptions
        PWManager.shieldDescription_Lvl01 = json["shieldDescription_Lvl01"].Value;
        PWManager.shieldDescription_Lvl02 = json["shieldDescription_Lvl02"].Value;
        PWManager.shieldDescription_Lvl03 = json["shieldDescription_Lvl03"].Value;
        PWManager.shieldDescription_Lvl04 = json["shieldDescription_Lvl04"].Value;
        PWManager.shieldDescription_LvlMax = json["shieldDescription_LvlMax"].Value;

        PWManager.magnetDescription_Lvl01 = json["magnetDescription_Lvl01"].Value;
        PWManager.magnetDescription_Lvl02 = json["magnetDescription_Lvl02"].Value;
        PWManager.magnetDescription_Lvl03 = json["magnetDescription_Lvl03"].Value;
        PWManager.magnetDescription_Lvl04 = json["magnetDescription_Lvl04"].Value;
        PWManager.magnetDescription_LvlMax = json["magnetDescription_LvlMax"].Value;

        PWManager.scoreDescription_Lvl01 = json["scoreDescription_Lvl01"].Value;
        PWManager.scoreDescription_Lvl02 = json["scoreDescription_Lvl02"].Value;
        PWManager.scoreDescription_Lvl03 = json["scoreDescription_Lvl03"].Value;
        PWManager.scoreDescription_Lvl04 = json["scoreDescription_Lvl04"].Value;
        PWManager.scoreDescription_LvlMax = json["scoreDescription_LvlMax"].Value;
        PWManager.levelLabel = json["PwUp_Txt_Level"].Value;

        PWManager.RefreshScoreTexture();
        PWManager.RefreshMagnetTexture();
        PWManager.RefreshShieldTexture();

        //Tutorial
        for (int i = 0; i < TutorialTriggersScript.tutoTextDescription.Length; i++)
        {
            // Keys are the prefix plus the index, e.g. tutoTextDescription0, and the array length
            // sets how many are read.
            TutorialTriggersScript.tutoTextDescription[i] = json["tutoTextDescription" + i].Value;
        }

        for (int i = 0; i < TutorialTriggersScript.tutoAnimText.Length; i++)
        {
            TutorialTriggersScript.tutoAnimText[i] = json["tutoAnimText" + i].Value;
        }

        // The previous language's names are dropped first.
        ConsumableManager.instance.consoDistanceNames.Clear();
        for (int i = 0; i < ConsumableManager.instance.consoDistanceNbOfItems; i++)
        {
            // Inserting at i on the emptied list appends, so names land in index order.
            ConsumableManager.instance.consoDistanceNames.Insert(i, json["consoDistanceNames" + i].Value);
        }

        //EndScreen
        Scores.scoreWording = json["EndScoreWording"].Value;

        //Fb Messages
        for (int i = 0; i < 4; i++)
        {
            // Entries 0 to 3 are written in each array, so each array must hold at least four.
            FBManager.fbShareTitle[i] = json["fbShareTitle" + i].Value;
            FBManager.fbSharePost[i] = json["fbSharePost" + i].Value;
            FBManager.fbShareUserMessage[i] = json["fbShareUserMessage" + i].Value;
        }


        //InAppPU

        PWManager.boost_shield_name = json["ShieldUpgradeBtn_Txt_ShieldUpgradeBtnLabel"].Value;
        PWManager.boost_score_name = json["MultiUpgradeBtnUpgradeBtn_Txt_MultiUpgradeBtnLabel"].Value;
        PWManager.boost_magnet_name = json["MagnetUpgradeBtn_Txt_MagnetUpgradeBtnLabel"].Value;
    }

    /// <summary>
    /// Picks English, French or Spanish with equal chance, since the integer Random.Range excludes
    /// its upper bound 3.
    /// </summary>
    string RandomLangue()
    {
        string theFile;

        int rand = UnityEngine.Random.Range(0, 3);
        if (rand == 0)
        {
            theFile = "English";
        }
        else if (rand == 1)
        {
            theFile = "French";
        }
        else
        {
            theFile = "Spanish";
        }
        return theFile;
    }

    string ReadJson()
    {
        string file = fileName;

        // Any name containing Portuguese, such as a system language name, maps to the PortugueseBR
        // file.
        if (file.Contains("Portuguese"))
        {
            file = "PortugueseBR";
        }

        // For a missing asset, Resources.Load returns null and the as cast keeps it null. ToString
        // then throws, which sends control to the English fallback.
        TextAsset jsonTextr = Resources.Load("Plugins/StreamLanguage/Languages/" + file) as TextAsset;
        string src;
        try
        {
            src = jsonTextr.ToString();
        }
        catch (Exception e)
        {
            jsonTextr = Resources.Load("Plugins/StreamLanguage/Languages/English") as TextAsset;
            src = jsonTextr.ToString();
        }

        return src;
    }

    public static string ChooseGoodPopupTitle(bool success, bool reset = false)
    {
        string suffix;

        if (reset)
        {
            suffix = string.Empty;
        }
        else
        {
            suffix = success ? "Confirm" : "Failed";
        }

        // reset overrides success: reset gives the bare key, otherwise Confirm or Failed is
        // appended, so success false gives the key ending TitleRestoreFailed.
        return instance.ChooseText("PopupInAppRestoreReturnBG_Txt_LabelTitleRestore" + suffix);
    }

    public static string ChooseGoodPopupDesc(bool success, bool reset = false)
    {
        string suffix;

        if (reset)
        {
            suffix = string.Empty;
        }
        else
        {
            suffix = success ? "Confirm" : "Failed";
        }

        // Same suffix rule as the title, applied to the description key.
        return instance.ChooseText("PopupInAppRestoreReturnBG_Txt_LabelDescRestore" + suffix);
    }

    void ChooseLanguage(string lang)
    {
        // An empty name falls back to the system language, so ReadJson gets a name it can load.
        if (lang == string.Empty)
        {
            lang = Application.systemLanguage.ToString();
        }

        fileName = lang;
    }

    public static void SaveConf(string json)
    {
        string fich = Application.persistentDataPath + "/conf.json";

        // A StreamWriter opened on a path overwrites any existing conf.json.
        StreamWriter sw = new StreamWriter(fich);
        sw.Write(json);
        sw.Close();
    }

    public static string LoadConfBase()
    {
        // Reads the configuration bundled in Resources rather than the copy saved in persistent
        // storage.
        TextAsset jsonTextr = Resources.Load("Plugins/StreamLanguage/conf_base") as TextAsset;
        return jsonTextr.ToString();
    }
    public static string LoadConf()
    {
        string fich = Application.persistentDataPath + "/conf.json";

        // A missing conf.json makes the StreamReader constructor throw, so the file must be saved
        // first or the exception handled by the caller.
        StreamReader sr = new StreamReader(fich);
        string json = sr.ReadToEnd();
        sr.Close();

        return json;

    }

}
