/*
 * Holds one game state (menu, game, calibration or tutorial) on a singleton and exposes static
 * events that the transition methods raise. Each transition raises its event before writing the
 * new state, so handlers still see the previous state. Awake sets Instance, attaches no-op
 * handlers and calls PauseGame, so the game begins in menu. The static properties and methods read
 * Instance, so they need an EventGame to have run Awake first.
 */
using System;
using UnityEngine;

public class EventGame : MonoBehaviour
{
    public static event Action PauseEvent;
    public static event Action CalibrationStartEvent;
    public static event Action StartTutoEvent;
    public static event Action StartGameEvent;
    public static event Action ResetEvent;
    private enum GameState
    {
        menu,
        game,
        calibration,
        tutorial
    }
    [SerializeField]
    private GameState currentState;

    public static EventGame Instance;    //Singleton
    //isTrue
    public static bool isMenu
    {
        get
        {
            return (Instance.currentState == GameState.menu);
        }
    }
    public static bool isGame
    {
        get
        {
            // Tutorial counts as game here, so this gives the same result as isPlayable.
            return (Instance.currentState == GameState.game || Instance.currentState == GameState.tutorial);
        }
    }
    public static bool isCalibration
    {
        get
        {
            return (Instance.currentState == GameState.calibration);
        }
    }
    public static bool isTutorial
    {
        get
        {
            return (Instance.currentState == GameState.tutorial);
        }
    }
    public static bool isPlayable
    {
        get
        {
            return (Instance.currentState == GameState.tutorial || Instance.currentState == GameState.game);
        }
    }
    [SerializeField]
    public GameObject simpleSpeedPrefab;

    private void Awake()
    {
        // Must come before PauseGame, which writes through Instance.
        Instance = this;
        // The empty handlers keep each event non-null, so the null checks below pass even with no
        // other subscriber.
        CalibrationStartEvent += () => { };
        StartTutoEvent += () => { };
        StartGameEvent += () => { };
        PauseEvent += () => { };
        ResetEvent += () => { };
        PauseGame();
    }
    public void StartGame()
    {
        if (StartGameEvent != null)
            StartGameEvent();
        Instance.currentState = GameState.game;
        // StartGame shows simpleSpeedPrefab and ResetGame hides it again.
        simpleSpeedPrefab.SetActive(true);
    }
    public static void StartTuto()
    {
        if (StartTutoEvent != null)
            StartTutoEvent();
        Instance.currentState = GameState.tutorial;
    }
    /// <summary>
    /// Unlike PauseGame, this returns to menu without raising PauseEvent.
    /// </summary>
    public static void DeathGame()
    {
        Instance.currentState = GameState.menu;
    }
    public static void PauseGame()
    {
        if (PauseEvent != null)
            PauseEvent();
        Instance.currentState = GameState.menu;
    }
    /// <summary>
    /// Reset does not change currentState.
    /// </summary>
    public void ResetGame()
    {
        simpleSpeedPrefab.SetActive(false);
        if (ResetEvent != null)
            ResetEvent();
    }
    public static void CalibrationStart()
    {
        if (CalibrationStartEvent != null)
            CalibrationStartEvent();
        Instance.currentState = GameState.calibration;
    }
    public static string GetCurrentStateAtString()
    {
        switch (Instance.currentState)
        {
            case EventGame.GameState.menu:
                return "Menu";

            case EventGame.GameState.game:
                return "Game";

            case EventGame.GameState.calibration:
                return "Calibration";

            case EventGame.GameState.tutorial:
                return "Tutorial";
            default:
                // Only reached if currentState holds a value outside the four named members.
                return "Unknown event";
        }

    }
}
