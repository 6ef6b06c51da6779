/*
 * Keeps the latest, weekly and best scores as static records. PushScores updates them in memory
 * only. SaveScores writes each record to PlayerPrefs as a score plus day, month and year, under
 * keys prefixed by its type. Awake reads them back and clears the weekly record once its week is
 * over.
 */
using UnityEngine;
using System;

public struct ScoreRecord
{
    public int score;
    public DateTime date;

    public ScoreRecord(int sc, DateTime dt)
    {
        score = sc;
        date = dt;
    }
}

public class Scores : MonoBehaviour
{
    public static ScoreRecord scores { get; private set; }
    public static ScoreRecord weeklyScores { get; private set; }
    public static ScoreRecord highScores { get; private set; }

    public static string scoreWording; 
    public static string prefKey = "HighScores";
    public static string scoreKey = "score";

    void ScoresToPrefs(ScoreRecord scores, string scoreType)
    {
        PlayerPrefs.SetInt(scoreType + "_score", scores.score);
        PlayerPrefs.SetInt(scoreType + "_dd", scores.date.Day);
        PlayerPrefs.SetInt(scoreType + "_mm", scores.date.Month);
        PlayerPrefs.SetInt(scoreType + "_yy", scores.date.Year);
    }

    ScoreRecord PrefsToScore(string scoreType)
    {
        ScoreRecord sr;
        sr.score = PlayerPrefs.GetInt(scoreType + "_score", 0);
        // Missing keys give a score of 0 and a fixed default date; the time of day is not stored,
        // so loaded dates fall at midnight.
        sr.date = new DateTime(PlayerPrefs.GetInt(scoreType + "_yy", 2015),
            PlayerPrefs.GetInt(scoreType + "_mm", 1),
            PlayerPrefs.GetInt(scoreType + "_dd", 1));

        return sr;
    }

    public static void PushScores(int scoresValue)
    {
        scores = new ScoreRecord(scoresValue, DateTime.Now);

        // Only a strictly higher value replaces a record, so a tie keeps the older date.
        if (scoresValue > weeklyScores.score)
            weeklyScores = new ScoreRecord(scoresValue, DateTime.Now);

        if (scoresValue > highScores.score) {
            SugestRatting.highscoreCount++;
            highScores = new ScoreRecord(scoresValue, DateTime.Now);
        }
    }

    void Awake()
    {
        weeklyScores = PrefsToScore("WeeklyScores");
        highScores = PrefsToScore("HighScores");
        scores = PrefsToScore("Scores");

        // Reset weekly scores 
        if ((weeklyScores.date.DayOfWeek > DateTime.Now.DayOfWeek
                || weeklyScores.date.AddDays(7) <= DateTime.Now))
        {
            // Reached when the stored weekday is later than today's, with weeks counted from
            // Sunday, or when seven full days have passed. For example, a record stored on Friday
            // and loaded on Monday compares 5 with 1 and is cleared.
            weeklyScores = new ScoreRecord();
            ScoresToPrefs(weeklyScores, "WeeklyScores");
        }
    }

    public void ResetHighScore()
    {
        highScores = new ScoreRecord(0, DateTime.Now);
        ScoresToPrefs(highScores, "HighScores");
    }

    public void SaveScores()
    {
        ScoresToPrefs(weeklyScores, "WeeklyScores");
        ScoresToPrefs(highScores, "HighScores");
        ScoresToPrefs(scores, "Scores");
    }
}
