/*
 * Fills and lays out three ten-row leaderboards (general, weekly and friends) built from slot
 * GameObjects with Text children. Start caches each slot's Text components into static lists and
 * copies the panel objects into static fields, so the static setters must not be called before
 * Start has run. The setters write rank, name and score into Texts chosen by their child object
 * names, then show the board. MoveFbBtn marks the player's row and, for ranks past ten, moves
 * lower rows up beneath a separator; ResetLbPosition and ResetColorPlayers undo those moves and
 * colours.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LeaderBoardManager : MonoBehaviour
{
    public GameObject loaderPanel;
    public GameObject lbMenu;

    /// <summary>
    /// Static copy of lbMenu so that the static setters can show the menu; it is assigned in Start.
    /// </summary>
    public static GameObject lbMenuInstance;

    public GameObject fbShareGeneral;
    public GameObject highLightGeneral;
    public GameObject separatorGeneral;
    /// <summary>
    /// Row slots of the general board, top to bottom; MoveFbBtn and ResetLbPosition index into it
    /// and expect at least six entries when a rank past ten is shown.
    /// </summary>
    public List<GameObject> slotListGeneral;
    /// <summary>
    /// One Text array per general row, filled by GetLbTexts; every static setter reads rows 0 to 9,
    /// so it must hold ten entries.
    /// </summary>
    public static List<Text[]> textsGeneral;

    public GameObject fbShareWeakly;
    public GameObject highLightWeakly;
    public GameObject separatorWeakly;
    public List<GameObject> slotListWeekly;
    public static List<Text[]> textsWeekly;
    public static int rewardGold;
    public static int rewardSilver;
    public static int rewardBronze;

    public GameObject fbShareFacebook;
    public GameObject highLightFacebook;
    public GameObject separatorFacebook;
    public List<GameObject> slotListFb;

    public static List<Text[]> textsFb;

    /// <summary>
    /// Original positions of the general slots, captured in Start; it must be sized in the
    /// inspector to at least slotListGeneral.Count, because Start assigns by index rather than
    /// adding.
    /// </summary>
    public List<Vector2> tempSlotListGeneral;

    public GameObject globalRect;
    public GameObject weeklyRect;
    public GameObject fbRect;

    /// <summary>
    /// Saved start position of globalRect, which ResetLbPosition gives back to all three board
    /// rects.
    /// </summary>
    public Vector2 globalRectSavePos;

    /// <summary>
    /// Counts calls to SetGlobalLbTexts; it is never reset in this class.
    /// </summary>
    public static int globalBoardFillCount;

    private Color black = Color.black;
    private Color white = Color.white;
    /// <summary>
    /// Gold tint that ResetColorPlayers gives to score and reward texts and to slot images.
    /// </summary>
    private Color gold = new Color(0.95f, 0.80f, 0.14f, 1.0f);

    public static GameObject loaderPanelInstance = null;

    private static Dictionary<string, int> fm;

    /// <summary>
    /// Creates ten placeholder rows per board so that GetLbTexts can assign by index. All rows
    /// start out sharing one empty three-element array until GetLbTexts replaces them.
    /// </summary>
    void InitListLB()
    {
        textsGeneral = new List<Text[]>();
        textsWeekly = new List<Text[]>();
        textsFb = new List<Text[]>();
        var tempTextList = new Text[3];
        for (int i = 0; i < 10; i++)
        {
            textsGeneral.Add(tempTextList);
            textsWeekly.Add(tempTextList);
            textsFb.Add(tempTextList);
        }
        GetLbTexts();
    }

    /// <summary>
    /// InitListLB runs first so the static text lists exist before the instances are published for
    /// the static setters.
    /// </summary>
    void Start()
    {
        InitListLB();
        loaderPanelInstance = loaderPanel;
        lbMenuInstance = lbMenu;
        globalRectSavePos = globalRect.transform.position;
        for (int i = 0; i < slotListGeneral.Count; i++)
        {
            // Position snapshots taken here are what ResetLbPosition restores after MoveFbBtn has
            // moved rows.
            tempSlotListGeneral[i] = slotListGeneral[i].transform.position;
        }
    }

    /// <summary>
    /// Returns current's position with only y taken from target, so an object lines up with a row
    /// without moving sideways. For example, current at (100, 50, 0) and a target at y 300 gives
    /// (100, 300, 0).
    /// </summary>
    public Vector3 ChangeTrans(GameObject current, GameObject target)
    {
        var rt = target.GetComponent<RectTransform>();
        var returnValue = current.transform.position;
        returnValue.y = rt.position.y;
        return returnValue;
    }

    /// <summary>
    /// Collects each slot's Text children, inactive ones included, into the matching static list at
    /// the same row index. The loops stop at Count - 1, so the final slot of each list is not read.
    /// </summary>
    public void GetLbTexts()
    {
        for (int i = 0; i < slotListGeneral.Count - 1; i++)
        {
            textsGeneral[i] = slotListGeneral[i].GetComponentsInChildren<Text>(true);
        }

        for (int i = 0; i < slotListWeekly.Count - 1; i++)
        {
            textsWeekly[i] = slotListWeekly[i].GetComponentsInChildren<Text>(true);
        }

        for (int i = 0; i < slotListFb.Count - 1; i++)
        {
            textsFb[i] = slotListFb[i].GetComponentsInChildren<Text>(true);
        }
    }

    /// <summary>
    /// Writes the three reward values into element 1 of the first three weekly rows; which Text
    /// that is depends on the child order GetComponentsInChildren returns.
    /// </summary>
    public static void EditReward()
    {
        textsWeekly[0][1].text = EditableValues.lbRewardDataGold.ToString();
        textsWeekly[1][1].text = EditableValues.lbRewardDataSilver.ToString();
        textsWeekly[2][1].text = EditableValues.lbRewardDataBronze.ToString();
    }

    /// <summary>
    /// The rank, name and score arrays need at least ten entries, one per row. Each Text is matched
    /// by whether its object name contains "Rank", "Player" or "Score". A zero rank or score leaves
    /// the old text in place, while the name is always overwritten. A score of 1500 shows as "1500"
    /// followed by a space and Scores.scoreWording.
    /// </summary>
    public static void SetGlobalLbTexts(int[] rank, string[] name, int[] score)
    {
        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < textsGeneral[i].Length; j++)
            {
                if (textsGeneral[i][j].gameObject.name.Contains("Rank") && rank[i] != 0)
                {
                    textsGeneral[i][j].text = rank[i].ToString();
                }
                if (textsGeneral[i][j].gameObject.name.Contains("Player"))
                {
                    textsGeneral[i][j].text = name[i];
                }
                if (textsGeneral[i][j].gameObject.name.Contains("Score") && score[i] != 0)
                {
                    textsGeneral[i][j].text = score[i].ToString() + " " + Scores.scoreWording;
                }
            }
        }
        globalBoardFillCount++;
    }

    /// <summary>
    /// Undoes the row shifting done by MoveFbBtn. All three rects go back to globalRect's saved
    /// spot, and the weekly and friends slots also take the general slot positions.
    /// tempSlotListGeneral therefore needs at least as many entries as the longest slot list.
    /// </summary>
    public void ResetLbPosition()
    {
        globalRect.transform.position = globalRectSavePos;
        weeklyRect.transform.position = globalRectSavePos;
        fbRect.transform.position = globalRectSavePos;

        for (int i = 0; i < slotListGeneral.Count; i++)
        {
            slotListGeneral[i].transform.position = tempSlotListGeneral[i];
        }
        for (int i = 0; i < slotListWeekly.Count; i++)
        {
            slotListWeekly[i].transform.position = tempSlotListGeneral[i];
        }
        for (int i = 0; i < slotListFb.Count; i++)
        {
            slotListFb[i].transform.position = tempSlotListGeneral[i];
        }
    }

    public static void SetWeeklyLbTexts(int[] rank, string[] name, int[] score)
    {
        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < textsWeekly[i].Length; j++)
            {
                if (textsWeekly[i][j].gameObject.name.Contains("Rank") && rank[i] != 0)
                {
                    textsWeekly[i][j].text = rank[i].ToString();
                }
                if (textsWeekly[i][j].gameObject.name.Contains("Player"))
                {
                    textsWeekly[i][j].text = name[i];
                }
                if (textsWeekly[i][j].gameObject.name.Contains("Score") && score[i] != 0)
                {
                    textsWeekly[i][j].text = score[i].ToString() + " " + Scores.scoreWording;
                }
            }
        }
        // The loader is closed and the weekly panel opened here only when there has been no
        // connection to the friends service this session; otherwise the weekly data fills the
        // texts without changing which panels are shown.
        if (!FBManager.connectedToFbThisSession)
        {
            loaderPanelInstance.SetActive(false);
            GameLoader.guiController.weaklyPanel.SetActive(true);
            lbMenuInstance.SetActive(true);
        }
    }

    /// <summary>
    /// Reads its data from the EditableValues arrays instead of parameters, and finds name fields
    /// by "Name" rather than "Player". It always closes the loader and opens the friend rank panel
    /// afterwards.
    /// </summary>
    public static void SetFbLbTexts()
    {
        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < textsFb[i].Length; j++)
            {
                if (textsFb[i][j].gameObject.name.Contains("Rank") && EditableValues.lbRankDataFb[i] != 0)
                {
                    textsFb[i][j].text = EditableValues.lbRankDataFb[i].ToString();
                }
                if (textsFb[i][j].gameObject.name.Contains("Name"))
                {
                    textsFb[i][j].text = EditableValues.lbNameDataFb[i];
                }
                if (textsFb[i][j].gameObject.name.Contains("Score") && EditableValues.lbScoreDataFb[i] != 0)
                {
                    textsFb[i][j].text = EditableValues.lbScoreDataFb[i].ToString() + " " + Scores.scoreWording;
                }
            }
        }
        loaderPanelInstance.SetActive(false);
        GameLoader.guiController.friendRankPanel.SetActive(true);
        lbMenuInstance.SetActive(true);
    }

    /// <summary>
    /// Without the true argument, inactive Text children are not returned, unlike the lookups
    /// elsewhere in this class.
    /// </summary>
    private Text[] GetTextsFromPlayerSlot(GameObject slot)
    {
        return slot.GetComponentsInChildren<Text>();
    }

    /// <summary>
    /// pos is the player's slot index and lbId picks the board: "1" for general, "2" for weekly,
    /// "fb" for friends; any other value does nothing. The highlight and share button appear only
    /// when idPlayer is not "-1". When rank is above ten they line up with slot pos + 1. For
    /// example, pos 9 with rank 42 places them at slot 10's height, measured before the shift
    /// below.
    /// </summary>
    public void MoveFbBtn(int pos, int rank, string lbId, bool isInWeekly = true)
    {
        switch (lbId)
        {
            case "1":
                if (EditableValues.smartConfig.idPlayer != "-1")
                {
                    if (rank > 10)
                    {
                        highLightGeneral.transform.position = ChangeTrans(highLightGeneral, slotListGeneral[pos + 1]);
                        fbShareGeneral.transform.position = ChangeTrans(fbShareGeneral, slotListGeneral[pos + 1]);
                    }
                    else
                    {
                        highLightGeneral.transform.position = ChangeTrans(highLightGeneral, slotListGeneral[pos]);
                        fbShareGeneral.transform.position = ChangeTrans(fbShareGeneral, slotListGeneral[pos]);
                    }
                    fbShareGeneral.SetActive(true);
                    highLightGeneral.SetActive(true);
                }
                else
                {
                    fbShareGeneral.SetActive(false);
                    highLightGeneral.SetActive(false);
                }

                // For ranks past ten, the separator is placed at row 5's height, then each slot
                // from 5 up to the second-to-last takes the position of the next one. This pulls
                // those rows up one step, and the last slot keeps its own position.
                // ResetLbPosition is needed to undo it.
                if (rank > 10)
                {
                    separatorGeneral.transform.position = ChangeTrans(separatorGeneral, slotListGeneral[5]);
                    for (int i = 5; i < slotListGeneral.Count - 1; i++)
                    {
                        slotListGeneral[i].transform.position = slotListGeneral[i + 1].transform.position;
                    }
                    separatorGeneral.SetActive(true);
                }
                else
                {
                    separatorGeneral.SetActive(false);
                }
                // The player's own row is turned black and all of its images are hidden;
                // ResetColorPlayers restores them.
                if (EditableValues.smartConfig.idPlayer != "-1")
                {
                    var textsGlobal = slotListGeneral[pos].GetComponentsInChildren<Text>(true);
                    foreach (var item in textsGlobal)
                    {
                        item.color = black;
                    }
                    var imagesGlobal = slotListGeneral[pos].GetComponentsInChildren<Image>(true);
                    for (int i = 0; i < imagesGlobal.Length; i++)
                    {
                        imagesGlobal[i].color = black;
                        imagesGlobal[i].gameObject.SetActive(false);
                    }
                }
                break;
            case "2":
                // The weekly board also needs a rank of zero or more before the highlight and
                // share button are shown.
                if (EditableValues.smartConfig.idPlayer != "-1" && rank >= 0)
                {
                    if (rank > 10)
                    {
                        highLightWeakly.transform.position = ChangeTrans(highLightWeakly, slotListWeekly[pos + 1]);
                        fbShareWeakly.transform.position = ChangeTrans(fbShareWeakly, slotListWeekly[pos + 1]);
                    }
                    else
                    {
                        highLightWeakly.transform.position = ChangeTrans(highLightWeakly, slotListWeekly[pos]);
                        fbShareWeakly.transform.position = ChangeTrans(fbShareWeakly, slotListWeekly[pos]);
                    }
                    fbShareWeakly.SetActive(true);
                    highLightWeakly.SetActive(true);
                }
                else
                {
                    fbShareWeakly.SetActive(false);
                    highLightWeakly.SetActive(false);
                }

                if (rank > 10)
                {
                    separatorWeakly.transform.position = ChangeTrans(separatorWeakly, slotListWeekly[5]);
                    for (int i = 5; i < slotListWeekly.Count - 1; i++)
                    {
                        slotListWeekly[i].transform.position = slotListWeekly[i + 1].transform.position;
                    }
                    separatorWeakly.SetActive(true);
                }
                else
                {
                    separatorWeakly.SetActive(false);
                }
                // Unlike the other boards, only images whose name contains "Glow" are hidden, and
                // the recolouring happens only when isInWeekly is true.
                if (EditableValues.smartConfig.idPlayer != "-1" && isInWeekly)
                {
                    var textsWeakly = slotListWeekly[pos].GetComponentsInChildren<Text>(true);
                    foreach (var item in textsWeakly)
                    {
                        item.color = black;
                    }
                    var imagesWeakly = slotListWeekly[pos].GetComponentsInChildren<Image>(true);
                    for (int i = 0; i < imagesWeakly.Length; i++)
                    {
                        imagesWeakly[i].color = black;
                        if (imagesWeakly[i].gameObject.name.Contains("Glow"))
                        {
                            imagesWeakly[i].gameObject.SetActive(false);
                        }
                    }
                }
                break;
            case "fb":
                if (EditableValues.smartConfig.idPlayer != "-1")
                {
                    if (rank > 10)
                    {
                        highLightFacebook.transform.position = ChangeTrans(highLightFacebook, slotListFb[pos + 1]);
                        fbShareFacebook.transform.position = ChangeTrans(fbShareFacebook, slotListFb[pos + 1]);
                    }
                    else
                    {
                        highLightFacebook.transform.position = ChangeTrans(highLightFacebook, slotListFb[pos]);
                        fbShareFacebook.transform.position = ChangeTrans(fbShareFacebook, slotListFb[pos]);
                    }
                    fbShareFacebook.SetActive(true);
                    highLightFacebook.SetActive(true);
                }
                else
                {
                    fbShareFacebook.SetActive(false);
                    highLightFacebook.SetActive(false);
                }

                if (rank > 10)
                {
                    separatorFacebook.transform.position = ChangeTrans(separatorFacebook, slotListFb[5]);
                    for (int i = 5; i < slotListFb.Count - 1; i++)
                    {
                        slotListFb[i].transform.position = slotListFb[i + 1].transform.position;
                    }
                    separatorFacebook.SetActive(true);
                }
                else
                {
                    separatorFacebook.SetActive(false);
                }
                if (EditableValues.smartConfig.idPlayer != "-1")
                {
                    var textsFB = slotListFb[pos].GetComponentsInChildren<Text>(true);
                    foreach (var item in textsFB)
                    {
                        item.color = black;
                    }
                    var imagesFB = slotListFb[pos].GetComponentsInChildren<Image>(true);
                    for (int i = 0; i < imagesFB.Length; i++)
                    {
                        imagesFB[i].color = black;
                        imagesFB[i].gameObject.SetActive(false);
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Undoes the recolouring done by MoveFbBtn on every slot of all three boards. Texts become
    /// white, except those named with "Score" or "Reward", which become gold. Every image, inactive
    /// ones included, is tinted gold and activated again.
    /// </summary>
    public void ResetColorPlayers()
    {
        for (int k = 0; k < slotListFb.Count; k++)
        {
            var textsFb = slotListFb[k].GetComponentsInChildren<Text>(true);
            foreach (var item in textsFb)
            {
                item.color = white;
                if (item.name.Contains("Score") || item.name.Contains("Reward"))
                {
                    item.color = gold;
                }
            }
            var imagesFb = slotListFb[k].GetComponentsInChildren<Image>(true);
            for (int i = 0; i < imagesFb.Length; i++)
            {
                imagesFb[i].color = gold;
                imagesFb[i].gameObject.SetActive(true);
            }
        }
        for (int k = 0; k < slotListWeekly.Count; k++)
        {
            var textsWeakly = slotListWeekly[k].GetComponentsInChildren<Text>(true);
            foreach (var item in textsWeakly)
            {
                item.color = white;
                if (item.name.Contains("Score") || item.name.Contains("Reward"))
                {
                    item.color = gold;
                }
            }
            var imagesWeakly = slotListWeekly[k].GetComponentsInChildren<Image>(true);
            for (int i = 0; i < imagesWeakly.Length; i++)
            {
                imagesWeakly[i].color = gold;
                imagesWeakly[i].gameObject.SetActive(true);
            }
        }
        for (int k = 0; k < slotListGeneral.Count; k++)
        {
            var textsGlobal = slotListGeneral[k].GetComponentsInChildren<Text>(true);
            foreach (var item in textsGlobal)
            {
                item.color = white;
                if (item.name.Contains("Score") || item.name.Contains("Reward"))
                {
                    item.color = gold;
                }
            }
            var imagesGlobal = slotListGeneral[k].GetComponentsInChildren<Image>(true);
            for (int i = 0; i < imagesGlobal.Length; i++)
            {
                imagesGlobal[i].color = gold;
                imagesGlobal[i].gameObject.SetActive(true);
            }
        }
    }
}
