/*
 * Loads eight prefab arrays from the Resources folders Prefabs/1 to Prefabs/8 on wake, then fills
 * a shared list of portion prefabs for a given level and step. BuildDynamicBasket reads a row of
 * per-column counts from AlgorithmArrayManager.algoArray. For each column it draws that many
 * random prefabs from the array that ChooseBasketDifficulty maps the column to. Awake must run
 * before any basket is built, because the arrays start null.
 */
using UnityEngine;
using System.Collections.Generic;

public class BasketPicker : MonoBehaviour {
    /// <summary>
    /// Holds the prefab drawn most recently and is overwritten on every draw.
    /// </summary>
    public static Object piece;
    static BasketPicker instance;

    //All the portions we add instances from 
    public static Object[] pieceOfDifficultyOne;
    public static Object[] pieceOfDifficultyTwo;
    public static Object[] pieceOfDifficultyThree;
    public static Object[] pieceOfDifficultyFour;
    public static Object[] pieceOfDifficultyFive;
    public static Object[] pieceOfDifficultySix;
    public static Object[] pieceOfDifficultySeven;
    public static Object[] pieceOfDifficultyEight;

    //Current level of the path, 1 to 8
    public static int currentLevelDifficulty;

    //The portions we actually create on the path
    public static List<Object> curBasket = new List<Object>();
    
    void Awake () {
        pieceOfDifficultyOne = Resources.LoadAll("Prefabs/1");
        pieceOfDifficultyTwo = Resources.LoadAll("Prefabs/2");
        pieceOfDifficultyThree = Resources.LoadAll("Prefabs/3");
        pieceOfDifficultyFour = Resources.LoadAll("Prefabs/4");
        pieceOfDifficultyFive = Resources.LoadAll("Prefabs/5");
        pieceOfDifficultySix = Resources.LoadAll("Prefabs/6");
        pieceOfDifficultySeven = Resources.LoadAll("Prefabs/7");
        pieceOfDifficultyEight = Resources.LoadAll("Prefabs/8");
    }

	public static List<Object> BuildDynamicBasket(int curLvl, int curStep){
        // Levels above 7 are clamped, so a call with 9 reads algoArray[7].
        curLvl = curLvl > 7 ? 7 : curLvl;
        GUIAnimateAlpha.instanceGUIAnimateAlpha.ChangeTubeColorInFunctionOfDifficultyLevel(curLvl);
        currentLevelDifficulty = curLvl;
        curBasket.Clear();
  
        for (int i = 0; i < 8; i++)
        {
            int nbElement = AlgorithmArrayManager.algoArray[curLvl][curStep, i];
            if (nbElement != 0)
            {
                for (int j = 1; j <= nbElement; j++)
                {
                    // Random.Range with ints excludes the upper bound, so the index stays inside
                    // the array.
                    piece = ChooseBasketDifficulty(i)[Random.Range(0, ChooseBasketDifficulty(i).Length)];
                    curBasket.Add(piece);
                }
            }
        }

	    // Every call returns the same static list and the next call clears it, so a caller's
	    // basket changes under it.
	    return curBasket;
	}

	public static Object[] ChooseBasketDifficulty(int pieceDifficulty)
    {
        switch (pieceDifficulty)
        {
            case 1:
                return pieceOfDifficultyOne;

            case 2:
                return pieceOfDifficultyTwo;

            case 3:
                return pieceOfDifficultyThree;

            case 4:
                return pieceOfDifficultyFour;

            case 5:
                return pieceOfDifficultyFive;
                
            case 6:
                return pieceOfDifficultySix;

            case 7:
                return pieceOfDifficultySeven;

            case 8:
                return pieceOfDifficultyEight;

            // Column 0, and any value outside 1 to 8, falls back to the first array.
            default:
                return pieceOfDifficultyOne;
        }
    }
}
