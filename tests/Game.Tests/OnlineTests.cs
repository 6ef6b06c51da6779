/*
 * Plays the game against a World's local server to check the daily gift, the weekly rewards, the
 * leaderboards, subscription and the Facebook rewards. Other players are created by posting
 * straight to the server with HttpClient, while the player acts through World.Tap on named
 * handlers. Relaunch restarts the game on the same saved data and server, so a new ClockOffset or
 * Clock takes effect at the next boot. Results are read back from GUIController's counters,
 * PlayerPrefs and the texts on screen, and through ServerBoard from the server's own answer.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OnlineTests {

	/// Another player on the server: an account and a score this week.
	static void OtherPlayer(World w, string name, int score, string facebookId = "") {
		using (HttpClient http = new HttpClient()) {
			string answer = http.PostAsync(w.Server.BaseUrl + "account/create", new FormUrlEncodedContent(new Dictionary<string, string> {
				{ "nickname", name }, { "email", name + "@mail.test" }, { "facebook_id", facebookId } })).Result.Content.ReadAsStringAsync().Result;
			string id = SimpleJSON.JSON.Parse(answer)["data"]["user_id"].Value;
			http.PostAsync(w.Server.BaseUrl + "score/set", new FormUrlEncodedContent(new Dictionary<string, string> {
				{ "user_id", id }, { "nickname", name }, { "score", score.ToString() }, { "facebook_id", facebookId } })).Wait();
		}
	}

	/// The server's global board as it answers the player.
	static SimpleJSON.JSONNode ServerBoard(World w) {
		// Asks for the rank of the current player id and returns data["1"]; callers read its "top"
		// list, whose first entry is the leading score.
		using (HttpClient http = new HttpClient()) {
			return SimpleJSON.JSON.Parse(http.PostAsync(w.Server.BaseUrl + "leaderboard/getrank", new FormUrlEncodedContent(new Dictionary<string, string> {
				{ "user_id", EditableValues.smartConfig.idPlayer } })).Result.Content.ReadAsStringAsync().Result)["data"]["1"];
		}
	}

	/// End of a run, revive declined: the subscription popup, filled in and confirmed.
	static void Subscribe(string name) {
		// Declining the revive opens the subscription popup. Two frames run after the confirmation
		// before any caller reads the account.
		World.Tap("GUIController.HUDReviveNoOnClick");
		GameLoader.playerInfo.subscribeNameInput.text = name;
		GameLoader.playerInfo.subscribeMailInput.text = name + "@mail.test";
		World.Tap("PlayerInfo.SubscribeConfirmOnClick");
		Engine.RunFrames(2);
	}

	/// <summary>
	/// Slot rows count from 0 at the top; e.g. Cell("globalRect", 2, "Player") reads
	/// GUIObject/globalRect/Slot2/Slot_Txt_Player.
	/// </summary>
	static string Cell(string board, int row, string cell) {
		return World.Text("GUIObject/" + board + "/Slot" + row + "/Slot_Txt_" + cell);
	}

	/// <summary>
	/// Texts are compared with the localized wording for the key, not with fixed strings.
	/// </summary>
	static string Words(string key) {
		return GameLoader.jr.ChooseText(key);
	}

	[Fact]
	public void DailyGiftGivesDayOneThenDayTwoAFullDayLater() {
		using (World w = new World()) {
			// On the first gift, declining the revive and closing the subscription shows the
			// revive-and-daily panel with 500 coins and the streak counter at 2; the gift button
			// then closes the panel.
			World.Tap("GUIController.HUDReviveNoOnClick");
			World.Tap("PlayerInfo.SubscribeCloseOnClick");
			Assert.True(GUIController.panelReviveAndDaily.activeSelf);
			Assert.Equal(500, GUIController.coins);
			Assert.Equal(2, PlayerPrefs.GetInt("ConsecutiveDay"));
			World.Tap("DailyGiftManager.OnClickEndScreenDailyGiftButton");
			Assert.False(GUIController.panelReviveAndDaily.activeSelf);

			// Thirty hours later falls within the consecutive window: the relaunched game adds
			// 1000 coins (500 to 1500) and the streak goes to 3.
			w.Server.ClockOffset = TimeSpan.FromHours(30);
			w.Relaunch();
			World.Tap("GUIController.EndScreenPrintScore");
			Assert.Equal(1500, GUIController.coins);
			Assert.Equal(3, PlayerPrefs.GetInt("ConsecutiveDay"));
			// The saved gift time is compared to the hour: Substring(0, 13) keeps "yyyy-MM-dd HH",
			// which is 4 + 1 + 2 + 1 + 2 + 1 + 2 = 13 characters.
			Assert.Equal(DateTime.Now.AddHours(30).ToString("yyyy-MM-dd HH"), PlayerPrefs.GetString("PlayerLastDailyGift").Substring(0, 13));
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void DailyGiftWaitsAFullDayAndRestartsTheStreakAfterTwo() {
		using (World w = new World()) {
			// Opening the end screen twice within the same hour pays only once, so the coins stay
			// at 500.
			World.Tap("GUIController.EndScreenPrintScore");
			World.Tap("DailyGiftManager.OnClickEndScreenDailyGiftButton");
			World.Tap("GUIController.EndScreenPrintScore");
			Assert.Equal(500, GUIController.coins);

			// At 20 hours a full day has not passed, so nothing is given and the streak stays at
			// 2. At 50 hours the window has been missed: the streak restarts at 1, the coins stay
			// at 500 and the gift time moves to the new clock.
			w.Server.ClockOffset = TimeSpan.FromHours(20);
			w.Relaunch();
			World.Tap("GUIController.EndScreenPrintScore");
			Assert.Equal(500, GUIController.coins);
			Assert.Equal(2, PlayerPrefs.GetInt("ConsecutiveDay"));

			w.Server.ClockOffset = TimeSpan.FromHours(50);
			w.Relaunch();
			World.Tap("GUIController.EndScreenPrintScore");
			Assert.Equal(500, GUIController.coins);
			Assert.Equal(1, PlayerPrefs.GetInt("ConsecutiveDay"));
			Assert.StartsWith(DateTime.Now.AddHours(50).ToString("yyyy-MM-dd HH"), PlayerPrefs.GetString("PlayerLastDailyGift"));
		}
	}

	[Fact]
	public void DailyGiftFifthDayGivesALifeGemAndStartsOver() {
		using (World w = new World()) {
			World.Tap("GUIController.EndScreenPrintScore");
			// Setting the streak to 5 makes the next gift the fifth day's. Twenty-five hours later
			// it pays one life gem and no coins beyond the first 500, and the streak goes back to
			// 1.
			PlayerPrefs.SetInt("ConsecutiveDay", 5);
			w.Server.ClockOffset = TimeSpan.FromHours(25);
			w.Relaunch();
			World.Tap("GUIController.EndScreenPrintScore");
			Assert.Equal(500, GUIController.coins);
			Assert.Equal(1, GUIController.lifeGems);
			Assert.Equal(1, PlayerPrefs.GetInt("ConsecutiveDay"));
			// The revive header is checked only after 150 frames have run.
			Engine.RunFrames(150);
			Assert.Equal("1", GUIController.reviveHeaderCore.text);
		}
	}

	[Fact]
	public void DailyGiftCountsHoursAcrossMonthsAndYears() {
		using (World w = new World()) {
			// Fixed clocks cross a year boundary: from 22:00 on 31 December to 23:00 on 1 January
			// is 25 hours, so the second day pays and the coins reach 1500.
			w.Server.Clock = () => new DateTime(2026, 12, 31, 22, 0, 0);
			w.Relaunch();
			World.Tap("GUIController.EndScreenPrintScore");
			w.Server.Clock = () => new DateTime(2027, 1, 1, 23, 0, 0);
			w.Relaunch();
			World.Tap("GUIController.EndScreenPrintScore");
			Assert.Equal(1500, GUIController.coins);

			// A month and a day later is no consecutive day.
			w.Server.Clock = () => new DateTime(2027, 2, 2, 23, 0, 0);
			w.Relaunch();
			// From 1 January to 2 February is 32 days, so nothing is paid and the streak goes back
			// to 1.
			World.Tap("GUIController.EndScreenPrintScore");
			Assert.Equal(1500, GUIController.coins);
			Assert.Equal(1, PlayerPrefs.GetInt("ConsecutiveDay"));
		}
	}

	[Fact]
	public void DailyGiftIsNotGivenWhenTheServerIsDown() {
		// With the server down no gift is paid, no gift time is saved and the end screen's score
		// panel is still shown.
		using (World w = new World(serverUp: false)) {
			World.Tap("GUIController.EndScreenPrintScore");
			Assert.Equal(0, GUIController.coins);
			Assert.Equal("", PlayerPrefs.GetString("PlayerLastDailyGift"));
			Assert.True(GUIController.endScreenPanelScore.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void WeeklyRewardIsGivenOnceFromLastWeeksRank() {
		using (World w = new World()) {
			// The saved high score is the score that subscribing puts on the server board for the
			// player.
			PlayerPrefs.SetInt("HighScores_score", 300);
			Subscribe("Ann");
			// Resetting the weekly board closes the week, so the next boot has a last-week rank to
			// reward; the coins are noted after the reset so that only the reward is measured.
			World.Tap("SmartConfigConnections.ResetWeeklyOnClick");
			int coins = GUIController.coins;

			w.Relaunch();
			Assert.True(GameLoader.guiController.popupWeeklyReward.activeSelf);
			Assert.Equal(coins + EditableValues.lbRewardDataGold, GUIController.coins);
			Assert.Equal(1, WeeklyRewards.rankLastWeekly);

			// A second relaunch shows no popup and leaves the coins unchanged, so each rank is
			// rewarded only once.
			w.Relaunch();
			Assert.False(GameLoader.guiController.popupWeeklyReward.activeSelf);
			Assert.Equal(coins + EditableValues.lbRewardDataGold, GUIController.coins);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void WeeklyRewardBelowThePodiumComesFromThePoolOfTheRankShare() {
		using (World w = new World()) {
			// Four players at 1000 put Ann's 300 in fifth place, and rank 5 is expected to pay
			// thirdPoolReward.
			foreach (string name in new[] { "Bob", "Cid", "Dan", "Eve" }) {
				OtherPlayer(w, name, 1000);
			}
			PlayerPrefs.SetInt("HighScores_score", 300);
			Subscribe("Ann");
			World.Tap("SmartConfigConnections.ResetWeeklyOnClick");
			int coins = GUIController.coins;
			w.Relaunch();
			Assert.Equal(5, WeeklyRewards.rankLastWeekly);
			Assert.Equal(coins + WeeklyRewards.thirdPoolReward, GUIController.coins);
		}
	}

	[Fact]
	public void LeaderboardsShowTheBoardsTheCountdownAndThePlayer() {
		using (World w = new World()) {
			// With the clock fixed, the weekly countdown is expected to read 4 days.
			w.Server.Clock = () => new DateTime(2026, 12, 16, 10, 0, 0);
			// Bob at 900 above and Cid at 100 below put Ann's 500 in the middle row of both
			// boards, slot 1.
			OtherPlayer(w, "Bob", 900, "FB2");
			OtherPlayer(w, "Cid", 100, "FB3");
			PlayerPrefs.SetInt("HighScores_score", 500);
			Subscribe("Ann");
			World.Tap("GUIController.LbState");
			Engine.RunFrames(2);
			Assert.True(GameLoader.guiController.weaklyPanel.activeSelf);
			Assert.False(EditableValues.smartConfig.lbManager.loaderPanel.activeSelf);
			Assert.Equal("4 " + Words("WeeklyPage_Txt_CountDownLabelDays"), EditableValues.smartConfig.countDown.text);
			Assert.Equal("Ann", Cell("weeklyRect", 1, "Player"));
			Assert.Equal("500 " + Scores.scoreWording, Cell("weeklyRect", 1, "Score"));
			Assert.Equal("Bob", Cell("globalRect", 0, "Player"));
			Assert.Equal("Cid", Cell("globalRect", 2, "Player"));
			LeaderBoardManager lb = EditableValues.smartConfig.lbManager;
			// The player's own row is highlighted: its text is black while the row above stays
			// white.
			Assert.True(lb.highLightGeneral.activeSelf);
			Assert.Equal(Color.black, lb.slotListGeneral[1].GetComponentInChildren<Text>().color);
			Assert.Equal(Color.white, lb.slotListGeneral[0].GetComponentInChildren<Text>().color);

			// With "FB3", Cid's id, passed to FriendsForTest, the friend board after connecting
			// holds Ann and then Cid by score; Bob, whose id is not passed, is absent.
			FB.FriendsForTest("FB3");
			World.Tap("GUIController.MMFaceBookConnectOnClick");
			Engine.RunFrames(4);
			Assert.False(GameLoader.guiController.panelFbConnectLb.activeSelf);
			Assert.True(GameLoader.guiController.friendRankPanel.activeSelf);
			Assert.Equal("Ann", Cell("fbRect", 0, "Name"));
			Assert.Equal("Cid", Cell("fbRect", 1, "Name"));
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void LeaderboardShowsTheErrorWhenTheServerIsDown() {
		using (World w = new World(serverUp: false)) {
			// With the server down the leaderboard shows the localized no-internet error and hides
			// the loader panel.
			World.Tap("GUIController.LbState");
			Engine.RunFrames(2);
			Assert.Equal(Words("Error_NoInternetLeaderboard"), EditableValues.smartConfig.errorLeaderboard.text);
			Assert.True(EditableValues.smartConfig.errorLeaderboard.gameObject.activeSelf);
			Assert.False(EditableValues.smartConfig.lbManager.loaderPanel.activeSelf);
		}
	}

	[Fact]
	public void SubscriptionCreatesTheAccountAndRunScoresArePushed() {
		using (World w = new World()) {
			// Subscribing sends 700 as the player's score, and the server board must show it with
			// the nickname.
			PlayerPrefs.SetInt("HighScores_score", 700);
			World.Tap("GUIController.HUDReviveNoOnClick");
			Assert.True(GameLoader.playerInfo.subscribePopup.activeSelf);
			Subscribe("Ann");
			Assert.False(GameLoader.playerInfo.subscribePopup.activeSelf);
			Assert.Equal(1, SmartConfigConnections.isSubscribe);
			Assert.Equal("Ann", GameLoader.playerInfo.mmNameLabel.text);
			Assert.Equal("700", ServerBoard(w)["top"][0]["score"].Value);
			Assert.Equal("Ann", ServerBoard(w)["top"][0]["nickname"].Value);

			// a run's end pushes its score
			World.Tap("CollisionHandler.SendScoreToSmartConfig", "4321");
			Assert.Equal(EditableValues.smartConfig.idPlayer, ServerBoard(w)["top"][0]["user_id"].Value);
			Assert.Equal("4321", ServerBoard(w)["top"][0]["score"].Value);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void SubscribingWithAKnownMailJoinsTheExistingAccount() {
		using (World w = new World()) {
			// Bob's account is created first and Ann's second. Subscribing as Ann sends the same
			// mail, and the player is expected to join Ann's existing id "2".
			OtherPlayer(w, "Bob", 100);
			OtherPlayer(w, "Ann", 200);
			Subscribe("Ann");
			Assert.Equal("2", EditableValues.smartConfig.idPlayer);
			Assert.Equal(1, SmartConfigConnections.isSubscribe);
		}
	}

	[Fact]
	public void FacebookConnectPaysOnceAndSharesPay() {
		using (World w = new World()) {
			// Connecting subscribes the player with Facebook data and pays the connect reward onto
			// zero coins, so the coins equal the reward exactly.
			World.Tap("GUIController.MMFaceBookConnectOnClick");
			Engine.RunFrames(2);
			Assert.True(FBManager.connectedToFbThisSession);
			Assert.False(GameLoader.guiController.fbConnectButton.activeSelf);
			Assert.Equal(FBManager.rewardForFacebookConnect, GUIController.coins);
			Assert.Equal(1, SmartConfigConnections.isSubscribe);
			Assert.Equal(1, PlayerInfo.isSubscribeWithFbData);

			// end screen share
			World.Tap("GUIController.FBShowSharePopup", "0");
			Assert.True(GameLoader.guiController.popupFBShare.activeSelf);
			World.Tap("GUIController.FBShareShareOnClick");
			Engine.RunFrames(1);
			Assert.False(GameLoader.guiController.popupFBShare.activeSelf);
			Assert.Equal(FBManager.rewardForFacebookConnect + FBManager.rewardForFacebookShare, GUIController.coins);
			// leaderboard share
			World.Tap("GUIController.LBFbShareScoreOnClick");
			Engine.RunFrames(1);
			Assert.True(GameLoader.guiController.popupFBShareConfirm.activeSelf);
			Assert.Equal(FBManager.rewardForFacebookConnect + 2 * FBManager.rewardForFacebookShare, GUIController.coins);

			// After a relaunch a second connect pays nothing more, so the coins stay as they were.
			w.Relaunch();
			World.Tap("GUIController.MMFaceBookConnectOnClick");
			Engine.RunFrames(2);
			Assert.True(FBManager.connectedToFbThisSession);
			Assert.Equal(FBManager.rewardForFacebookConnect + 2 * FBManager.rewardForFacebookShare, GUIController.coins);
			Assert.Empty(Engine.Exceptions);
		}
	}
}
