/*
 * Exercises the shop, billing, rewarded video, start booster and end-of-run mini shop through the
 * game's own click handlers. Each test builds a new World in a using block and sets static state
 * such as GUIController.coins or the PWManager levels directly. It then taps handlers by their
 * "Class.Method" name through World.Tap, or calls them on GameLoader.guiController. Engine.Step,
 * RunFrames and RunUntil advance frames so delayed popups and counters settle before the asserts
 * read UI text and static fields. A paid store purchase needs PayNextPurchaseForTest before its
 * tap; without it the purchase ends on errorBillingPopup with no coins credited.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests {

	/// <summary>
	/// Looks the Store component up in the loaded scene on each call; FindObjectOfType returns null
	/// when none is loaded, so it is used only inside a World block.
	/// </summary>
	static Store Store() {
		return UnityEngine.Object.FindObjectOfType<Store>();
	}

	/// <summary>
	/// Coins 1000 against a level 0 shield price of 500: the purchase leaves 500 coins, sets level
	/// 1, and the price label moves to 1500.
	/// </summary>
	[Fact]
	public void BoosterUpgradeTakesTheConfigPriceAndRaisesTheLevel() {
		using (World world = new World()) {
			GUIController gui = GameLoader.guiController;
			Assert.Equal("500", PWManager.shieldPrice.text);
			GUIController.coins = 1000;
			// The buy button only opens the confirmation; nothing is spent until the YES tap
			// below.
			World.Tap("GUIController.ShopPwBuy1OnClick");
			Assert.True(gui.popupBuyBooster.activeSelf);
			Assert.Equal("Buy Shield Level 1 for 500 Coins?", gui.popupConfirmationTypeText.text);
			World.Tap("GUIController.ShopPopupBuyConfirmationYESOnClick");
			// The asserts below read the state only after these 60 frames, once the confirmation
			// has closed and popupBilling is up.
			Engine.RunFrames(60);
			Assert.Equal(1, PWManager.boost_shield_current_lvl);
			Assert.Equal(500, GUIController.coins);
			Assert.False(gui.popupBuyBooster.activeSelf);
			Assert.True(gui.popupBilling.activeSelf);
			Assert.Equal("Booster upgraded!", gui.popupBillingDesc.text);
			Assert.Equal("1500", PWManager.shieldPrice.text);
			// 500 coins still upgrade the magnet and the multiplier, no longer the shield.
			Assert.True(gui.shopChip.activeSelf);
			// Child 0 of shopChip carries the count text.
			Assert.Equal("2", gui.shopChip.transform.GetChild(0).GetComponent<Text>().text);
			Assert.Empty(Engine.Exceptions);
		}
	}

	/// <summary>
	/// Coins 600 buy the magnet at 500, leaving 100; a new GameObject is passed as the info button,
	/// and the handler deactivates it.
	/// </summary>
	[Fact]
	public void InfoPageShowsTheNextLevelAndBuysTheBoosterShown() {
		using (World world = new World()) {
			GUIController gui = GameLoader.guiController;
			GUIController.coins = 600;
			GameObject infoButton = new GameObject("MagnetInfoBtn");
			gui.ShopPwInfoMagnetOnClick(infoButton);
			Engine.Step();
			Assert.False(infoButton.activeSelf);
			Assert.True(gui.popupBoostDesc.activeSelf);
			Assert.Equal("500", gui.priceBooster.text);
			Assert.Equal("The magnet pulls in nearby coins for 8 seconds.", gui.descBooster.text);
			Assert.True(gui.pwupBuyByDesc.GetComponent<Button>().enabled);
			// Buying from the info page goes through boostDescImg and takes the booster the page
			// shows, so the magnet rises and the shield stays at 0.
			gui.ShopPwBuyViaDescOnClicl(gui.boostDescImg);
			Engine.Step();
			Assert.Equal("Buy Magnet Level 1 for 500 Coins?", gui.popupConfirmationTypeText.text);
			World.Tap("GUIController.ShopPopupBuyConfirmationYESOnClick");
			Engine.RunFrames(60);
			Assert.Equal(1, PWManager.boost_magnet_current_lvl);
			Assert.Equal(0, PWManager.boost_shield_current_lvl);
			Assert.Equal(100, GUIController.coins);
			Assert.False(gui.popupBoostDesc.activeSelf);
			// After the purchase the shop lands on the bonus panel.
			Assert.True(gui.shopBonusPanel.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}
	}

	/// <summary>
	/// With the shield at maxBoostLvl its info page lights every level Image, shows Max level,
	/// hides the price and disables the buy button.
	/// </summary>
	[Fact]
	public void InfoPageAtTheTopLevelShowsTheLitRackAndNoPurchase() {
		using (World world = new World()) {
			GUIController gui = GameLoader.guiController;
			PWManager.boost_shield_current_lvl = PWManager.maxBoostLvl;
			GameObject infoButton = new GameObject("ShieldInfoBtn");
			gui.ShopPwInfoShieldOnClick(infoButton);
			Engine.Step();
			Assert.All(gui.boostDescLvl.GetComponentsInChildren<Image>(), level => Assert.Equal(PWManager.activeLevelColor, level.color));
			Assert.Equal("Max level", gui.boostDescLvl.GetComponentInChildren<Text>().text);
			Assert.Equal("Shield at max level: 13 seconds of protection.", gui.descBooster.text);
			Assert.False(gui.priceBooster.gameObject.activeSelf);
			Assert.False(gui.pwupBuyByDesc.GetComponent<Button>().enabled);
			// Child 5 of popupBoostDesc is read by index, so reordering the popup's children
			// changes what this line checks.
			Assert.False(gui.popupBoostDesc.transform.GetChild(5).gameObject.activeSelf);
			// Closing re-activates the button passed in and hides the page; reopening on the
			// magnet, still below its top level, shows the price again, so the max-level state
			// does not carry over to another booster's page.
			gui.ShopPwInfoCloseOnClick(infoButton);
			Assert.True(infoButton.activeSelf);
			Assert.False(gui.popupBoostDesc.activeSelf);
			gui.ShopPwInfoMagnetOnClick(infoButton);
			Assert.True(gui.priceBooster.gameObject.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}
	}

	/// <summary>
	/// Two top-level paths: the shield already at maxBoostLvl, and the score booster bought from
	/// level 3 to 4 with exactly 6000 coins.
	/// </summary>
	[Fact]
	public void BoosterRefusedAtTheTopLevel() {
		using (World world = new World()) {
			GUIController gui = GameLoader.guiController;
			// The shop button opens nothing, and a second YES on the last level's popup shows the max-level popup.
			PWManager.boost_shield_current_lvl = PWManager.maxBoostLvl;
			World.Tap("GUIController.ShopPwBuy1OnClick");
			Assert.False(gui.popupBuyBooster.activeSelf);
			PWManager.boost_score_current_lvl = 3;
			GUIController.coins = 6000;
			World.Tap("GUIController.ShopPwBuy3OnClick");
			World.Tap("GUIController.ShopPopupBuyConfirmationYESOnClick");
			// Coins end at 0, so this second YES spends nothing and only raises boostLvlMaxPopup.
			World.Tap("GUIController.ShopPopupBuyConfirmationYESOnClick");
			Engine.RunFrames(60);
			Assert.Equal(4, PWManager.boost_score_current_lvl);
			Assert.Equal(0, GUIController.coins);
			Assert.True(gui.boostLvlMaxPopup.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}
	}

	/// <summary>
	/// shopChip counts boosters below the top level whose next price the coins cover; it is
	/// recomputed here by calling CheckBoosterPrice after each change.
	/// </summary>
	[Fact]
	public void ShopChipCountsOnlyTheAffordableBoostersBelowTheTop() {
		using (World world = new World()) {
			GUIController gui = GameLoader.guiController;
			GUIController.coins = 100000;
			PWManager.boost_shield_current_lvl = PWManager.maxBoostLvl;
			PWManager.boost_magnet_current_lvl = PWManager.maxBoostLvl;
			PWManager.boost_score_current_lvl = PWManager.maxBoostLvl;
			gui.CheckBoosterPrice();
			// 100000 coins but every booster at the top: nothing to count, so the chip hides
			// instead of showing 0.
			Assert.False(gui.shopChip.activeSelf);
			PWManager.boost_magnet_current_lvl = 3;
			gui.CheckBoosterPrice();
			Assert.True(gui.shopChip.activeSelf);
			Assert.Equal("1", gui.shopChip.transform.GetChild(0).GetComponent<Text>().text);
			// 5999 is one coin short of the 6000 the score's level 3 to 4 step cost in the
			// previous test; the magnet is the only booster left to count, and the chip hides.
			GUIController.coins = 5999;
			gui.CheckBoosterPrice();
			Assert.False(gui.shopChip.activeSelf);
		}
	}

	/// <summary>
	/// Two gem routes: the shop confirmation sells 5 lives for 1400 (2000 to 600 coins), and the
	/// first coreShop pack's button sells 1 gem for 300 with no YES tap (600 to 300 coins, 5 to 6
	/// gems).
	/// </summary>
	[Fact]
	public void LifeGemsBoughtWithCoinsFromTheShopAndFromThePackButton() {
		using (World world = new World()) {
			GUIController gui = GameLoader.guiController;
			GUIController.coins = 2000;
			// The second argument picks pack "1"; pack "2" in a later test sells 12 lives for
			// 3200.
			World.Tap("GUIController.ShopCoreBuyOnClick", "1");
			Assert.True(gui.popupBuyCore.activeSelf);
			Assert.Equal("Buy 5 lives for 1400 Coins?", gui.popupConfirmationCoreTypeText.text);
			World.Tap("GUIController.ShopPopupBuyCoreConfirmationYESOnClick");
			Engine.RunFrames(60);
			Assert.Equal(600, GUIController.coins);
			Assert.Equal(5, GUIController.lifeGems);
			Assert.False(gui.popupBuyCore.activeSelf);
			Assert.Equal("Life gems purchased!", gui.popupBillingDesc.text);

			CoreManager.instance.coreShop[0].item.OnClick();
			Engine.RunFrames(60);
			Assert.Equal(300, GUIController.coins);
			Assert.Equal(6, GUIController.lifeGems);
			Assert.Empty(Engine.Exceptions);
		}
	}

	/// <summary>
	/// CoinsPacks[1] credits 6000 coins only once paid; the unpaid click shows errorBillingPopup,
	/// hides loaderBilling and credits nothing.
	/// </summary>
	[Fact]
	public void CoinPackUnpaidShowsTheErrorAndPaidCreditsThePack() {
		using (World world = new World()) {
			GUIController gui = GameLoader.guiController;
			Store store = Store();
			store.CoinsPacks[1].item.OnClick();
			Engine.RunFrames(30);
			Assert.True(gui.errorBillingPopup.activeSelf);
			Assert.False(gui.loaderBilling.activeSelf);
			Assert.Equal(0, GUIController.coins);

			Prime31.GoogleIAB.PayNextPurchaseForTest();
			// BootTests.Logged collects the log lines written while the lambda runs, so the
			// analytics line is matched exactly, spacing included.
			List<string> log = BootTests.Logged(() => { store.CoinsPacks[1].item.OnClick(); Engine.RunFrames(80); });
			Assert.Equal(6000, GUIController.coins);
			// The last Measured entry belongs to this purchase and carries the coin pack's content
			// id.
			Assert.Equal(MATScript.sacDeCoinsID, MATSDK.MATBinding.Measured[MATSDK.MATBinding.Measured.Count - 1].contentId);
			Assert.Contains("GA event IAP coin 6000/ 0", log);
			// A coin pack leaves the isPremiumVersion pref at 0.
			Assert.Equal(0, PlayerPrefs.GetInt("isPremiumVersion", 0));
			Assert.Empty(Engine.Exceptions);
		}
	}

	/// <summary>
	/// adItems[0] sets isPremiumVersion, makes the no-ads container non-interactable and adds no
	/// coins.
	/// </summary>
	[Fact]
	public void NoAdsPackPaidMakesThePlayerPremium() {
		using (World world = new World()) {
			GUIController gui = GameLoader.guiController;
			Prime31.GoogleIAB.PayNextPurchaseForTest();
			Store().adItems[0].item.OnClick();
			Engine.RunFrames(80);
			Assert.True(GUIController.isPremiumVersion);
			Assert.False(gui.noAdsBtnContainer.GetComponent<CanvasGroup>().interactable);
			Assert.Equal(0, GUIController.coins);
			Assert.Equal(MATScript.noAdsID, MATSDK.MATBinding.Measured[MATSDK.MATBinding.Measured.Count - 1].contentId);
			Assert.Empty(Engine.Exceptions);
		}
	}

	/// <summary>
	/// A booster or life pack short of coins keeps its price and type in savedPrice and
	/// savedOldPurchaseType, and a later paid coin pack reopens that confirmation on its own panel.
	/// </summary>
	[Fact]
	public void PaidPackResumesTheBoosterOrLifePackThatLackedCoins() {
		using (World world = new World()) {
			GUIController gui = GameLoader.guiController;
			GUIController.coins = 100;
			World.Tap("GUIController.ShopPwBuy2OnClick");
			World.Tap("GUIController.ShopPopupBuyConfirmationYESOnClick");
			Assert.True(gui.popupNotEnoughtCoins.activeSelf);
			Assert.Equal(100, GUIController.coins);
			Assert.Equal(0, PWManager.boost_magnet_current_lvl);
			// The 500 magnet price is remembered while coins (100) and the level stay unchanged.
			Assert.Equal(500, GUIController.savedPrice);
			World.Tap("GUIController.ClosePopupOnClick");
			Assert.True(gui.shopCoinPanel.activeSelf);

			Prime31.GoogleIAB.PayNextPurchaseForTest();
			Store().CoinsPacks[0].item.OnClick();
			Engine.RunFrames(80);
			// CoinsPacks[0] adds 2000: 100 becomes 2100, enough for the 500 magnet, which leaves
			// 1600 after YES.
			Assert.Equal(2100, GUIController.coins);
			Assert.True(gui.popupBuyBooster.activeSelf);
			Assert.True(gui.shopBonusPanel.activeSelf);
			Assert.Equal("Buy Magnet Level 1 for 500 Coins?", gui.popupConfirmationTypeText.text);
			World.Tap("GUIController.ShopPopupBuyConfirmationYESOnClick");
			Engine.RunFrames(60);
			Assert.Equal(1, PWManager.boost_magnet_current_lvl);
			Assert.Equal(1600, GUIController.coins);

			// A life pack short of coins: the paid pack reopens its confirmation on the life gems page.
			World.Tap("GUIController.ShopCoreBuyOnClick", "2");
			World.Tap("GUIController.ShopPopupBuyCoreConfirmationYESOnClick");
			Assert.True(gui.popupNotEnoughtCoins.activeSelf);
			Assert.Equal(1600, GUIController.coins);
			Assert.Equal(0, GUIController.lifeGems);
			// 12 lives cost 3200 against 1600 coins, so the price and type "core" are saved; gems
			// are still 0, as this test bought none.
			Assert.Equal(3200, GUIController.savedPrice);
			Assert.Equal("core", GUIController.savedOldPurchaseType);
			World.Tap("GUIController.ShopPopupNotEnoughtCoinsCloseOnClick");
			Prime31.GoogleIAB.PayNextPurchaseForTest();
			Store().CoinsPacks[0].item.OnClick();
			Engine.RunFrames(80);
			// 1600 plus the 2000 pack gives 3600, which covers 3200, and the core confirmation
			// reopens on shopCorePanel.
			Assert.Equal(3600, GUIController.coins);
			Assert.True(gui.popupBuyCore.activeSelf);
			Assert.True(gui.shopCorePanel.activeSelf);
			Assert.Equal("Buy 12 lives for 3200 Coins?", gui.popupConfirmationCoreTypeText.text);
			Assert.Empty(Engine.Exceptions);
		}
	}

	/// <summary>
	/// Restore texts sit at fixed child indices of popupRestorePurchase; failure changes the title
	/// and leaves premium off, success also sets premium and hides child 1 of the box, and closing
	/// restores the idle texts and child 1 for the next restore.
	/// </summary>
	[Fact]
	public void RestorePurchaseResultPopupAndItsClose() {
		using (World world = new World()) {
			GUIController gui = GameLoader.guiController;
			Transform box = gui.popupRestorePurchase.transform.GetChild(1);
			Text title = box.GetChild(0).GetChild(2).GetComponent<Text>();
			Text desc = box.GetChild(0).GetChild(3).GetComponent<Text>();
			gui.popupRestorePurchase.SetActive(true);
			GUIController.RestorePurchaseFailed();
			Assert.Equal("Restore failed", title.text);
			Assert.False(GUIController.isPremiumVersion);
			GUIController.RestorePurchaseSucessfull();
			Assert.Equal("Purchases restored", title.text);
			Assert.Equal("Your purchases have been restored.", desc.text);
			Assert.False(box.GetChild(1).gameObject.activeSelf);
			Assert.True(GUIController.isPremiumVersion);
			Assert.False(gui.noAdsBtnContainer.GetComponent<CanvasGroup>().interactable);
			World.Tap("GUIController.CloseRestorePurchasePopup");
			Assert.False(gui.popupRestorePurchase.activeSelf);
			Assert.True(box.GetChild(1).gameObject.activeSelf);
			Assert.Equal("Restore purchases", title.text);
			Assert.Equal("Restoring your purchases...", desc.text);
			Assert.Empty(Engine.Exceptions);
		}
	}

	/// <summary>
	/// Each rewarded video pays 100 coins, from the home button and the shop button alike: 400,
	/// 500, 600.
	/// </summary>
	[Fact]
	public void RewardedVideoPaysCoinsFromHomeAndShop() {
		using (World world = new World()) {
			GUIController gui = GameLoader.guiController;
			GUIController.coins = 400;
			World.Tap("GUIController.MMAdvertisingOnClick");
			// Two frames are enough here for the reward and popupEarnCoins to appear.
			Engine.RunFrames(2);
			Assert.Equal(500, GUIController.coins);
			// At 500 coins with every booster at level 0, all three are affordable, so the chip
			// reads 3.
			Assert.Equal("3", gui.shopChip.transform.GetChild(0).GetComponent<Text>().text);
			Assert.True(gui.popupEarnCoins.activeSelf);
			World.Tap("GUIController.ShopPopupEarnCoinOkOnClick");
			Assert.False(gui.popupEarnCoins.activeSelf);
			World.Tap("GUIController.MMAdvertisingOnClickShop");
			Engine.RunFrames(2);
			Assert.Equal(600, GUIController.coins);
			Assert.True(gui.popupEarnCoins.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}
	}

	/// <summary>
	/// Writes the played value into the tutorial prefs, then taps start; callers set coins first,
	/// as the head start offer depends on them.
	/// </summary>
	static void StartTap() {
		TutorialManager.SetTutoPlayerprefs(TutorialManager.tutoPlayedStringValue);
		World.Tap("GUIController.MMStartOnClick");
	}

	/// <summary>
	/// Coins 1500 cover the 1000 head start, leaving 500; buying hides the offer and sets
	/// CreatePath to level 2 at once.
	/// </summary>
	[Fact]
	public void StartBoosterOfferedAtRunStartSpendsItsPriceAndRaisesTheScore() {
		using (World world = new World()) {
			GUIController.coins = 1500;
			StartTap();
			GameObject item = ConsumableManager.instance.distanceItem;
			Assert.True(item.activeSelf);
			Assert.Equal("Head start", item.GetComponentsInChildren<Text>()[0].text);
			Assert.Equal("1000", item.GetComponentsInChildren<Text>()[1].text);
			World.Tap("ConsumableManager.BuyDistanceConsumableOnClick");
			Assert.False(item.activeSelf);
			Assert.Equal(2, CreatePath.instance.currentLevel);
			Assert.True(Engine.RunUntil(() => EventGame.isCalibration, 100)); // the start animation's event
			// RunUntil returns false when its frame limit passes first, so the Assert fails
			// instead of waiting forever.
			Assert.True(Engine.RunUntil(() => EventGame.isGame, 400));
			Assert.Equal(500, GUIController.coins);
			// The HUD counter counts the price down a coin a frame, then the score climbs to the booster's.
			Assert.True(Engine.RunUntil(() => !ConsumableManager.isDistanceConsoBought, 1500));
			// Once isDistanceConsoBought clears, the label rests on 500, the coins left after the
			// price.
			Assert.Equal("500", ItemController.Instance.CoinsCountLabel.text);
			// A lower bound, since the score can go on rising after the flag clears.
			Assert.True(ConsumableManager.instance.instanceScoreCounter.MainScores >= 2500);
			Assert.Empty(Engine.Exceptions);
		}
	}

	/// <summary>
	/// The offer shows when coins reach the price: 999 hides it and 1000 shows it; left untouched
	/// for 160 frames it closes and spends nothing. Each case opens its own World.
	/// </summary>
	[Fact]
	public void StartBoosterNotOfferedBelowItsPriceAndHiddenAfterTheIntro() {
		using (World world = new World()) {
			GUIController.coins = 999;
			StartTap();
			Assert.False(ConsumableManager.instance.distanceItem.activeSelf);
		}
		using (World world = new World()) {
			GUIController.coins = 1000;
			StartTap();
			Assert.True(ConsumableManager.instance.distanceItem.activeSelf);
			Engine.RunFrames(160);
			Assert.False(ConsumableManager.instance.distanceItem.activeSelf);
			Assert.Equal(1000, GUIController.coins);
		}
	}

	/// A run that ends on a wall: the revive proposal is up and its Yes finds no life gem to pay with.
	static void DieAndAcceptTheRevive() {
		// Starts a run, lets 50 frames pass, then hits a wall head-on.
		World.StartRun();
		Engine.RunFrames(50);
		World.FrontHit();
		// Up to 200 frames for the revive popup; activeInHierarchy also needs every parent active.
		Assert.True(Engine.RunUntil(() => GUIController.revivePopup.activeInHierarchy, 200));
		World.Tap("GUIController.HUDReviveYesOnClick");
		// With no gem to pay, Yes lands on the end-screen shop panel instead of resuming the run.
		Assert.True(GameLoader.guiController.endScreen_ShopPanel.activeSelf);
	}

	/// <summary>
	/// With 2000 coins the mini shop offers the one missing gem for 300 instead of coin packs;
	/// buying it leaves 1700 and closes the panel without the billing popup.
	/// </summary>
	[Fact]
	public void MiniShopOffersTheNearestLifePackAndItsPurchaseRevives() {
		using (World world = new World()) {
			GUIController gui = GameLoader.guiController;
			ShopEndManager shop = ShopEndManager.instance;
			GUIController.coins = 2000;
			DieAndAcceptTheRevive();
			GameObject core = shop.endShopCoreVar.endShopCoreListPanel;
			Assert.True(core.activeSelf);
			Assert.False(shop.endShopCoinsVar.endShopCoinsListPanel.activeSelf);
			Assert.Equal("1", shop.endShopCoreVar.wantedCoreCount.text);
			Assert.Equal("300", shop.endShopCoreVar.wantedCorePrice.text);
			shop.OnClickPurchaseCore(core);
			Engine.RunFrames(60);
			Assert.Equal(1700, GUIController.coins);
			Assert.False(core.activeSelf);
			Assert.False(gui.endScreen_ShopPanel.activeSelf);
			Assert.False(gui.popupBilling.activeSelf);
			// The gem bought pays the revive: the run goes on and the next revive costs 2.
			Assert.True(Engine.RunUntil(() => EventGame.isGame, 400));
			Assert.Equal(0, GUIController.lifeGems);
			Assert.Equal(2, gui.revivePrice);
			Assert.Empty(Engine.Exceptions);
		}
	}

	/// <summary>
	/// With 0 coins the mini shop lists the 2000 and 6000 coin packs instead of the gem.
	/// </summary>
	[Fact]
	public void MiniShopOffersTwoCoinPacksWhoseIAPPaysTheRevive() {
		using (World world = new World()) {
			GUIController gui = GameLoader.guiController;
			ShopEndManager shop = ShopEndManager.instance;
			DieAndAcceptTheRevive();
			Assert.False(shop.endShopCoreVar.endShopCoreListPanel.activeSelf);
			Assert.True(shop.endShopCoinsVar.endShopCoinsListPanel.activeSelf);
			Assert.Equal("2000", shop.endShopCoinsVar.wantedCoinsCount1.text);
			Assert.Equal("6000", shop.endShopCoinsVar.wantedCoinsCount2.text);
			Assert.Equal("CoinsPack2", shop.endShopCoinsVar.wantedCoinsImage2.sprite.name);

			World.Tap("ShopEndManager.OnClickPurchaseCoinPack1");
			Engine.RunFrames(30);
			Assert.True(gui.errorBillingPopup.activeSelf);
			// isBilling is false once the error shows, and the retry below bills again.
			Assert.False(ShopEndManager.isBilling);
			Assert.Equal(0, GUIController.coins);

			Prime31.GoogleIAB.PayNextPurchaseForTest();
			World.Tap("ShopEndManager.OnClickPurchaseCoinPack1");
			Engine.RunFrames(60);
			// 2000 coins bought, 300 of them turned into the missing gem, which the revive then spends.
			Assert.Equal(1700, GUIController.coins);
			Assert.False(gui.endScreen_ShopPanel.activeSelf);
			Assert.True(Engine.RunUntil(() => EventGame.isGame, 400));
			Assert.Equal(0, GUIController.lifeGems);
			Assert.Equal(2, gui.revivePrice);
			Assert.Empty(Engine.Exceptions);
		}
	}

	/// <summary>
	/// Offline at the revive, the coin list shows its notice at child 1 and dims child 0 to alpha
	/// 0.3; closing the notice restores alpha 1, hides the list, clears isRevivePurchase and shows
	/// the end screen.
	/// </summary>
	[Fact]
	public void MiniShopOfflineShowsTheNoticeAndItsCloseEndsTheRun() {
		using (World world = new World()) {
			ShopEndManager shop = ShopEndManager.instance;
			Application.internetReachability = NetworkReachability.NotReachable;
			DieAndAcceptTheRevive();
			// Reachability goes back online right after the revive, so the offline state lasts
			// only until the mini shop has opened.
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Transform coins = shop.endShopCoinsVar.endShopCoinsListPanel.transform;
			Assert.True(coins.gameObject.activeSelf);
			Assert.True(coins.GetChild(1).gameObject.activeSelf);
			Assert.Equal(0.3f, coins.GetChild(0).GetComponent<CanvasGroup>().alpha);
			World.Tap("ShopEndManager.CloseNoInternetPopup");
			Assert.False(coins.gameObject.activeSelf);
			Assert.Equal(1f, coins.GetChild(0).GetComponent<CanvasGroup>().alpha);
			Assert.False(ShopEndManager.isRevivePurchase);
			Assert.True(GUIController.endScreen.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}
	}
}
