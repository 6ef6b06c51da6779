/*
 * Draws a loading screen with a caption, a percentage and a bar while a scene loads in the
 * background. Start sizes the text from the screen width and, after half a second, starts an async
 * load of the static target scene with activation held back. OnGUI mirrors the load progress until
 * LateUpdate sees it reach 0.9. It then eases the bar to full and, after a further quarter second,
 * lets the scene activate.
 */
using UnityEngine;
using System.Collections;

public class LoadingScript : MonoBehaviour
{

    public GUIStyle loadingStyle;
    public GUIStyle loadingTexteStyle;
    public Texture2D fullProgressBar;
    public Texture2D emptyProgressBar;
    private AsyncOperation async;
    private float loadingProgress;
    public static string levelToLoadString;
    public static int levelToLoadInt;
    private bool loadingIsComplet;

    void Start()
    {
        // Text scales with screen width: on a screen 1080 pixels wide the caption gets size 72 and
        // the percentage gets 36.
        loadingTexteStyle.fontSize = Screen.width / 15;
        loadingTexteStyle.normal.textColor = Color.white;
        loadingTexteStyle.alignment = TextAnchor.MiddleCenter;
        loadingStyle.fontSize = Screen.width / 30;
        loadingStyle.normal.textColor = Color.white;
        loadingStyle.alignment = TextAnchor.MiddleCenter;
        loadingIsComplet = false;
        StartCoroutine(waitAsecond(0.5f));
    }

    void Update()
    {
    }

    private void LateUpdate()
    {
        // With activation disallowed, async progress stops at 0.9, so 0.9 is treated as a finished
        // load.
        if (loadingProgress >= 0.9f)
        {
            loadingIsComplet = true;
        }
    }

    void OnGUI()
    {
        if (this.async != null)
        {
            if (!loadingIsComplet)
            {
                loadingProgress = this.async.progress;
            }
            else
            {
                // From here the bar no longer follows the load; it moves the last 0.1 toward 1 at
                // 2 units per second of frame time.
                loadingProgress = Mathf.MoveTowards(loadingProgress, 1, 2 * Time.deltaTime);
                if (loadingProgress == 1)
                {
                    StartCoroutine(waitAbitMore(0.25f));
                }
            }
        }
        else
        {
            loadingProgress = 0;
        }
        GUI.Label(new Rect(Screen.width * 0.5f, Screen.height * 0.5f, 0, 0), "CHARGEMENT", loadingTexteStyle);
        GUI.Label(new Rect(Screen.width * 0.025f, Screen.height * 0.95f, Screen.width * 0.03f, 0), LoadingProgressPercent(), loadingStyle);
        GUI.DrawTexture(new Rect(0f, Screen.height - Screen.height * 0.019f, Screen.width, Screen.height * 0.02f), emptyProgressBar);
        GUI.DrawTexture(new Rect(0f, Screen.height - Screen.height * 0.019f, Screen.width * loadingProgress, Screen.height * 0.02f), fullProgressBar);
    }

    IEnumerator waitAbitMore(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        SwitchScene();
    }

    IEnumerator waitAsecond(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        StartCoroutine(Load(levelToLoadString, levelToLoadInt));
    }

    IEnumerator Load(string level, int nextLevel)
    {
        // A null scene name means the build index is used instead; an index at or past the build's
        // scene count loads the scene named Credits.
        if (level == null)
        {
            if (nextLevel < Application.levelCount)
                async = Application.LoadLevelAsync(nextLevel);
            else
                async = Application.LoadLevelAsync("Credits");
        }
        else {
            async = Application.LoadLevelAsync(level);
        }

        // Holding activation keeps the new scene from replacing this one until SwitchScene allows
        // it, so the bar can finish first.
        async.allowSceneActivation = false;
        yield return async.isDone;
    }



    void SwitchScene()
    {
        if (this.async != null)
        {
            async.allowSceneActivation = true;
        }
    }

    string LoadingProgressPercent()
    {
        float progress;
        if (this.async != null)
        {
            progress = loadingProgress;
        }
        else
        {
            progress = 0f;
        }
        // The "0%" format multiplies by 100, so a progress of 0.45 shows as 45%.
        return progress.ToString("0%");
    }


}
