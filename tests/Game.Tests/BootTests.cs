/*
 * Boots a World for each test and checks what the game shows and stores at startup: saved totals
 * and language on the main menu, how a downloaded, bad or saved conf.json is chosen against
 * conf_base.json, music and sound sources, scheduled reminders, and analytics events. PlayerPrefs
 * or files can be prepared in the World's setup hook before boot, through Saved or a direct hook.
 * Logged captures Debug.Log output, and Tips reads StartVideo's private tip lists by reflection so
 * a displayed tip can be matched against its language's list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BootTests {

	/// A world whose PlayerPrefs hold what `save` writes before it boots.
	public static World Saved(Action save, bool serverUp = true) {
		// The setup hook receives the data folder d. The engine is reset there before save runs,
		// and PlayerPrefs.Save follows so the written values are stored before the world boots.
		return new World(serverUp, d => { Engine.Reset(d); save(); PlayerPrefs.Save(); });
	}

	/// Debug.Log lines written while `run` runs.
	public static List<string> Logged(Action run) {
		List<string> log = new List<string>();
		// Each Debug.Log line goes into the list while run executes.
		Engine.LogSink = log.Add;
		try {
			run();
		} finally {
			// The finally restores the console sink even if run throws, so later tests log to the
			// console again.
			Engine.LogSink = Console.WriteLine;
		}
		return log;
	}

	static string ConfBase {
		// Read from the test output folder; several tests compare config values or the written
		// conf.json text against this file.
		get { return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/Plugins/StreamLanguage/conf_base.json")); }
	}

	static string[] Tips(string field) {
		// The field is looked up by name on the scene's StartVideo. A wrong name makes GetField
		// return null, and GetValue then throws NullReferenceException.
		return (string[])typeof(StartVideo).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(UnityEngine.Object.FindObjectOfType<StartVideo>());
	}

	[Fact]
	public void BootShowsTheMainMenuWithTheSavedTotals() {
		// These totals and the German language are written before boot, so the menu must show them
		// without any further input.
		using (World world = Saved(() => {
			PlayerPrefs.SetInt("Coins", 1234);
			PlayerPrefs.SetInt("Gems", 7);
			PlayerPrefs.SetInt("HighScores_score", 5000);
			PlayerPrefs.SetString("Language", "German");
		})) {
			Assert.Empty(Engine.Exceptions);
			// The shown tip only has to be one entry of the German list, not a particular one.
			Assert.Contains(World.Text("StartVideo/tipsAndTricks"), Tips("tipsAndTricksDEUTCH"));
			Assert.Equal("LOADING 100 %", World.Text("StartVideo/percentDebug"));
			Assert.True(GameLoader.wsCall);
			Assert.Equal("1234", World.Text("GUIObject/coinsCounter"));
			Assert.Equal("7", World.Text("GUIObject/lifeGemsCounter"));
			// German formats the score with a "Pkt." suffix, where the English default in
			// FirstRunWithoutServerAppliesConfBase gives "0 pts".
			Assert.Equal("5000 Pkt.", World.Text("GUIObject/mmScore"));
			Assert.Equal("Schutzschild", PWManager.boost_shield_name);
		}
	}

	[Fact]
	public void ADownloadedConfigThatFailsToParseIsReplacedByThePreviousVersion() {
		using (World world = new World()) {
			// The edit changes one valid value (lowPassFilterFactor 0.2 to 0.5) and breaks another
			// (stepToSugest 5 to the string "five").
			EditableValues.EditConfig(ConfBase.Replace("\"lowPassFilterFactor\": 0.2,", "\"lowPassFilterFactor\": 0.5,").Replace("\"stepToSugest\": 5,", "\"stepToSugest\": \"five\","));
			Assert.True(Engine.RunUntil(() => GameLoader.wsCall, 100));
			// Both values stay at conf_base's 0.2 and 5, so the valid change is dropped with the
			// broken one: the whole edited config is replaced, not just the bad field.
			Assert.Equal(0.2f, TubeAndGyro.lowPassFilterFactor);
			Assert.Equal(5, SugestRatting.stepToSugest);
		}
	}

	[Fact]
	public void FirstRunWithoutServerAppliesConfBase() {
		// No server and no saved conf.json, so the game falls back to conf_base.json.
		using (World world = new World(serverUp: false)) {
			Assert.Empty(Engine.Exceptions);
			Assert.True(GameLoader.wsCall);
			Assert.Equal("1", SmartConfigConnections.versionConfig);
			Assert.Equal(60f, TubeAndGyro.shipSpeed);
			// The fallback is written to the data folder unchanged, byte for byte equal to
			// conf_base.
			Assert.Equal(ConfBase, File.ReadAllText(Path.Combine(world.DataPath, "conf.json")));
			Assert.Equal("English", PlayerPrefs.GetString("Language"));
			Assert.Equal("0 pts", World.Text("GUIObject/mmScore"));
		}
	}

	[Fact]
	public void WithoutServerTheSavedConfigWinsOverConfBase() {
		// The saved copy differs from conf_base only in shipSpeed (77 instead of 60) and version
		// ("7" instead of "1"), so each assert below can tell which file was used.
		string saved = ConfBase.Replace("\"shipSpeed\": 60.0", "\"shipSpeed\": 77.0").Replace("\"version\": \"1\"", "\"version\": \"7\"");
		// The setup hook writes conf.json into the data folder before boot.
		using (World world = new World(false, d => File.WriteAllText(Path.Combine(d, "conf.json"), saved))) {
			Assert.Empty(Engine.Exceptions);
			Assert.Equal(77f, TubeAndGyro.shipSpeed);
			Assert.Equal("7", SmartConfigConnections.versionConfig);
			// The saved file is left as it was, not overwritten by conf_base.
			Assert.Equal(saved, File.ReadAllText(Path.Combine(world.DataPath, "conf.json")));
		}
	}

	[Fact]
	public void TheTipFollowsTheBrazilianChoice() {
		using (World world = Saved(() => PlayerPrefs.SetString("Language", "PortugueseBR"))) {
			Assert.Contains(World.Text("StartVideo/tipsAndTricks"), Tips("tipsAndTricksPORT"));
			Assert.Equal("Escudo", PWManager.boost_shield_name);
		}
	}

	[Fact]
	public void MusicAndSoundsFollowTheStateAndTheirToggles() {
		using (World world = new World()) {
			// Music plays from the AudioSource on GUIObject, and its clip name follows
			// MusicManager.State at once, with no frame stepped.
			AudioSource music = GameObject.Find("GUIObject").GetComponent<AudioSource>();
			Assert.True(music.isPlaying);
			Assert.Equal("Menu", music.clip.name);
			MusicManager.State = MusicState.Game;
			Assert.Equal("Game", music.clip.name);
			MusicManager.State = MusicState.HighScore;
			Assert.Equal("HighScore", music.clip.name);
			MusicManager.SetEnabled(false);
			// Unlike the clip switch, stopping after SetEnabled(false) is only seen after a frame.
			Engine.Step();
			Assert.False(music.isPlaying);

			// A sound effect adds its own AudioSource, found as the last one. After 60 frames it
			// is gone, so the count returns to this value.
			int sources = GameObject.Find("GUIObject").GetComponents<AudioSource>().Length;
			SoundManager.PlaySound(GameSounds.MenuBtnClick);
			AudioSource click = GameObject.Find("GUIObject").GetComponents<AudioSource>().Last();
			Assert.Equal("MenuBtnClick", click.clip.name);
			Assert.True(click.isPlaying);
			Engine.RunFrames(60);
			Assert.Equal(sources, GameObject.Find("GUIObject").GetComponents<AudioSource>().Length);
			SoundManager.IsHoveringEnabled = true;
			Assert.True(SoundManager.IsHoveringEnabled);
			// With sounds disabled, PlaySound adds no source at all.
			SoundManager.SetEnabled(false);
			SoundManager.PlaySound(GameSounds.MenuBtnClick);
			Assert.Equal(sources, GameObject.Find("GUIObject").GetComponents<AudioSource>().Length);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void TheNearWallLoopStopsWithTheSoundAndTheRoarRestartsWholeAtHome() {
		using (World world = new World()) {
			World.StartRun(); // the start tap began the roar's pitch rise and fade
			GameObject gui = GameObject.Find("GUIObject");
			// The near-wall sound is the looping source whose clip is NearWall.
			AudioSource nearWall = gui.GetComponents<AudioSource>().First(s => s.loop && s.clip.name == "NearWall");
			RaycastTrigger.SetRayStartTrigger(true);
			Engine.Step();
			Assert.True(nearWall.isPlaying);
			// Disabling sounds stops the loop at once, but re-enabling only restarts it after a
			// Step.
			SoundManager.SetEnabled(false);
			Assert.False(nearWall.isPlaying);
			SoundManager.SetEnabled(true);
			Engine.Step();
			Assert.True(nearWall.isPlaying);

			// home before the roar's seven seconds are over
			World.FrontHit();
			Assert.True(Engine.RunUntil(() => GUIController.revivePopup.activeInHierarchy, 200));
			World.Tap("GUIController.HUDReviveNoOnClickBtn");
			World.Tap("GUIController.EndScreenHome");
			Engine.RunFrames(150);
			// After going home, the roar source is expected to be playing whole again at pitch 1.2
			// and volume 0.3, not left at the values of the interrupted rise and fade.
			AudioSource roar = gui.GetComponents<AudioSource>().First(s => s.clip.name == "shipRoar");
			Assert.True(roar.isPlaying);
			Assert.Equal(1.2f, roar.pitch);
			Assert.Equal(0.3f, roar.volume);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void ThreeRemindersAreScheduledInTheSavedLanguage() {
		using (World world = Saved(() => PlayerPrefs.SetString("Language", "French"))) {
			// Reminders are expected with ids 0, 1 and 2, on the days 1, 3 and 7 after today, each
			// at 20:00.
			List<UTNotifications.ScheduledNotification> sent = UTNotifications.Manager.Instance.Scheduled;
			Assert.Equal(new[] { 0, 1, 2 }, sent.Select(n => n.id));
			Assert.Equal(new[] { 1, 3, 7 }, sent.Select(n => (n.triggerAt.Date - DateTime.Today).Days));
			Assert.All(sent, n => Assert.Equal(new TimeSpan(20, 0, 0), n.triggerAt.TimeOfDay));
			string french = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/Plugins/StreamLanguage/Languages/French.json"));
			// Each title and text must occur as a quoted JSON string in French.json, which ties
			// them to the saved language.
			Assert.All(sent, n => Assert.Contains("\"" + n.title + "\"", french));
			Assert.All(sent, n => Assert.Contains("\"" + n.text + "\"", french));
		}
	}

	[Fact]
	public void AnalyticsAndAttributionRecordTheSessionAndTheSignIn() {
		World world = null;
		// The world is created inside Logged so its boot logging is captured. The using below
		// still disposes it.
		List<string> log = Logged(() => world = new World());
		using (world) {
			Assert.Contains("GA screen home", log);
			// The boot records exactly two measured events, in order: a session, then the install
			// ID.
			Assert.Equal(new[] { "session", MATScript.installID }, MATSDK.MATBinding.Measured.Select(e => e.name));
			Assert.Equal(MATScript.packageName, MATSDK.MATBinding.PackageName);
			Assert.Equal("Player", PlayerPrefs.GetString(SocialCrossPlateformsConnect.pPrefKeyPlayerName));
			Assert.Equal("Player", PlayerInfo.userDrasarexTempName);
			Assert.Contains("Init sucess IAP ", log);

			// A pause followed by a resume must measure one more session, giving two in all.
			Engine.Pause(true);
			Engine.Pause(false);
			Assert.Equal(2, MATSDK.MATBinding.Measured.Count(e => e.name == "session"));

			// The next purchase is made to succeed. Three frames are then run so that the purchase
			// callbacks reach the analytics.
			Prime31.GoogleIAB.PayNextPurchaseForTest();
			log = Logged(() => { Store.Buy("coins.pack3"); Engine.RunFrames(3); });
			MATSDK.MATEvent purchase = MATSDK.MATBinding.Measured.Last();
			Assert.Equal("purchase", purchase.name);
			Assert.Equal(MATScript.caisseDeCoinsPrice, purchase.revenue);
			Assert.Equal(MATScript.caisseDeCoinsID, purchase.contentId);
			Assert.Contains(log, l => l.StartsWith("GA event IAP coin"));
			Assert.Empty(Engine.Exceptions);
		}
	}
}
