/*
 * Keeps one panel controller alive across scene loads and switches between the level choice panel
 * and the game panel by scene index.
 */
using UnityEngine;
using UnityEngine.UI;

public class LvlChanger : MonoBehaviour {

    private static LvlChanger Instance;

    public Slider sl;
    public Text lvlText;

    public GameObject lvlChoosePanel;   
    public GameObject gamePanel;

    private int startedLevel = 1;

    /// <summary>
    /// A copy that arrives with a reloaded scene destroys itself, so the first instance keeps its
    /// panel references.
    /// </summary>
    void Awake() {
        if (Instance != null)
            Destroy(gameObject);
        else
        {
            DontDestroyOnLoad(this);
            Instance = this;
        }
    }
    
    void Start () {
        gamePanel.SetActive(false);
        lvlText.text = startedLevel.ToString();
    }

    void OnLevelWasLoaded(int lvl) {
        // Scene index 1 shows the game panel; any other index shows level choice.
        if (lvl == 1) 
        {
            gamePanel.SetActive(true);
            lvlChoosePanel.SetActive(false);
        }
        else {
            gamePanel.SetActive(false);
            lvlChoosePanel.SetActive(true);
        }
    }

    public void SetLevel()
    {
    }

    public void LoadGameLevel(int lvl)
    {
        Application.LoadLevel(lvl);
    }
}
