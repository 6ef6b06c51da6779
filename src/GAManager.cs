/*
 * Turns menu, shop, tutorial and end-of-game analytics calls into text: each Send method joins its
 * arguments with spaces after a fixed prefix, and enum arguments print by member name. No state is
 * kept, so the calls can come in any order.
 */
using UnityEngine;

/// <summary>
/// Analytics of the menus, the shop and the end of a game. No analytics service is here: each
/// screen, event, custom dimension, transaction and item is written as one line through Debug.Log.
/// </summary>
public static class GAManager
{
	public static void SendScreen(GAScreens screen)
	{
		Debug.Log("GA screen " + screen);
	}

	public static void SendEvent(GAEventCategories category, GAEventActions action, string label = null, long value = 0)
	{
		// Only the enum's name reaches the log, so this gives the same line as the string overload
		// would for that name.
		SendEvent(category, action.ToString(), label, value);
	}

	// Store passes the pack type (a string) as the action.
	public static void SendEvent(GAEventCategories category, string action, string label = null, long value = 0)
	{
		// A null label prints as nothing, so SendEvent(home, "play") logs "GA event home play  0",
		// with two spaces.
		Debug.Log("GA event " + category + " " + action + " " + label + " " + value);
	}

	public static void SendCustomDim(GACustomDim dimension, string value)
	{
		// The cast prints the number beside the name: FirstPurchaseDate logs as "GA custom
		// dimension 1 FirstPurchaseDate" followed by the value.
		Debug.Log("GA custom dimension " + (int)dimension + " " + dimension + " " + value);
	}

	public static void SendTransaction(string transactionID, string affiliation, double revenue, double tax, double shipping, string currencyCode)
	{
		// The doubles are formatted with the current culture, so the decimal separator can be a
		// comma.
		Debug.Log("GA transaction " + transactionID + " " + affiliation + " " + revenue + " " + tax + " " + shipping + " " + currencyCode);
	}

	public static void SendItem(string transactionID, string name, string sku, string category, double price, long quantity, string currencyCode)
	{
		Debug.Log("GA item " + transactionID + " " + name + " " + sku + " " + category + " " + price + " " + quantity + " " + currencyCode);
	}
}

public enum GAEventCategories
{
	end_game_collect,
	end_game_score,
	end_game,
	home,
	tuto,
	resume_game,
	popup_achat,
	shop,
	settings,
	leaderboard,
	leaderboard_share,
	IAP
}

/// <summary>
/// Renaming a member changes the text that is logged.
/// </summary>
public enum GAEventActions
{
	life_gems_CurrentGame,
	highScore,
	multiplier,
	boosters,
	user_feedback,
	ship_Magn,
	level_difficulty,
	portion_crash,
	time_spent,
	coins_CurrentGame,
	score,
	rating_print,
	play,
	home,
	leaderboard,
	shop,
	settings,
	life_gems_time,
	life_gems_level,
	use_life_gems,
	advertising_revive,
	next,
	popup_core_no_coins,
	popup_magnet_no_coins,
	popup_score_no_coins,
	popup_shield_no_coins,
	popup_billing_booster,
	popup_booster_buy_icone,
	popup_billing_core,
	popup_core_buy,
	button,
	language,
	credits,
	privacy,
	tuto,
	sound_fx,
	music,
	facebook_connect,
	ranking,
	share,
	sharing_global,
	sharing_weekly,
	sharing_friends,
	advertising,
	magnet,
	multi,
	shield,
	life_gems,
	start,
	tutorialPlayed,
	buy_life_gems,
	dailygift,
	tutorialFinished,
	popup_proposed,
	buy_coins_from_endshop,
	cancelEndShop
}

public enum GAScreens
{
	home,
	new_hig_score,
	game_over,
	leaderboard_weekly,
	buy_booster,
	billing_coins,
	billing_life_gems,
	settings,
	facebook_connect,
	leaderboard_general,
	leaderboard_friends,
	advertising,
	in_game
}

public enum GACustomDim
{
	/// <summary>
	/// The explicit 1 is the number that SendCustomDim logs.
	/// </summary>
	FirstPurchaseDate = 1
}
