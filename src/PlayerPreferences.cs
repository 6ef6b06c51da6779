/*
 * Keeps the game's option flags and booster counts in PlayerPrefs and mirrors them into static
 * fields on GameManager. playerPrefsCheck reloads everything from PlayerPrefs and then applies the
 * flags. Each save or booster change writes PlayerPrefs first and then calls playerPrefsCheck, so
 * GameManager stays in step with the stored values.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerPreferences : MonoBehaviour 
{
	public static string gyroActualState;
	public static string sonsActualState;
	public static string fxActualState;

	static Dictionary<string,int> fw;
	static Dictionary<string,int> fx;
	
	public static string speed = "speed";
	public static string time = "time";
	public static string shield = "shield";

	void Start()
	{

	}

	void Update()
	{

	}

	public static void playerPrefsCheck()
	{
		// Keys that were never saved read as PlayerPrefs' defaults, so every option starts off and
		// every booster count starts at 0.
		gyroActualState = PlayerPrefs.GetString ("preferencesGyro");
		sonsActualState = PlayerPrefs.GetString ("preferencesSons");
		fxActualState = PlayerPrefs.GetString ("preferencesFX");
		GameManager.timeNb = PlayerPrefs.GetInt("BoostTimeNumber");
		GameManager.speedNb = PlayerPrefs.GetInt("BoostNumber");
		GameManager.shieldNb = PlayerPrefs.GetInt("BoostShieldNumber");
		OptionsCheckApply ();
	}

	public static void OptionsCheckApply()
	{
		// Each option is on only when its stored string equals the exact marker; any other value,
		// including an unset key, turns it off.
		if(sonsActualState == "sonActive")
		{
			GameManager.sonsEnable = true;
		}
		else
		{
			GameManager.sonsEnable = false;
		}

		if (fxActualState == "fxActive")
		{
			GameManager.fxEnable = true;
		}
		else
		{
			GameManager.fxEnable = false;
		}

		if(gyroActualState == "gyroActive")
		{
			GameManager.gyroEnabled = true;
		}
		else
		{
			GameManager.gyroEnabled = false;
		}
	}

	//Gyro
	public static void playerPrefsGyroSave(string gyroState)
	{
		PlayerPrefs.SetString ("preferencesGyro",gyroState);
		playerPrefsCheck ();
	}

	//son
	public static void playerPrefsSonsSave(string sonsState)
	{
		PlayerPrefs.SetString ("preferencesSons", sonsState);
		playerPrefsCheck ();
	}

	//FX
	public static void playerPrefsFxSave(string fxState)
	{
		PlayerPrefs.SetString ("preferencesFX", fxState);
		playerPrefsCheck ();
	}

	public static int loadScore()
	{
		return PlayerPrefs.GetInt(GameManager.distanceName);
	}

	public static void saveScore()
	{
		// Distance is floored to a whole number before saving and replaces the stored value under
		// that key.
		PlayerPrefs.SetInt (GameManager.distanceName, Mathf.FloorToInt (GameManager.distanceTravelled));
	}

	public static void BoosterAchat(string typeBooster)
	{
		// Each purchase adds 5 of the named booster, and an unknown type changes nothing. These
		// keys must match the ones playerPrefsCheck reads back.
		switch (typeBooster)
		{
			case "speed":
			GameManager.speedNb += 5;
			PlayerPrefs.SetInt("BoostNumber", GameManager.speedNb);
			playerPrefsCheck ();
			break;
			case "time":
			GameManager.timeNb += 5;
			PlayerPrefs.SetInt("BoostTimeNumber", GameManager.timeNb);
			playerPrefsCheck();
			break;
			case "shield":
			GameManager.shieldNb += 5;
			PlayerPrefs.SetInt("BoostShieldNumber", GameManager.shieldNb);
			playerPrefsCheck();
			break;
		}
	}

	public static void BoosterDepense(string typeBooster)
	{
		// Removes one of the named booster and saves the new count; an unknown type changes
		// nothing.
		switch (typeBooster)
		{
		case "speed":
			GameManager.speedNb -= 1;
			PlayerPrefs.SetInt("BoostNumber", GameManager.speedNb);
			playerPrefsCheck ();
			break;
		case "time":
			GameManager.timeNb -= 1;
			PlayerPrefs.SetInt("BoostTimeNumber", GameManager.timeNb);
			playerPrefsCheck();
			break;
		case "shield":
			GameManager.shieldNb -= 1;
			PlayerPrefs.SetInt("BoostShieldNumber", GameManager.shieldNb);
			playerPrefsCheck();
			break;
		}
	}
}
