/*
 * Loads coin-pattern text files, portion spline data and item prefabs from Resources, and hands
 * them out through static accessors backed by a single Instance. Awake, or InitController in the
 * tool, must set Instance and create the dictionaries before LoadResources runs, because every
 * loader and accessor reads through Instance. Run progress is kept in static counters and in
 * PlayerPrefs, and the coin and gem label texts are refreshed whenever those counters are
 * assigned. OnReset clears the per-run counters when EventGame raises its reset event and picks
 * the next bonus threshold.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine.UI;

/// <summary>
/// Rows of item positions parsed from a pattern file; x is the row, y is the column scaled into
/// [0,1), z is the item kind, and length is the widest row.
/// </summary>
public struct ItemPattern {
    public List<Vector3> positions;
    public int length;

    public ItemPattern(List<Vector3> pos, int len) {
        positions = pos;
        length = len;
    }

    public ItemPattern Copy() {
        return new ItemPattern(new List<Vector3>(positions), length);
    }
}

public class ItemController : MonoBehaviour {

	public bool toolItemController;
    #region Static
	public static ItemController Instance;
	
	public static int _collectedMagnet;
	public static int _collectedMultiplier;
	public static int _collectedShield;
	
	private static	int _collectedCoins;
	private static    int _collectedGems;

    /// <summary>
    /// The label shows the stored total plus this run's count, so Instance and lifeGemCountLabel
    /// must be assigned before any write.
    /// </summary>
    public static int collectedGems { 
        get {
            return _collectedGems;
        }
        set { 
            Instance.lifeGemCountLabel.text = (GUIController.lifeGems + value).ToString();
              _collectedGems = value;  
        }
    }
    
    public static int collectedCoins {
        get {
            return _collectedCoins;
        }
        set {
            Instance.CoinsCountLabel.text = (GUIController.coins + value).ToString();
                _collectedCoins = value;
        }
    }

	public static float distance { get; set; }

	public static bool _needBonus;
	/// <summary>
	/// The getter ignores the stored field and recomputes it from distance. Only writing false does
	/// anything: it moves the threshold on by Random.Range(min, max), whose integer max is
	/// exclusive. From 0 with the defaults, the threshold lands in 2000..2499.
	/// </summary>
	public static bool needBonus {
		get{
			if(distance >= Instance.bonusDistance)
				_needBonus = true;
			else
				_needBonus = false;
			return _needBonus;
		}
		set{ if(!value)
			Instance.bonusDistance += Random.Range(Instance.minBonusDistance, Instance.maxBonusDistance);
		}
	}
	public static bool giftGemWasInGame;
	/// <summary>
	/// True when the persisted flag is set, or after at least 10 games if no gift gem has been
	/// handed out this run.
	/// </summary>
	public static bool needGem {
		get {
			return  (PlayerPrefs.GetInt("CompleteGemDistance", 0) == 1 || (gamesCount >= 10 && !giftGemWasInGame));
		}
		set {
			PlayerPrefs.SetInt("CompleteGemDistance", (value) ? 1 : 0);
		}
	}

	public static int gamesCount {
		get {
			return PlayerPrefs.GetInt("GamesCount", 0);
		}
		set {
			PlayerPrefs.SetInt("GamesCount", value);
		}
	}

	public int minBonusDistance
	{
		get{return PlayerPrefs.GetInt("minBonusDistance", 2000);}
		set{PlayerPrefs.SetInt("minBonusDistance", value);}
	}

	public int maxBonusDistance
	{
		get{return PlayerPrefs.GetInt("maxBonusDistance", 2500);}
		set{PlayerPrefs.SetInt("maxBonusDistance", value);}
	}

    #endregion

	private float bonusDistance;
    public float gemDistance;

	public UnityEngine.UI.Text CoinsCountLabel;
	public UnityEngine.UI.Text lifeGemCountLabel;

    private Dictionary<string, List<int>> portionsAvailablePatterns;
	private Dictionary<int, ItemPattern> patterns;

	public static Dictionary<string, Point[]> prefabItemPoints;
	public static Dictionary<string, float> prefabLength;

	private GameObject coin;
    private GameObject[] bonuses;
	private GameObject gem;

	private void LoadFromJSON()
	{
		// Each top-level key names a portion and needs child objects "0" through "8" plus a
		// "distance" float. Dictionary.Add throws on a key that is already present.
		string text = (Resources.Load("Prefabs/splines") as TextAsset).text;
		JSONNode node = JSON.Parse(text);
		foreach(string key in node.Keys)
		{
			Point[] points = new Point[9];
			for(int i = 0; i < 9; i++)
			{
				points[i] = new Point(node[key][i.ToString()].AsObject);
			}
			prefabItemPoints.Add(key, points);

			prefabLength.Add(key, node[key]["distance"].AsFloat);
		}
	}

    private void CheckForNewPortions()
    {
        // A portion with no spline entry is instantiated briefly so that ItemGeneration can run
        // Generate(false) on it. A portion with no pattern list gets every pattern index.
        var portions = Resources.LoadAll("Prefabs/8/");
        foreach(var portion in portions)
        {
            if(!prefabItemPoints.ContainsKey(portion.name))
            {
                GameObject portionInstance = (GameObject)Instantiate(portion);
                portionInstance.AddComponent<ItemGeneration>().Generate(false);
                Destroy(portionInstance);
            }

            if(!portionsAvailablePatterns.ContainsKey(portion.name))
            {
                portionsAvailablePatterns.Add(portion.name, this.AllPattern());
            }
        }

    }

	public static void LoadResources()
	{
		// The order matters: pattern lists are loaded first, so that CheckForNewPortions only
		// fills in portions still missing after the JSON splines and the patterns are in place.
		Instance.LoadPatternsList();
		Instance.LoadFromJSON();
		Instance.LoadPatterns();
        Instance.CheckForNewPortions();
	}

    void Awake()
	{	
		if(!toolItemController)
		{
			Instance = this;

			prefabLength = new Dictionary<string, float>();
			prefabItemPoints = new Dictionary<string, Point[]>();
            portionsAvailablePatterns = new Dictionary<string, List<int>>();
			LoadResources();
			LoadPrefabs();

			// Assigning each static to itself goes through the setters just to refresh the labels.
			// needBonus = false draws the first bonus threshold.
			collectedCoins = _collectedCoins;
            collectedGems = _collectedGems;
			distance = 0;
			needBonus = false;
			giftGemWasInGame = false;

			EventGame.ResetEvent += OnReset;
		}
	}

	void OnDestroy()
	{
		EventGame.ResetEvent -= OnReset;
	}

	private void LoadPrefabs()
	{
		coin = Resources.Load("Items/Coin") as GameObject;
		gem = Resources.Load("Items/Gem") as GameObject;

        var bonus_objects = Resources.LoadAll("Items/Bonuses/");

        bonuses = new GameObject[bonus_objects.Length];
        
        for (int i = 0; i < bonus_objects.Length; i++ )
        {
            bonuses[i] = bonus_objects[i] as GameObject;
        }
	}

    private void LoadPatternsList()
    {
        string text = (Resources.Load("Prefabs/PortionsPatterns") as TextAsset).text;
        JSONNode node = JSON.Parse(text);
        foreach(string key in node.Keys)
        {
            // Each key maps a portion name to the pattern numbers allowed on it.
            portionsAvailablePatterns.Add(key, new List<int>());
            foreach(JSONNode pnode in node[key].AsArray)
            {
                portionsAvailablePatterns[key].Add(pnode.AsInt);
            }
        }
    }

	private void LoadPatterns()
	{
		patterns = new Dictionary<int, ItemPattern>();

        var files = Resources.LoadAll("Items/CoinPatterns/");

        if (files.Length > 0)
        {
            foreach (TextAsset file in files)
            {
                string filename = file.name;
                string filetext = file.text;

                RemoveComment(ref filetext);

                // The file name must parse as an int, which becomes the pattern number used by
                // GetPatterns and the portion lists.
                patterns.Add(int.Parse(filename), ParsePatternResource(filetext));
            }
        }
       
	}

	private void RemoveComment(ref string txt)
	{
		// Text from the first '/' onward is cut off, along with the two characters before it.
		int i = txt.IndexOf('/');
		if(i != -1){
			txt = txt.Substring(0, i-2); //comment
		}
	}

	private ItemPattern ParsePatternResource(string res)
	{
		List<Vector3> pos = new List<Vector3>();
		
		int line = 0;
		int coinPerLine = 0;
		int maxCoinPerLine = 0;
		// Every character other than a newline advances the column, including ones that place
		// nothing. For example, "c.c\n" puts coins at columns 0 and 2 and gives a maximum of 3.
		// maxCoinPerLine is updated only when a newline is reached.
		for(int i = 0; i < res.Length; i++)
		{
			if(res[i] == '\n')
			{   
				line ++;
				if(coinPerLine > maxCoinPerLine)
				{
					maxCoinPerLine = coinPerLine;
				}
				coinPerLine = 0;
			}
			else
			{
				switch(res[i])
				{
				case 'c':
					pos.Add(new Vector3(line, coinPerLine, 0));
					break;
				case 'b':
					pos.Add(new Vector3(line, coinPerLine, 1));
					break;
				case 'l':
					pos.Add(new Vector3(line, coinPerLine, 2));
					break;
				}
				coinPerLine ++;
			}
		}

		for(int i = 0; i < pos.Count; i++)
		{
			// The column is divided by the widest row. Continuing "c.c\n", y becomes 0 and 2/3,
			// and length is 3.
			pos[i] = new Vector3(pos[i].x, pos[i].y / maxCoinPerLine, pos[i].z);
		}

		return new ItemPattern(pos, maxCoinPerLine);
	}
	#region Static Get Prefabs

	public static GameObject GetCoinPrefab()
	{
		if(Instance.coin != null)
			return Instance.coin;
		// A coin prefab that failed to load yields a new empty scene object on every call.
		return new GameObject();
	}

    public static GameObject GetBonusPrefab()
    {
        return Instance.bonuses[Random.Range(0, Instance.bonuses.Length)];
    
    }

	/// <summary>
	/// Sets isGift on the shared prefab itself before returning it. A non-gift gem clears the
	/// persisted flag, and a gift gem marks that one has appeared this run.
	/// </summary>
	public static GameObject GetGemPrefab()
	{
		if(ItemController.needGem)
		{
			Instance.gem.GetComponent<Gem>().isGift = false;
			ItemController.needGem = false;
		}
		else
		{
			Instance.gem.GetComponent<Gem>().isGift = true;
			ItemController.giftGemWasInGame = true;
		}
		return Instance.gem;
	}

	/// <summary>
	/// A portion missing from the lists is given every pattern. The copy lets callers change the
	/// positions without touching the stored pattern.
	/// </summary>
	public static ItemPattern GetRandomPattern(string portionsName)
	{
        if (!Instance.portionsAvailablePatterns.ContainsKey(portionsName))
        {
            Instance.portionsAvailablePatterns.Add(portionsName, Instance.AllPattern());
        }

        int randomForPattern = Random.Range(0, Instance.portionsAvailablePatterns[portionsName].Count);
        return Instance.patterns[Instance.portionsAvailablePatterns[portionsName][randomForPattern]].Copy();
        
	}

	public static ItemPattern GetPatterns(int num)
	{
		return Instance.patterns[num].Copy();
	}
	#endregion
	
	public void OnReset()
	{
        // This comparison has to run before bonusDistance is zeroed below. A true result sets the
        // persisted gem flag for a later run.
        if(bonusDistance - minBonusDistance > gemDistance)
		    ItemController.needGem = true;
        gemDistance = 0;
        
		ItemController.distance = 0;
		bonusDistance = 0;
		// With bonusDistance now 0, this draws a fresh threshold in min..max-1.
		ItemController.needBonus = false;
		ItemController.giftGemWasInGame = false;
		ItemController.collectedCoins = 0;
		ItemController.collectedGems = 0;
		ItemController._collectedMagnet = 0;
		ItemController._collectedMultiplier = 0;
		ItemController._collectedShield = 0;
	}

	/// <summary>
	/// Use this function only for the ItemController tool
	/// </summary>
	public void InitController()
	{
		Instance = this;
		prefabLength = new Dictionary<string, float>();
		prefabItemPoints = new Dictionary<string, Point[]>();
        portionsAvailablePatterns = new Dictionary<string, List<int>>();
		LoadResources();
		LoadPrefabs();
	}
    /// <summary>
    /// Returns the indices 1 up to the file count minus one; five pattern files give [1, 2, 3, 4].
    /// </summary>
    private List<int> AllPattern()
    {
        var files = Resources.LoadAll("Items/CoinPatterns/");
        List<int> availablePatterns = new List<int>();
        for (int i = 1; i < files.Length; i++)
        {
            availablePatterns.Add(i);
        }

        return availablePatterns;
    }
}
