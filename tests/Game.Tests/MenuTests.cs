/*
 * Drives the main menu through the GUI controller's handlers and checks which screens and panels
 * end up active, what the log records, and which choices are stored in PlayerPrefs. Each test
 * builds a World in a using block and acts through Select (SelectMenu plus one engine step) or
 * World.Tap with a handler name. Each test except ASecondCloseTapDuringTheSlideIsIgnored and
 * TheCoinShopOfflineShowsTheNoticeInsteadOfThePacks ends by asserting that Engine.Exceptions is
 * empty. Closing a screen plays a slide, so the tests run enough frames for ScreenSlideOutRight to
 * finish before they check that the screen is off.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests {

	/// <summary>
	/// Read on each use, so every access sees the controller held by GameLoader for the World that
	/// is alive now, not one from an earlier test.
	/// </summary>
	static GUIController Gui {
		get { return GameLoader.guiController; }
	}

	/// A main-menu button tapped: SelectMenu gets the button's object, as its onClick passes it.
	static List<string> Select(Object button) {
		// The single Step lets whatever the selection leaves for the next frame run before the log
		// is returned, so the asserts see its effects.
		return BootTests.Logged(() => { Gui.SelectMenu(button); Engine.Step(); });
	}

	/// <summary>
	/// The argument is appended under the booster list, so callers pass the rest of the path from
	/// the entry down to the Text, e.g.
	/// "Shield_/Shield_Btn_ShieldUpgradeBtn_/ShieldUpgradeBtn_Txt_ShieldUpgradeBtnLabel".
	/// </summary>
	static string Booster(string path) {
		// The shop is closed (inactive), so the label is reached from the canvas as the screen would show it once open.
		return GUIController.canvasHome.transform.Find("MainMenu_Panel_Shop_/Shop_Panel_ShopBooster_/ShopBooster_Panel_ScrollRect_/ScrollRect_Panel_BoosterList_/BoosterList_Panel_" + path).GetComponent<Text>().text;
	}

	[Fact]
	public void MenuNavigationOpensEachScreenAndClosesItWithTheSlide() {
		using (World world = new World()) {
			// Opening the shop shows the bonus panel as its first tab and hides the start button.
			List<string> log = Select(Gui.mmShopBtn.gameObject);
			Assert.True(Gui.shopScreen.activeSelf);
			Assert.True(Gui.shopBonusPanel.activeSelf);
			Assert.False(Gui.startBtn.activeSelf);
			Assert.Contains("GA screen buy_booster", log);

			Select(Gui.mmOptionsBtn.gameObject);
			Assert.True(Gui.optionScreen.activeSelf);
			Assert.False(Gui.shopScreen.activeSelf);

			log = Select(Gui.mmLbBtn.gameObject);
			Assert.True(Gui.leaderBoardScreen.activeSelf);
			Assert.False(Gui.optionScreen.activeSelf);
			Assert.Contains("GA event home leaderboard leaderboard menu 0", log);

			Select(Gui.mmHomeBtn.gameObject);
			Assert.False(Gui.leaderBoardScreen.activeSelf);
			Assert.True(Gui.startBtn.activeSelf);

			// SelectMenu is handed new objects that carry only the header buttons' names, so the
			// panel switch it makes can depend on the name alone; each shop tab hides the one
			// shown before it.
			Select(new GameObject("Header_Btn_CoinsShop"));
			Assert.True(Gui.shopCoinPanel.activeSelf);
			Assert.False(Gui.shopBonusPanel.activeSelf);
			Select(new GameObject("Header_Btn_GemShop"));
			Assert.True(Gui.shopCorePanel.activeSelf);
			Assert.False(Gui.shopCoinPanel.activeSelf);

			World.Tap("GUIController.ShopMainMenuOnClick");
			Assert.True(Gui.shopScreen.activeSelf);
			// The frame count covers the slide clip: its length divided by the fixed step,
			// truncated, plus one. For example, a 0.5 s clip at a 0.02 s step gives 25 + 1 = 26
			// frames. Right after the tap the screen is still active and only turns off once the
			// slide has run.
			Engine.RunFrames((int)(GUIController.ScreenSlideOutRight.length / Engine.FixedStep) + 1);
			Assert.False(Gui.shopScreen.activeSelf);

			Select(Gui.mmOptionsBtn.gameObject);
			World.Tap("GUIController.OptionMMOnClick");
			Engine.RunFrames((int)(GUIController.ScreenSlideOutRight.length / Engine.FixedStep) + 1);
			Assert.False(Gui.optionScreen.activeSelf);

			Select(Gui.mmLbBtn.gameObject);
			World.Tap("GUIController.LBMainMenuOnClick");
			Engine.RunFrames((int)(GUIController.ScreenSlideOutRight.length / Engine.FixedStep) + 1);
			Assert.False(Gui.leaderBoardScreen.activeSelf);

			// The cup popup opens and its OK button closes it; GlobalClosePopupOnClick closes
			// whatever popup object it is handed, here one activated by hand.
			World.Tap("GUIController.MMCupOnClick");
			Assert.True(Gui.popupCupMainMenu.activeSelf);
			World.Tap("GUIController.MMPopupCupOkOnClick");
			Assert.False(Gui.popupCupMainMenu.activeSelf);
			Gui.popupEarnCoins.SetActive(true);
			Gui.GlobalClosePopupOnClick(Gui.popupEarnCoins);
			Assert.False(Gui.popupEarnCoins.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void ASecondCloseTapDuringTheSlideIsIgnored() {
		using (World world = new World()) {
			Select(Gui.mmShopBtn.gameObject);
			World.Tap("GUIController.ShopMainMenuOnClick");
			// This second tap comes before any frame has run, while the first slide is still
			// playing, and it must log no return to the home screen.
			List<string> log = BootTests.Logged(() => World.Tap("GUIController.ShopMainMenuOnClick"));
			Assert.DoesNotContain("GA screen home", log);
			Engine.RunFrames((int)(GUIController.ScreenSlideOutRight.length / Engine.FixedStep) + 1);
			Assert.False(Gui.shopScreen.activeSelf);
			// Reopening and closing again after the slide shows that the first close leaves
			// nothing behind that would block the next one.
			Select(Gui.mmShopBtn.gameObject);
			World.Tap("GUIController.ShopMainMenuOnClick");
			Engine.RunFrames((int)(GUIController.ScreenSlideOutRight.length / Engine.FixedStep) + 1);
			Assert.False(Gui.shopScreen.activeSelf);
		}
	}

	[Fact]
	public void TheCoinShopOfflineShowsTheNoticeInsteadOfThePacks() {
		using (World world = new World()) {
			// With no connection the coin packs under the first child cannot be used and the
			// notice in the second child is shown; the advertising button then opens the loader's
			// no-internet popup instead.
			Application.internetReachability = NetworkReachability.NotReachable;
			Select(new GameObject("Header_Btn_CoinsShop"));
			Assert.False(Gui.shopCoinPanel.transform.GetChild(0).GetComponent<CanvasGroup>().interactable);
			Assert.True(Gui.shopCoinPanel.transform.GetChild(1).gameObject.activeSelf);
			World.Tap("GUIController.MMAdvertisingOnClick");
			Assert.True(GameObject.FindObjectOfType<GameLoader>().noInternetPopup.activeSelf);
		}
	}

	[Fact]
	public void SettingsTogglesAreSaved() {
		using (World world = new World()) {
			Select(Gui.mmOptionsBtn.gameObject);
			// Each handler is passed its toggle after the toggle has been switched off, so all
			// three report the off state.
			Gui.musicTog.isOn = false;
			Gui.fxTog.isOn = false;
			Gui.tutoTog.isOn = false;
			List<string> log = BootTests.Logged(() => {
				Gui.OptionMusicOnClick(Gui.musicTog);
				Gui.OptionSoundsFXOnClick(Gui.fxTog);
				Gui.OptionTutoOnClick(Gui.tutoTog);
			});
			// Comparing the whole list means the three handlers log these entries in call order
			// and nothing else.
			Assert.Equal(new[] { "GA event settings music off 0", "GA event settings sound_fx off 0", "GA event settings tuto off 0" }, log);
			Assert.False(GameObject.Find("GUIObject").GetComponent<AudioSource>().isPlaying);
			Assert.True(Gui.musicPanelOff.activeSelf);
			Assert.False(Gui.soundFXPanelOn.activeSelf);
			Assert.True(Gui.tutoPanelOff.activeSelf);
			Assert.Equal(0, PlayerPrefs.GetInt("IsMusicEnabled"));
			Assert.Equal(0, PlayerPrefs.GetInt("IsSoundEnabled"));
			Assert.Equal(-1, TutorialManager.tutoPlayedIntPlayerpref);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void BootAppliesTheSavedTogglesWithoutReportingThem() {
		World world = null;
		// BootTests.Saved seeds PlayerPrefs before the World boots, and the log is taken around
		// the boot itself, so a settings entry written while the saved toggles are applied would
		// show up.
		List<string> log = BootTests.Logged(() => world = BootTests.Saved(() => { PlayerPrefs.SetInt("IsMusicEnabled", 0); PlayerPrefs.SetInt("IsSoundEnabled", 0); }));
		using (world) {
			Assert.DoesNotContain(log, l => l.StartsWith("GA event settings"));
			Assert.False(Gui.musicTog.isOn);
			Assert.True(Gui.musicPanelOff.activeSelf);
			Assert.False(Gui.fxTog.isOn);
			// The tutorial setting was not saved, so its toggle stays on.
			Assert.True(Gui.tutoTog.isOn);
			Assert.DoesNotContain(GameObject.Find("GUIObject").GetComponents<AudioSource>(), s => s.isPlaying);
			// Turning effects back on must play the SoundManager's NearWall clip on one of the
			// audio sources of GUIObject.
			Gui.fxTog.isOn = true;
			Gui.OptionSoundsFXOnClick(Gui.fxTog);
			Assert.Contains(GameObject.Find("GUIObject").GetComponents<AudioSource>(), s => s.isPlaying && s.clip == GameObject.Find("GUIObject").GetComponent<SoundManager>().NearWall);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Theory]
	[InlineData("English", "Shield", "Level 0", "en")]
	[InlineData("French", "Bouclier", "Niveau 0", "fr")]
	[InlineData("PortugueseBR", "Escudo", "Nível 0", "pt_br")]
	[InlineData("Spanish", "Escudo", "Nivel 0", "es")]
	[InlineData("German", "Schutzschild", "Stufe 0", "de")]
	[InlineData("Italian", "Scudo", "Livello 0", "it")]
	public void ALanguageButtonRetranslatesAndSavesTheChoice(string language, string shield, string level, string code) {
		using (World world = new World()) {
			// The handler name is built from the language, e.g.
			// "GUIController.OptionLanguageFrenchOnClick"; the choice is saved under its full name
			// and logged under its short code, here "fr".
			List<string> log = BootTests.Logged(() => World.Tap("GUIController.OptionLanguage" + language + "OnClick"));
			Assert.Equal(language, PlayerPrefs.GetString("Language"));
			Assert.Equal(shield, PWManager.boost_shield_name);
			// Both labels are read under the closed shop, so retranslating must reach screens that
			// are not open.
			Assert.Equal(shield, Booster("Shield_/Shield_Btn_ShieldUpgradeBtn_/ShieldUpgradeBtn_Txt_ShieldUpgradeBtnLabel"));
			Assert.Equal(level, Booster("Shield_/Shield_Btn_ShieldUpgradeBtn_/ShieldUpgradeBtn_Panel_ShieldLvl_/LvlLabel"));
			// The magnet description must come back with its {value} placeholder already filled.
			Assert.DoesNotContain("{value}", PWManager.GetPwUpDesc("magnet"));
			Assert.Contains("GA event settings language " + code + " 0", log);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void CreditsAndPrivacy() {
		using (World world = new World()) {
			// The credits take over the display: the home canvas is hidden and isCreditPlaying
			// stays set until the credits home button restores both.
			World.Tap("GUIController.OptionCreditOnClick");
			Assert.True(GUIController.isCreditPlaying);
			Assert.False(GUIController.canvasHome.activeSelf);
			Assert.True(Gui.canvasCredits.activeSelf);
			World.Tap("GUIController.OptionCreditHomeOnClick");
			Assert.False(GUIController.isCreditPlaying);
			Assert.True(GUIController.canvasHome.activeSelf);
			Assert.False(Gui.canvasCredits.activeSelf);
			List<string> log = BootTests.Logged(() => World.Tap("GUIController.OptionPrivacyOnClick"));
			Assert.Contains(log, l => l.StartsWith("Application.OpenURL: http"));
			// The privacy entry has an empty field between "privacy" and the 0, hence the double
			// space.
			Assert.Contains("GA event settings privacy  0", log);
			Assert.Empty(Engine.Exceptions);
		}
	}
}
