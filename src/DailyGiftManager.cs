/*
 * Runs a daily gift streak on the end-of-game screen. CheckPlayerLastDailyGift compares the stored
 * last-gift time with timeServer and sets needDailyGift, then CheckRewardList fills the static
 * reward list and lays out the popup slots. ShowEndScreenDailyGiftPopup reads that flag later.
 * When a gift is due, it credits coins or life gems for the current streak day, plays the day's
 * animation, advances the stored streak and has Update count the header label up to the new
 * balance. State is shared through static fields and the PlayerPrefs keys "ConsecutiveDay" and
 * "PlayerLastDailyGift".
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Networking;
using DRASAREX;

public class DailyGiftManager : MonoBehaviour
{
	public static DailyGiftManager instance;

	/// <summary>
	/// Pairs a reward type string, mapped by GetRewardType, with the amount credited.
	/// </summary>
	public struct Reward
	{
		public string rewardType;
		public int rewardCount;

		public Reward(string type, int count)
		{
			rewardType = type;
			rewardCount = count;
		}
	}

	public enum ERewardType
	{
		coin = 0,
		lifeGem,
		unknown
	}

	private delegate void LoadPictureCallback(Texture2D texture);

	/// <summary>
	/// Set by WaitAnimEndAndIncrementCoins once the reward animation has had time to play, and
	/// cleared by Update when lerpFactor reaches 1; while it is set, Update rewrites the header
	/// label every frame.
	/// </summary>
	private bool needUpdateHeaderCoins;
	private float timeToLerp = 1f;
	private float lerpFactor;

	private int lerpStartReward;
	private int lerpWantedReward;
	private bool lerpIsLifeGem;

	/// <summary>
	/// Slot icons: InitDailygiftPopup uses index 0 for coin rewards and index 1 for life-gem
	/// rewards.
	/// </summary>
	public List<Sprite> dailyGiftImg = new List<Sprite>();

	private GUIController gc;

	/// <summary>
	/// Static and filled only while empty, so the first CheckRewardList call fixes the rewards
	/// until ResetRewardList clears them; index n holds the reward for streak day n+1.
	/// </summary>
	public static List<Reward> rewardList = new List<Reward>();

	/// <summary>
	/// Parsed by CheckPlayerLastDailyGift and saved as the last-gift time by
	/// SetPlayerLastDailyGift, so it must hold a time string before either runs.
	/// </summary>
	public static string timeServer = string.Empty;

	public static int minDailyGiftHour = 24;
	// 최대 2일? ( 48시간 : 접속하고 2시간 2시간 + 활성화 24시간 + 비활성화 24시간 )
	public static int maxDailyGiftHour = 48;
	// 최대 영원히가 아니라 5일이기 때문에...
	public static int maxDailyGiftCount = 5;
	private bool needDailyGift;

	private bool dailyGiftInit;

	private Sprite dailyGiftPopupCurrentDaySprite;

	void Start()
	{
		instance = this;

		if(GameLoader.CheckInternetConnection() == true)
		{
			gc = GetComponent<GUIController>();

			StartCoroutine(EditableValues.smartConfig.GetDateTime());
		}
	}

	void Update()
	{
		if(needUpdateHeaderCoins == true)
		{
			lerpFactor += Time.deltaTime / timeToLerp;

			// Mathf.Lerp clamps the factor to 1, so the last frame shows exactly the target; for
			// example, 1000 to 1500 at factor 0.5 shows 1250.
			int newValue = (int)Mathf.Lerp(lerpStartReward, lerpWantedReward, lerpFactor);

			(lerpIsLifeGem ? GUIController.reviveHeaderCore : GUIController.reviveHeaderCoins).text = newValue.ToString();

			if(lerpFactor >= 1)
			{
				needUpdateHeaderCoins = false;
			}
		}
	}

	public void CheckRewardList()
	{
		// 가져온 데이터가 없는 경우라면...? 
		if(rewardList.Count == 0)
		{
			// A stored list is read back with the stored count, which also replaces
			// maxDailyGiftCount and so the point where the streak wraps; a missing count gives 0
			// and an empty list.
			if(PlayerPrefs.HasKey("dailyGiftKey0") == true)
			{
				maxDailyGiftCount = PlayerPrefs.GetInt("maxDailyGiftCount", 0);

				for(int ii = 0; ii < maxDailyGiftCount; ii++)
				{
					DailyGiftManager.AddRewardToList(PlayerPrefs.GetString("dailyGiftKey" + ii, string.Empty), PlayerPrefs.GetInt("dailyGiftValue" + ii, 0));
				}
			}
			else
			{
				// Without stored data, five default rewards are used, matching the default
				// maxDailyGiftCount of 5.
				DailyGiftManager.AddRewardToList("Coins", 500);
				DailyGiftManager.AddRewardToList("Coins", 1000);
				DailyGiftManager.AddRewardToList("Coins", 2000);
				DailyGiftManager.AddRewardToList("Coins", 5000);
				DailyGiftManager.AddRewardToList("LifeGems", 1);
			}
            InitDailygiftPopup();
		}
	}

	public static void AddRewardToList(string rewardType, int rewardCount)
	{
		rewardList.Add(new DailyGiftManager.Reward(rewardType, rewardCount));
	}

	public static void ResetRewardList()
	{
		rewardList.Clear();
	}

	/// <summary>
	/// Matching is exact and case-sensitive; any other string yields unknown, which callers neither
	/// credit nor give an icon.
	/// </summary>
	public ERewardType GetRewardType(string reward)
	{
		switch(reward)
		{
		case "Coins":
		{
			return ERewardType.coin;
		}
		case "LifeGems":
		{
			return ERewardType.lifeGem;
		}
		default:
		{
			return ERewardType.unknown;
		}
		}
	}

	/// <summary>
	/// Showing the gift panel hides the score panel, and hiding it shows the score panel again.
	/// </summary>
	private void ActiveDailyGiftPanel(bool active = true)
	{
		GUIController.panelReviveAndDaily.SetActive(active);
		GUIController.panelReviveAndDaily.transform.GetChild(1).gameObject.SetActive(active);
		GUIController.endScreenPanelScore.SetActive(!active);
	}

	/// <summary>
	/// consecutiveDay is 1-based and must lie within 1 to rewardList.Count, because it indexes both
	/// the list and the animator's clips. The clip at the same index sets how long the header waits
	/// before counting up.
	/// </summary>
	public void ShowEndScreenDailyGiftPopup(int consecutiveDay)
	{
		if(needDailyGift == true && rewardList.Count != 0)
		{
			int whatDailyIndex = consecutiveDay - 1;

			int rewardCoins = rewardList[whatDailyIndex].rewardCount;
			string rewardType = rewardList[whatDailyIndex].rewardType;

			ActiveDailyGiftPanel();

			Transform dailyTf = GUIController.panelReviveAndDaily.transform.GetChild(1).GetChild(1);

			Animator anim = dailyTf.GetComponent<Animator>();
			anim.SetInteger("whitchDaily", whatDailyIndex);

			float waitToIncrementCoinsTime = anim.runtimeAnimatorController.animationClips[whatDailyIndex].length;

			StartCoroutine(WaitAnimEndAndIncrementCoins(waitToIncrementCoinsTime, rewardCoins, rewardType));

			Text title = dailyTf.GetChild(0).GetChild(0).GetComponent<Text>();
			Text subTitle = dailyTf.GetChild(1).GetComponent<Text>();

			title.text = title.text + " " + consecutiveDay.ToString();

			// For example, 500 and "Coins" give "500 coins" in place of the {value} placeholder.
			string reward = rewardCoins + " " + rewardType.ToLower();
			subTitle.text = subTitle.text.ReplaceKeyInString("{value}", reward);

			SetPlayerLastDailyGift();

			switch(GetRewardType(rewardType))
			{
			case ERewardType.coin:
			{
				GUIController.coins += rewardCoins;
				break;
			}
			case ERewardType.lifeGem:
			{
				GUIController.lifeGems += rewardCoins;
				break;
			}
			}

			GAManager.SendEvent(GAEventCategories.end_game, GAEventActions.dailygift, consecutiveDay.ToString(), 1L);

			// The stored streak day advances and wraps: with a maximum of 5, day 5 becomes 6 and
			// then 1.
			consecutiveDay++;
			if(consecutiveDay > maxDailyGiftCount)
			{
				consecutiveDay = 1;
			}
			PlayerPrefs.SetInt("ConsecutiveDay", consecutiveDay);

			// Closes the popup after 10 seconds unless the button has already done so.
			StartCoroutine(WaitToClose());
		}
		else
		{
			// No gift is due, so the score panel is shown directly.
			GUIController.incrementValues = true;
			GUIController.endScreenPanelScore.SetActive(true);
		}
	}

	private IEnumerator WaitAnimEndAndIncrementCoins(float timeToWait, int rewardCoins, string rewardType)
	{
		lerpIsLifeGem = GetRewardType(rewardType) == ERewardType.lifeGem;
		switch(GetRewardType(rewardType))
		{
		case ERewardType.coin:
		{
			lerpStartReward = GUIController.coins;
			break;
		}
		case ERewardType.lifeGem:
		{
			lerpStartReward = GUIController.lifeGems;
			break;
		}
		}

		// Start and target are taken before the wait, before the caller adds the currency: the
		// start is the old balance and the target the new one.
		lerpWantedReward = lerpStartReward + rewardCoins;

		// After the clip length, Update takes over and counts over timeToLerp seconds.
		yield return new WaitForSeconds(timeToWait);

		lerpFactor = 0;
		needUpdateHeaderCoins = true;
	}

	public void InitDailygiftPopup()
	{
		int coinCount = 0;
		int lifeGemCount = 0;

		int whatDailyIndex = PlayerPrefs.GetInt("ConsecutiveDay", 1);

		Transform dailyTf = GUIController.panelReviveAndDaily.transform.GetChild(1).GetChild(1);

		int startChildIndex = 2;

		// Slots are the children from index 2 up to, but not including, the last child, and slot k
		// shows rewardList[k]. For example, 8 children give slots 2 to 6 and need at least 5
		// rewards.
		for(int ii = startChildIndex, jj = 0; ii < dailyTf.childCount - 1; ii++, jj++)
		{
			Transform tf = dailyTf.GetChild(ii).GetChild(0);

			switch(GetRewardType(rewardList[jj].rewardType))
			{
			case ERewardType.coin:
			{
				tf.GetChild(1).GetComponent<Image>().sprite = dailyGiftImg[0];
				coinCount++;
				break;
			}
			case ERewardType.lifeGem:
			{
				tf.GetChild(1).GetComponent<Image>().sprite = dailyGiftImg[1];
				lifeGemCount++;
				break;
			}
			}

			Text txtReward = tf.GetChild(2).GetComponent<Text>();
			DailyGiftManager.Reward rewardInfo = rewardList[jj];
			txtReward.text = rewardInfo.rewardCount.ToString();
		}
	}

	public void CheckPlayerLastDailyGift()
	{
		string lastDate = PlayerPrefs.GetString("PlayerLastDailyGift");

		// A missing key returns an empty string, which counts as never having had a gift, so the
		// first gift is due at once.
		if(lastDate == string.Empty)
		{
			needDailyGift = true;
		}
		else
		{
			// Both strings must hold year, month, day and hour starting at characters 0, 5, 8 and
			// 11; minutes are ignored.
			int lastYear = int.Parse(lastDate.Substring(0, 4));
			int lastMonth = int.Parse(lastDate.Substring(5, 2));
			int lastDay = int.Parse(lastDate.Substring(8, 2));
			int lastHour = int.Parse(lastDate.Substring(11, 2));

			string timeStr = DailyGiftManager.timeServer;
			int currentYear = int.Parse(timeStr.Substring(0, 4));
			int currentMonth = int.Parse(timeStr.Substring(5, 2));
			int currentDay = int.Parse(timeStr.Substring(8, 2));
			int currentHour = int.Parse(timeStr.Substring(11, 2));

			// Hours are compared in widening stages: day+hour first, then months, then years are
			// added only if the narrower sum does not show current ahead of last, or the wider
			// units differ. Example: last 31st 22h = 766, current 1st 10h = 34, so months are added next.
			lastHour += ConvertDayToHour(lastDay);
			currentHour += ConvertDayToHour(currentDay);
			// A difference of zero or less, or another month, at this stage falls through to the
			// wider comparison rather than being judged here.
			if(lastMonth == currentMonth && lastYear == currentYear && CanCompareHour(lastHour, currentHour) == true)
			{
				CompareHour(lastHour, currentHour);
			}
			else
			{
				lastHour += ConvertMonthToHour(lastMonth, lastYear);
				currentHour += ConvertMonthToHour(currentMonth, currentYear);
				if(lastYear == currentYear && CanCompareHour(lastHour, currentHour) == true)
				{
					CompareHour(lastHour, currentHour);
				}
				else
				{
					lastHour += ConvertYearToHour(lastYear);
					currentHour += ConvertYearToHour(currentYear);
					CompareHour(lastHour, currentHour);
				}
			}
		}

		// The reward list is loaded after needDailyGift is decided, whichever branch ran.
		CheckRewardList();
	}

	private int ConvertDayToHour(int day)
	{
		return day * 24;
	}

	private int ConvertMonthToHour(int month, int year)
	{
		int hour = 0;

		// Counts the full months before the given one, leap years included: March 2024 gives (31 +
		// 29) × 24 = 1440.
		for(int ii = 1; ii < month; ii++)
		{
			hour += DateTime.DaysInMonth(year, ii) * 24;
		}
		
		return hour;
	}

	private int ConvertYearToHour(int year)
	{
		// Counts the days from 1 January of year 1 to 1 January of the given year; for 2024 that
		// is 738,885 days, or 17,733,240 hours, well within int.
		int days = (int)(new DateTime(year, 1, 1) - DateTime.MinValue).TotalDays;

		return days * 24;
	}

	private bool CanCompareHour(int lastHour, int currentHour)
	{
		int elapsedHours = currentHour - lastHour;

		if(elapsedHours > 0)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Under 24 hours nothing changes, and 24 to 48 makes a gift due. Beyond 48 the streak restarts
	/// at day 1 with no gift this time, and now becomes the new last-gift time. For example, 30
	/// hours gives a gift and 50 hours a reset.
	/// </summary>
	private void CompareHour(int lastHour, int currentHour)
	{
		int elapsedTime = currentHour - lastHour;

		if(elapsedTime >= minDailyGiftHour && elapsedTime <= maxDailyGiftHour)
		{
			needDailyGift = true;
		}

		if(elapsedTime > maxDailyGiftHour)
		{
			ResetConsecutiveDay();
		}
	}

	private void ResetConsecutiveDay()
	{
		PlayerPrefs.SetInt("ConsecutiveDay", 1);

		SetPlayerLastDailyGift();
	}

	public void SetPlayerLastDailyGift()
	{
		PlayerPrefs.SetString("PlayerLastDailyGift", timeServer);
	}

	public bool IsWaitingDailyGift()
	{
		return needDailyGift;
	}

	/// <summary>
	/// Acts only while a gift is pending, so when both the button and WaitToClose call it, only the
	/// first call has an effect. The header's animated coin text is copied to the total label
	/// before the panel hides.
	/// </summary>
	public void OnClickEndScreenDailyGiftButton()
	{
		if(needDailyGift == true)
		{
			GUIController.incrementValues = true;

			GUIController.totalCoinsLabel.GetComponent<Text>().text = GUIController.reviveHeaderCoins.text;

			ActiveDailyGiftPanel(false);

			needDailyGift = false;
		}
	}

	public IEnumerator WaitToClose()
	{
		yield return new WaitForSeconds(10);

		OnClickEndScreenDailyGiftButton();
	}
}
