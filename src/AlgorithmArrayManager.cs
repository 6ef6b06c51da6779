/*
 * Builds once, at start, a grid of integers for each level. Rows are steps, columns are pieces,
 * and each level continues from the last row of the level before it. Start seeds level 0 and
 * MakeFirstBasket fills it, then calls CreatePath on the same object. MakeBasket then fills levels
 * 1 onward in order, passing each grid through the static algoArray. The tuning values persist in
 * PlayerPrefs with defaults.
 */
using UnityEngine;

public class AlgorithmArrayManager : MonoBehaviour
{
    static public int nbOfStep = 10; // first hard option
    /// <summary>
    /// Fraction of a level's last-row value that is passed to the next column; the default is 0.5.
    /// </summary>
    static public float rate
    {										// third hard option
        get
        {

            return PlayerPrefs.GetFloat("rate", 0.5f);
        }
        set
        {
            PlayerPrefs.SetFloat("rate", value);
        }
    }

    /// <summary>
    /// On its own level, column tx grows by e^(tx*pond) per row, which is about 2.23 for tx 1 at
    /// the default 0.8.
    /// </summary>
    static public float pond
    {										// second hard option
        get
        {
            return PlayerPrefs.GetFloat("pond", 0.8f);
        }
        set
        {
            PlayerPrefs.SetFloat("pond", value);
        }
    }

    /// <summary>
    /// algoArray and AdaptPanier only cover levels 0 to 7.
    /// </summary>
    static public int nbOfLvl
    {
        get
        {
            return PlayerPrefs.GetInt("nbOfLvl", 8);
        }
        set
        {
            PlayerPrefs.SetInt("nbOfLvl", value);
        }
    }

    static public int nbOfPieceDifficulty
    {
        get
        {
            return PlayerPrefs.GetInt("nbOfPieceDifficulty", 8);
        }
        set
        {
            PlayerPrefs.SetInt("nbOfPieceDifficulty", value);
        }
    } // fourth hard option

    static public int[][,] algoArray = new int[8][,];
    public int[,] firstPanier = new int[10, 8];
    public int[,] secondPanier = new int[10, 8];
    public int[,] thirdPanier = new int[10, 8];
    public int[,] fourthPanier = new int[10, 8];
    public int[,] fifthPanier = new int[10, 8];
    public int[,] sixthPanier = new int[10, 8];
    public int[,] seventhPanier = new int[10, 8];
    public int[,] panier = new int[10, 8];

    public int curL;
    public int curStep;

    CreatePath createPathInstance;

    /// <summary>
    /// Any level outside 1–7 gets panier, the array that level 0 uses.
    /// </summary>
    int[,] AdaptPanier(int currentLevel)
    {
        switch (currentLevel)
        {
            case 0:
                return panier;
            case 1:
                return firstPanier;
            case 2:
                return secondPanier;
            case 3:
                return thirdPanier;
            case 4:
                return fourthPanier;
            case 5:
                return fifthPanier;
            case 6:
                return sixthPanier;
            case 7:
                return seventhPanier;
            default:
                return panier;
        }
    }

    void Awake()
    {

        createPathInstance = gameObject.GetComponent<CreatePath>(); //get an instance of CreatePath
    }
    void Start()
    {
        panier[0, 0] = 1;
        for (int i = 1; i < 8; i++)
        {
            panier[0, i] = 0;
        }
        MakeFirstBasket();   //calcule algoArray to this piece to use for Makebasket's iteration Math
        // Levels must be built in this order, since each one reads the previous level's last row.
        for (int w = 1; w < (nbOfLvl); w++)
        {
            curL++;
            MakeBasket();
        }
    }

    /// <summary>
    /// Columns are the outer loop, so column tx-1 is complete before the last row of column tx
    /// reads it. It needs curL &gt;= 1 because row 0 reads algoArray[curL - 1].
    /// </summary>
    void MakeBasket()
    {

        int[,] curPanier = AdaptPanier(curL);
        for (int tx = 0; tx < nbOfPieceDifficulty; tx++)
        {
            for (int ty = 0; ty < nbOfStep; ty++)
            {
                // The level's own column starts from the previous level's last row and adds
                // e^(tx*pond) per row, flooring each time. With curL 1, pond 0.8 and a previous
                // value of 5 it reads 7, 9, 11, and so on up to 25 on row 9.
                if (tx == curL)
                {
                    if (ty == 0)
                    {
                        curPanier[ty, tx] = Mathf.FloorToInt(Mathf.Exp(tx * pond) + algoArray[curL - 1][9, tx]);
                    }
                    else
                    {
                        curPanier[ty, tx] = Mathf.FloorToInt(Mathf.Exp(tx * pond) + curPanier[ty - 1, tx]);
                    }

                }
                else
                {
                    // On the last row, the next column takes a fraction of this level's final
                    // value, e.g. floor(25*0.5)=12. Every other cell carries the previous level's
                    // last row down unchanged.
                    int curFloor = curL;
                    if (ty == 9)
                    {
                        curFloor++;
                    }
                    if (curFloor == tx)
                    {
                        curPanier[ty, tx] = Mathf.FloorToInt((curPanier[ty, tx - 1]) * rate);
                    }
                    else
                    {
                        if (ty == 0)
                        {
                            curPanier[ty, tx] = algoArray[curL - 1][9, tx];

                        }
                        else
                        {
                            curPanier[ty, tx] = curPanier[ty - 1, tx];
                        }
                    }
                }

            }
        }
        algoArray[curL] = curPanier;
    }

    /// <summary>
    /// Column 0 adds e^0 = 1 per row, so it reads 1 to 10. Column 1's last row becomes
    /// floor(10*rate), which is 5 by default, and other cells stay 0.
    /// </summary>
    void MakeFirstBasket()
    {


        for (int tx = 0; tx < nbOfPieceDifficulty; tx++)
        {
            for (int ty = 1; ty < nbOfStep; ty++)
            {
                if (curL == tx)
                {
                    panier[ty, tx] = Mathf.FloorToInt(Mathf.Exp((0) * pond) + panier[ty - 1, tx]);
                }
                else
                {
                    if (ty == 9)
                    {
                        if (tx == (curL + 1))
                        {
                            panier[ty, tx] = Mathf.FloorToInt((panier[ty, tx - 1]) * rate);
                        }
                        else
                        {
                            panier[ty, tx] = panier[ty - 1, tx];
                        }

                    }
                    else
                    {
                        int preFloor = curL - 1;
                        if (preFloor < 0) preFloor = 0;
                        panier[ty, tx] = algoArray[preFloor][ty, tx];
                    }
                }

            }
            // This is assigned inside the column loop, so when later columns read algoArray[0]
            // they already find panier.
            algoArray[0] = panier;
        }
        // This runs before Start builds levels 1 onward.
        createPathInstance.StartAfterMakingFirstBasket();
    }
}
