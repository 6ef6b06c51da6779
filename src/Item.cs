using UnityEngine;
using System.Collections;

/// <summary>
/// Objet ramassable des prefabs Items/Coin, Items/Gem et Items/Bonuses/* (Shield, CoinMagnet,
/// x2_Bonus), reconnu à son nom. Le vaisseau (tag "Player") le ramasse en le touchant. Les durées des bonus
/// suivent leur niveau d'amélioration : base + parNiveau × (niveau + 1).
/// </summary>
public class Item : MonoBehaviour
{
	//Valeurs de la config (EditableValues), en secondes
	public static int baseShieldDuration = 5;
	public static int shieldDurationPerLevel = 2;
	public static int baseMagnetDuration = 6;
	public static int magnetDurationPerLevel = 2;
	public static int baseScoreDuration = 6;
	public static int scoreDurationPerLevel = 2;

	private static bool isMagnetActive = false;
	private static float magnetEndTime;

	// Portée et vitesse d'attraction des pièces par l'aimant
	public float magnetRange = 40f;
	public float magnetSpeed = 10f;

	private bool isCoin;
	private bool isCollected = false;

	// "CoinMagnet" est l'aimant, pas une pièce
	void Awake()
	{
		string itemName = gameObject.name.ToLower();
		isCoin = itemName.Contains("coin") && !itemName.Contains("magnet");
	}

	void Update()
	{
		if (!isMagnetActive || !isCoin || isCollected)
			return;

		Transform player = TubeAndGyro.instance.transform;
		float distance = Vector3.Distance(transform.position, player.position);
		if (distance < 2f)
		{
			Collect();
		}
		else if (distance < magnetRange)
		{
			transform.position = Vector3.Lerp(transform.position, player.position, Time.deltaTime * magnetSpeed);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player"))
		{
			Collect();
		}
	}

	void Collect()
	{
		if (isCollected)
			return;
		isCollected = true;

		string itemName = gameObject.name.ToLower();

		if (isCoin)
		{
			ItemController.collectedCoins++;
			SoundManager.PlaySound(GameSounds.CollectCoin);
			// La pièce file vers le compteur puis disparaît
			CoinsAnimScript coinAnim = GetComponent<CoinsAnimScript>();
			coinAnim.objectCatched = true;
			Destroy(gameObject, coinAnim.animDuration);
			return;
		}

		if (itemName.Contains("magnet"))
		{
			ItemController._collectedMagnet++;
			ActivateMagnet(baseMagnetDuration + magnetDurationPerLevel * (PWManager.boost_magnet_current_lvl + 1));
			SoundManager.PlaySound(GameSounds.CollectMagnet);
		}
		else if (itemName.Contains("shield"))
		{
			ItemController._collectedShield++;
			int level = PWManager.boost_shield_current_lvl;
			Shield.ActivateShield(baseShieldDuration + shieldDurationPerLevel * (level + 1), level >= PWManager.maxBoostLvl);
			SoundManager.PlaySound(GameSounds.CollectShield);
		}
		else if (itemName.Contains("gem"))
		{
			ItemController.collectedGems++;
			SoundManager.PlaySound(GameSounds.CollectMediKit);
		}
		else
		{
			ItemController._collectedMultiplier++;
			ScoresCounter.BoostScore(baseScoreDuration + scoreDurationPerLevel * (PWManager.boost_score_current_lvl + 1));
			SoundManager.PlaySound(GameSounds.CollectX2Multiplier);
		}

		Destroy(gameObject);
	}

	/// <summary>
	/// Un nouvel aimant prolonge celui en cours. Le minuteur tourne sur ItemController, qui survit
	/// aux pièces ramassées.
	/// </summary>
	static void ActivateMagnet(float duration)
	{
		magnetEndTime = Time.time + duration;

		if (!isMagnetActive)
		{
			isMagnetActive = true;
			ActiveMagnetBoard(true);
			ItemController.Instance.StartCoroutine(MagnetTimer());
		}
	}

	static IEnumerator MagnetTimer()
	{
		while (isMagnetActive && Time.time < magnetEndTime)
		{
			yield return null;
		}
		StopMagnet();
	}

	static void StopMagnet()
	{
		if (!isMagnetActive)
			return;

		isMagnetActive = false;
		ActiveMagnetBoard(false);
		SoundManager.FadeOutBoosterSound(BoosterType.magnet);
	}

	// Enfants 0 et 2 du tableau des bonus (0 et 1 pour le bouclier, 0 et 3 pour le x2)
	static void ActiveMagnetBoard(bool active)
	{
		GameLoader.guiController.boosterBoard.transform.GetChild(0).gameObject.SetActive(active);
		GameLoader.guiController.boosterBoard.transform.GetChild(2).gameObject.SetActive(active);
	}

	/// <summary>
	/// Fin de tous les bonus en cours (à la mort).
	/// </summary>
	public static void CancelAllBooster()
	{
		Shield.CancelShieldBooster();
		ScoresCounter.CancelScoreBooster();
		StopMagnet();
	}
}
