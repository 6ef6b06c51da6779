using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sur "ObstacleTrigger" : la jauge d'esquive. Un obstacle (tag "obstacles") qui entre puis sort du
/// déclencheur sans choc est esquivé : parfait si le vaisseau a frôlé un mur (rayStartTrigger),
/// sinon bon. La jauge pleine monte le multiplicateur de score.
/// </summary>
public class ObstacleTrigger : MonoBehaviour
{
	public int perfectValue = 2;
	public int goodValue = 1;
	public int gaugeMax = 5;
	public int maxMultiplier = 8;

	private static int multiplier = 1;
	private static int maxMultiplierInGame = 1;
	private static int perfectCount = 0;
	private static int goodCount = 0;
	private static int gaugeValue = 0;

	private List<Collider> obstaclesInside = new List<Collider>();
	private bool nearMiss;

	private ScoresCounter sc;

	void Awake()
	{
		ResetMultiplierScore();
		EventGame.ResetEvent += ResetMultiplierScore;
	}

	void OnDestroy()
	{
		EventGame.ResetEvent -= ResetMultiplierScore;
	}

	void Start()
	{
		sc = GameObject.Find("Scores").GetComponent<ScoresCounter>();
	}

	void Update()
	{
		// Un obstacle détruit (bouclier, portion retirée) ne sort jamais du déclencheur
		obstaclesInside.RemoveAll(c => !c);

		if (obstaclesInside.Count > 0 && TubeAndGyro.instance.rayStartTrigger)
		{
			nearMiss = true;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("obstacles"))
		{
			if (obstaclesInside.Count == 0)
			{
				nearMiss = false;
			}
			obstaclesInside.Add(other);
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (!obstaclesInside.Remove(other) || !EventGame.isGame || EventGame.isTutorial)
			return;

		bool perfect = nearMiss || TubeAndGyro.instance.rayStartTrigger;

		SoundManager.PlaySound(GameSounds.Dodge);
		if (perfect)
		{
			perfectCount++;
			gaugeValue += perfectValue;
			SoundManager.PlaySound(GameSounds.DodgePerfect);
		}
		else
		{
			goodCount++;
			gaugeValue += goodValue;
			SoundManager.PlaySound(GameSounds.DodgeGood);
		}

		if (gaugeValue >= gaugeMax && multiplier < maxMultiplier)
		{
			gaugeValue = 0;
			multiplier++;
			if (multiplier > maxMultiplierInGame)
			{
				maxMultiplierInGame = multiplier;
			}
			sc.UpdateScoreMultiplier(multiplier);
			SoundManager.PlaySound(multiplier == maxMultiplier ? GameSounds.MultiplierLevelMax : GameSounds.MultiplierLevelUp);
		}
	}

	/// <summary>
	/// Un choc vide la jauge : un choc latéral fait perdre un niveau de multiplicateur, un choc de
	/// face le ramène à 1. Les obstacles en cours ne comptent plus comme esquivés.
	/// </summary>
	public void ResetGaugeValue(bool sideHit)
	{
		gaugeValue = 0;
		obstaclesInside.Clear();
		multiplier = sideHit ? Mathf.Max(multiplier - 1, 1) : 1;
		sc.UpdateScoreMultiplier(multiplier);
	}

	public static int GetMaxMultiplierInGame()
	{
		return maxMultiplierInGame;
	}

	public static string GetNumberOfPerfectAndGood()
	{
		return "perfect_" + perfectCount + "_good_" + goodCount;
	}

	public static void ResetMultiplierScore()
	{
		multiplier = 1;
		maxMultiplierInGame = 1;
		perfectCount = 0;
		goodCount = 0;
		gaugeValue = 0;
	}
}
