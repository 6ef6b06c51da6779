/*
 * Runs the end-of-game revive shop. When the player lacks gems to revive, it offers the first core
 * pack large enough, paid in coins, or, if coins fall short, two coin packs bought through the
 * store. Core purchases go straight to the GUI controller's purchase routine, while coin packs
 * show a billing loader and open the store's buy popup. After a purchase, Update animates the
 * header gem count from a start value to an end value over lerpTime seconds, then waits a second
 * and calls the revive handler. Static flags let the Store's purchase completion know whether a
 * bought pack is paying for a revive.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

/// <summary>
/// Inspector references for the two-offer coin panel; the sprite array is indexed by coin pack
/// position, with one image per pack.
/// </summary>
[System.Serializable]
public class EndShopCoinsVariables {
	public GameObject endShopCoinsListPanel;
	public Text wantedCoinsPrice1;
	public Text wantedCoinsPrice2;
	public Text wantedCoinsCount1;
	public Text wantedCoinsCount2;
	public Image wantedCoinsImage1;
	public Image wantedCoinsImage2;
	public Sprite[] coinsPackImagesToChoose = new Sprite[5];

}

/// <summary>
/// Inspector references for the single core-pack offer panel.
/// </summary>
[System.Serializable]
public class EndShopCoreVariables {
	public GameObject endShopCoreListPanel;
	public Text wantedCorePrice;
	public Text wantedCoreCount;
	public Image WantedCoreImage; 
}

public class ShopEndManager : MonoBehaviour {

	public EndShopCoinsVariables endShopCoinsVar;
	public EndShopCoreVariables endShopCoreVar;

	/// <summary>
	/// Set in Start; the Store reads it after a completed revive purchase so it can start the gem
	/// animation.
	/// </summary>
	public static ShopEndManager instance;
	private CoreManager coreManagerInst;
	/// <summary>
	/// Held true for the whole of WaitLoader, so clicks made during its 0.2 s wait cannot open a
	/// second buy popup.
	/// </summary>
	private bool blockClic;
	private string coinPack1ID;
	private string coinPack2ID;

	public bool needUpdatePlayerInfos;
	/// <summary>
	/// Runs from 0 to 1 at 1/lerpTime per second; StartLerp resets it.
	/// </summary>
	private float infosLerpFactor;
	private int lerpStartCoins;
	private int lerpEndCoins;
	private int lerpStartGems;
	private int lerpEndGems;
	private float lerpTime = 1f;

	/// <summary>
	/// Coins per gem, stored in PlayerPrefs; it reads as 300 when never set.
	/// </summary>
	public static int gemUnitPrice{
		set{
			PlayerPrefs.SetInt ("GemUnitPrice", value);
		}
		get{
			return PlayerPrefs.GetInt ("GemUnitPrice", 300);
		}
	}

	public static int maxGemNeededToRevive{
		set{
			PlayerPrefs.SetInt ("MaxGemNeededToRevive", value);
		}
		get{
			return PlayerPrefs.GetInt ("MaxGemNeededToRevive", 20);
		}
	}


	/// <summary>
	/// Mirrors whether the billing loader is shown, through ActiveBillingLoader; the buy and return
	/// buttons ignore clicks while it is true.
	/// </summary>
	public static bool isBilling;
	public static bool isRevivePurchase;
	/// <summary>
	/// The gem shortfall converted to coins: 5 missing gems at 300 each gives 1500.
	/// </summary>
	public static int coinsNeededToRevive;

	void Start () {
		instance = this;
		// Relies on CoreManager's Awake having already set its instance.
		coreManagerInst = CoreManager.instance;
	}

	void Update () {
		if (needUpdatePlayerInfos) {

			// With lerpTime 1, a frame of 0.02 s advances the factor by 0.02, so the animation
			// lasts about one second.
			infosLerpFactor += Time.deltaTime / lerpTime;

			GUIController.reviveHeaderCoins.text = GUIController.coins.ToString();
			// Mathf.Lerp clamps the factor, so overshooting 1 still shows the end value; the cast
			// truncates, so going from 10 to 15 at 0.5 shows 12.
			GUIController.reviveHeaderCore.text = ( (int) Mathf.Lerp(lerpStartGems, lerpEndGems ,infosLerpFactor) ).ToString();

			// Clearing the flag first means only one revive coroutine is started per animation.
			if (infosLerpFactor >= 1f) {
				needUpdatePlayerInfos = false;
				StartCoroutine(WaitAndRevive());
			}
		}
	}

	IEnumerator WaitAndRevive(){
		yield return new WaitForSeconds(1f);
		// The one-second pause keeps the final gem count on screen before the GUI controller's
		// revive-yes handler runs with false.
		GameLoader.guiController.HUDReviveYesOnClick(false);
        ItemController.collectedCoins = ItemController.collectedCoins;
        ItemController.collectedGems = ItemController.collectedGems;
    }



	/// <summary>
	/// Takes the first core pack in list order whose count covers the shortfall, so it is the
	/// nearest pack only if the list is sorted by count. If the player's coins cover its price, the
	/// core offer is shown. Otherwise coin packs are offered; without internet, that panel opens
	/// with its second child shown and its first child dimmed to 0.3 alpha. If no pack is large
	/// enough, nothing is shown, though isRevivePurchase stays set.
	/// </summary>
	public void CheckNearestPackNeeded(int gemsNeededToBuyForRevive){
		coinsNeededToRevive = gemsNeededToBuyForRevive * gemUnitPrice;
		isRevivePurchase = true;
		for (int i = 0; i < coreManagerInst.coreShop.Count; i++) {
			if (coreManagerInst.coreShop[i].count >= gemsNeededToBuyForRevive) {

				if (coreManagerInst.coreShop[i].price <= GUIController.coins) {
					ShowCoreEndShop (coreManagerInst.coreShop[i],i);
				} else {
					CheckNearestCoinsPackNeeded ();
					if(!GameLoader.CheckInternetConnection()){
						endShopCoinsVar.endShopCoinsListPanel.SetActive(true);
						endShopCoinsVar.endShopCoinsListPanel.transform.GetChild(1).gameObject.SetActive(true);
						endShopCoinsVar.endShopCoinsListPanel.transform.GetChild(0).GetComponent<CanvasGroup>().alpha = 0.3f;
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Undoes the offline panel state, clears the revive flag and takes the decline-revive path.
	/// </summary>
	public void CloseNoInternetPopup(){
		endShopCoinsVar.endShopCoinsListPanel.transform.GetChild(1).gameObject.SetActive(false);
		endShopCoinsVar.endShopCoinsListPanel.transform.GetChild(0).GetComponent<CanvasGroup>().alpha = 1f;
		endShopCoinsVar.endShopCoinsListPanel.SetActive(false);
		isRevivePurchase = false;
		GameLoader.guiController.HUDReviveNoOnClick ();
	}

	/// <summary>
	/// Offers the first coin pack whose coin count covers coinsNeededToRevive together with the
	/// pack after it, and sends a popup_proposed event for each.
	/// </summary>
	private void CheckNearestCoinsPackNeeded(){
		for (int i = 0; i < Store.instance.CoinsPacks.Count; i++ ) {
			if(Store.instance.CoinsPacks[i].count >= coinsNeededToRevive){
				ShowCoinsEndShop(Store.instance.CoinsPacks[i],Store.instance.CoinsPacks[i + 1], i);
				GAManager.SendEvent(GAEventCategories.resume_game,GAEventActions.popup_proposed,Store.instance.CoinsPacks[i + 1].count.ToString());
				GAManager.SendEvent(GAEventCategories.resume_game,GAEventActions.popup_proposed,Store.instance.CoinsPacks[i].count.ToString());
				break;
			}
		}
	}


	/// <summary>
	/// The sprite is taken from the main core shop panel, where pack i sits at child 1 + i of a
	/// fixed hierarchy, so that panel's order must match coreShop.
	/// </summary>
	private void ShowCoreEndShop(CoreManager.CorePacks wantedCorePack, int packIndex){
		endShopCoreVar.endShopCoreListPanel.SetActive(true);
		Color color = wantedCorePack.color;
		endShopCoreVar.WantedCoreImage.color = color;
		endShopCoreVar.WantedCoreImage.sprite = GameLoader.guiController.shopCorePanel.transform.GetChild(0).GetChild(0).GetChild(1 + packIndex).GetChild(0).GetChild(1).GetComponent<Image>().sprite;
		endShopCoreVar.wantedCoreCount.text = wantedCorePack.count.ToString();
		endShopCoreVar.wantedCoreCount.color = color;
		endShopCoreVar.wantedCorePrice.text = wantedCorePack.price.ToString();
	}

	/// <summary>
	/// Reads price and count from fixed child positions of the clicked panel, so its layout must
	/// keep that shape. The gem animation ends at current gems plus the bought count minus the
	/// revive price: with 4 gems, a 10-gem pack and a revive price of 5, it runs from 4 to 9. It
	/// then buys, clears the revive flag, closes both panels and starts the animation.
	/// </summary>
	public void OnClickPurchaseCore(GameObject corePanel){
		Text priceLabel = corePanel.transform.GetChild (3).GetChild (1).GetComponent<Text>();
		Text countLabel = corePanel.transform.GetChild (2).GetChild (1).GetComponent<Text>();
		int price = int.Parse(priceLabel.text);
		int count = int.Parse(countLabel.text);
        lerpStartGems = GUIController.lifeGems;
        lerpEndGems = GUIController.lifeGems + count - GameLoader.guiController.revivePrice;

        GameLoader.guiController.currentPurchaseType = "core";
		GameLoader.guiController.Purchase(price, count);
		isRevivePurchase = false;
		endShopCoreVar.endShopCoreListPanel.SetActive(false);
		GameLoader.guiController.endScreen_ShopPanel.SetActive(false);
		GAManager.SendEvent(GAEventCategories.resume_game, GAEventActions.buy_life_gems, count.ToString());
		StartLerp ();
	}
	
	
	/// <summary>
	/// Prices come from the store and are null when offline. The second image uses the next sprite,
	/// or the last sprite when pack1Index is already the final one. Both pack IDs are kept for the
	/// two buy buttons.
	/// </summary>
	private void ShowCoinsEndShop(Store.Pack wantedPack1, Store.Pack wantedPack2,int pack1Index){
		endShopCoinsVar.endShopCoinsListPanel.SetActive(true);
		endShopCoinsVar.wantedCoinsImage1.sprite = endShopCoinsVar.coinsPackImagesToChoose[pack1Index];
		endShopCoinsVar.wantedCoinsPrice1.text = Store.GetPrice(wantedPack1.ID);
		endShopCoinsVar.wantedCoinsCount1.text = wantedPack1.count.ToString();
		if(pack1Index + 1 < endShopCoinsVar.coinsPackImagesToChoose.Length){
			endShopCoinsVar.wantedCoinsImage2.sprite = endShopCoinsVar.coinsPackImagesToChoose [pack1Index + 1];
		} else{
			endShopCoinsVar.wantedCoinsImage2.sprite = endShopCoinsVar.coinsPackImagesToChoose [endShopCoinsVar.coinsPackImagesToChoose.Length - 1];
		}
		endShopCoinsVar.wantedCoinsPrice2.text = Store.GetPrice(wantedPack2.ID);
		endShopCoinsVar.wantedCoinsCount2.text = wantedPack2.count.ToString();
		coinPack1ID = wantedPack1.ID;
		coinPack2ID = wantedPack2.ID;
	}

	/// <summary>
	/// Ignored while a loader wait or billing is in progress; otherwise shows the loader and, after
	/// 0.2 s, opens the store's buy popup for the first offer.
	/// </summary>
	public void OnClickPurchaseCoinPack1(){
		if(!blockClic && !isBilling){
			StartCoroutine (WaitLoader (coinPack1ID));
			Store.Pack pack = Store.packs[coinPack1ID];
			GAManager.SendEvent(GAEventCategories.resume_game,GAEventActions.buy_coins_from_endshop,pack.count.ToString());
		}
	}

	/// <summary>
	/// Same flow as the first button, for the second offer.
	/// </summary>
	public void OnClickPurchaseCoinPack2(){
		if(!blockClic && !isBilling){
			StartCoroutine (WaitLoader (coinPack2ID));
			Store.Pack pack = Store.packs[coinPack2ID];
			GAManager.SendEvent(GAEventCategories.resume_game,GAEventActions.popup_proposed,pack.count.ToString());
		}
	}

	/// <summary>
	/// Restarts the animation from factor 0; callers set lerpStartGems and lerpEndGems beforehand.
	/// </summary>
	public void StartLerp(){
		infosLerpFactor = 0;
		needUpdatePlayerInfos = true;
	}

	/// <summary>
	/// Declines the revive: hides the shop panel and its children 1 and 2, clears the revive flag
	/// and reports the cancel, unless a purchase is pending.
	/// </summary>
	public void ReturnToEndscreen(){
		if(!blockClic && !isBilling){
			isRevivePurchase = false;
			GameLoader.guiController.endScreen_ShopPanel.SetActive(false);
			GameLoader.guiController.endScreen_ShopPanel.transform.GetChild(1).gameObject.SetActive(false);
			GameLoader.guiController.endScreen_ShopPanel.transform.GetChild(2).gameObject.SetActive(false);
			isRevivePurchase = false;
			GameLoader.guiController.HUDReviveNoOnClick ();
			GAManager.SendEvent(GAEventCategories.resume_game,GAEventActions.cancelEndShop);
		}
	}

	/// <summary>
	/// The spinner sits at child 2, then 0, then 0 of the end shop panel; isBilling is set along
	/// with it so the click guards see the same state.
	/// </summary>
	public static void ActiveBillingLoader(bool active = true){
		GameObject loader = GameLoader.guiController.endScreen_ShopPanel.transform.GetChild(2).GetChild(0).GetChild(0).gameObject;
		loader.SetActive (active);
		isBilling = active;
	}

	/// <summary>
	/// Shows the billing loader and records the current gems as the animation start before the buy
	/// popup opens, then releases the click block.
	/// </summary>
	public IEnumerator WaitLoader(string packID){
		blockClic = true;
		ActiveBillingLoader ();
		yield return new WaitForSeconds (0.2f);
		lerpStartGems = GUIController.lifeGems;
		lerpEndGems = 0;
		Store.InitBuyPopup(packID);
		blockClic = false;
	}
}
