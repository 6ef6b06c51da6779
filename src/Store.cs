using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using Prime31;

public class Store : MonoBehaviour {
	

	public GameObject shopButton;

	[Serializable]
	public struct Pack {
		[HideInInspector]
		public string name;
		[HideInInspector]
		public string type;
		public string GPItemID;
		public string iOSItemID;

		public int count;
		public int price;
		public Color color;
		public StoreItem item;

		public string ID { get { return GPItemID; } set { GPItemID = value; } }
	}

	private string[] productIdentifiers;

	public bool canPay;
	public static bool waitBilling;

	private static StorePlatformManager manager;
	private static GUIController guiControllerInstance;

	public List<Pack> CoinsPacks;
	public List<Pack> adItems;
	public static Dictionary<string, Pack> packs;
	public Text billingMessage;

	public bool isConsumPurchase;

	int coins
	{
		set
		{
			PlayerPrefs.SetInt("Coins", value);
		}

		get
		{
			return PlayerPrefs.GetInt("Coins", 0);
		}
	}

	public static Store instance = null;

	#region LERP
	private bool needUpdateCoinOrCore;
	private int lerpTime = 1;
	private float lerpFactor;
	private int startLerpCoin;
	private int endLerpCoin;
	private int startLerpCore;
	private int endLerpCore;

	private void Update(){
		if (needUpdateCoinOrCore) {
			lerpFactor += Time.deltaTime / lerpTime;
			GUIController.coins = (int) Mathf.Lerp(startLerpCoin, endLerpCoin, lerpFactor);
			GUIController.lifeGems = (int) Mathf.Lerp(startLerpCore, endLerpCore, lerpFactor);
			if (lerpFactor >= 1f) {
				needUpdateCoinOrCore = false;
				guiControllerInstance.CheckBoosterPrice();
			}
		}
	}

	public void InitLerpCoinOrCore(int startCoin, int endCoin, int startCore = -1, int endCore = -1){
		needUpdateCoinOrCore = true;
		lerpFactor = 0;
		if (startCore == -1 && endCore == -1) {
		  startCore = GUIController.lifeGems;
		  endCore = startCore;
		}
		this.startLerpCoin = startCoin;
		this.endLerpCoin = endCoin;
		this.startLerpCore = startCore;
		this.endLerpCore = endCore;
	}
	#endregion

	public void InitStore () {
		instance = this;
		manager = this.GetComponent<StorePlatformManager>();
		guiControllerInstance = GetComponent<GUIController>();
		packs = new Dictionary<string, Pack>();
		ProductIDInitialization();
	}

	public void InitStoreBilling () {
		RequestProductsData();
	}

    public void RetryAppleIAB () {
	}

	public void RequestProductsData () {
		#if UNITY_ANDROID
		GoogleIAB.queryInventory(productIdentifiers);
		#endif // UNITY_ANDROID
	}

	public void EditCoinsCount(int index, int value){
		Pack pack = CoinsPacks[index];
		pack.count = value;
		pack.color = pack.item.countLabel.color;
		CoinsPacks[index] = pack;
	}

	void ProductIDInitialization(){
		productIdentifiers = new string[CoinsPacks.Count + 1];
		for (int i = 0; i < CoinsPacks.Count ; i++ ) {
			productIdentifiers[i] = CoinsPacks[i].ID;
		}
		productIdentifiers[productIdentifiers.Length - 1] = adItems[0].ID;
	}

	public void ItemsInitialization ()
	{
		for (int i = 0 ; i != CoinsPacks.Count ; i ++)
		{
			if (!packs.ContainsKey(CoinsPacks[i].ID))
				packs.Add(CoinsPacks[i].ID, CoinsPacks[i]);
			CoinsPacks[i].item.itemID = CoinsPacks[i].ID;
			CoinsPacks[i].item.priceLabel.text = GetPrice(CoinsPacks[i].ID);
			CoinsPacks[i].item.countLabel.text = CoinsPacks[i].count.ToString();
		}
		for (int i = 0 ; i != adItems.Count ; i ++)
		{
			adItems[i].item.itemID = adItems[i].ID;
			adItems[i].item.priceLabel.text = GetPrice(adItems[i].ID);
		}
		if (!packs.ContainsKey(adItems[0].ID))
			packs.Add(adItems[0].ID, adItems[0]);
	}

	public void CompletePurchase (string productID, string transactionID){
		if (packs.ContainsKey(productID)) {
			Pack item = packs [productID];

			SoundManager.PlaySound(GameSounds.BuyingSoundCoins, 1);
			if (ShopEndManager.isRevivePurchase) {
				ShopEndManager.isRevivePurchase = false;
				InitLerpCoinOrCore(coins, coins + item.count - ShopEndManager.coinsNeededToRevive, GUIController.lifeGems, GUIController.lifeGems + ShopEndManager.coinsNeededToRevive / ShopEndManager.gemUnitPrice);
				ShopEndManager.instance.StartLerp();
				GameObject loader = GameLoader.guiController.endScreen_ShopPanel.transform.GetChild(2).gameObject;
				loader.SetActive(false);
				GameLoader.guiController.endScreen_ShopPanel.SetActive(false);
			} 
			else
			{
				switch (item.type)
				{
				case "coin":
					InitLerpCoinOrCore(coins, coins + item.count);
					break;
				case "ad":
					guiControllerInstance.ChangeNoAdsColorOnBuy();
					PlayerPrefs.SetInt("isPremiumVersion", 1);
					break;
				}
			}
			string productName = packs[productID].GPItemID;
			MATScript.CompletePurchaseEvent(productName);
			if (PurchasesCount () == 0) {
				GAManager.SendCustomDim (GACustomDim.FirstPurchaseDate, string.Empty);
			}
			if (item.type == "coin") {
				GAManager.SendEvent (GAEventCategories.IAP, item.type, item.count + "/" + GetPrice (item.ID));
				int customDimIndex = 1;
				int purchasesCount = PurchasesCount ();
				GAManager.SendCustomDim ((GACustomDim)customDimIndex, purchasesCount.ToString ());
				double GAtransactionAmount = 0;
				if (double.TryParse (GetPrice (item.ID), out GAtransactionAmount)) {
					GAManager.SendTransaction (transactionID, "IAP store", GAtransactionAmount, 0, 0, GetCurrencyCode (productID));
					GAManager.SendItem (transactionID, item.name, productID, item.type, GAtransactionAmount, 1, GetCurrencyCode (productID));
				}
			}
			string purchaseType = GUIController.savedOldPurchaseType;
			int coinsWithPurchase = coins + item.count - ShopEndManager.coinsNeededToRevive;
			GUIController.returnBillingPurchase = true;
			switch (purchaseType){
			case "shield":
				if (coinsWithPurchase - GUIController.savedPrice >= 0){
					guiControllerInstance.ShopPwBuy1OnClick(false);
					guiControllerInstance.ShopPwUpMenuOnClick();
				}
				break;
			case "magnet":
				if (coinsWithPurchase - GUIController.savedPrice >= 0){
					guiControllerInstance.ShopPwBuy2OnClick(false);
					guiControllerInstance.ShopPwUpMenuOnClick();
				}
				break;
			case "score":
				if (coinsWithPurchase - GUIController.savedPrice >= 0){
					guiControllerInstance.ShopPwBuy3OnClick(false);
					guiControllerInstance.ShopPwUpMenuOnClick();
				}
				break;
			case "core":
				if (coinsWithPurchase - GUIController.savedPrice >= 0){
					int coreArrayPosition = 0;
					for (int i = 0 ; i < CoreManager.instance.coreShop.Count; i++) {
						if(CoreManager.instance.coreShop[i].price == GUIController.savedPrice){
							coreArrayPosition = i;
							break;
						}
					}
					CoreManager.CorePacks p = CoreManager.instance.coreShop[coreArrayPosition];
					GAManager.SendEvent (GAEventCategories.shop, GAEventActions.buy_life_gems, p.count + ", Price :" + p.price);
					guiControllerInstance.ShopCoreBuyOnClick(coreArrayPosition);
					guiControllerInstance.ShopGemMenuOnClick();
				}
				break;
			}
		}
		guiControllerInstance.CheckBoosterPrice();
	}

	public void FailedPurchase(string error){
	}

	public int PurchasesCount (){
		return manager.purchasesCount;
	}

	public static void InitBuyPopup (string itemID){
		try {
			if (packs.ContainsKey(itemID))
				guiControllerInstance.ShopBuyConsumable(packs[itemID]);
		}catch(NullReferenceException){}
	}

    public static void Buy (string productID){
        try {
            manager.InitPurchase(productID);
        }
        catch(NullReferenceException){}
	}

	public static string GetPrice (string productID){
		if (GameLoader.isConnectedToInternet){
			return manager.GetFormattedPrice(productID);
		}
		return null;
	}

	public static string GetCurrencyCode(string productID){
		string priceCode = Regex.Replace (GetPrice (productID), "[\\d-]", string.Empty);
		return priceCode.Replace (" ", string.Empty);
	}

	public void NoInternetPopup (bool active){
	}

    #region Awiting response from store

    public void SwitchPopupWaitBilling (bool error, string message)
    {
        guiControllerInstance.loaderBilling.SetActive(false);
    }
    #endregion
}

public class StoreItem : MonoBehaviour {
	public string itemID;
	public Text priceLabel;
	public Text countLabel;
	public Text nameLabel;
	private GameObject guiObject;
	private GUIController guiController;
	private bool blockClic;

	void Awake(){
		guiObject = GameObject.Find ("GUIObject");
		guiController = guiObject.GetComponent<GUIController> ();
	}

	void Start(){
		GetComponent<Button>().onClick.RemoveAllListeners();
		GetComponent<Button>().onClick.AddListener(OnClick);
	}

	public void OnClick(){
		if(!blockClic){
			StartCoroutine (WaitLoader ());
		}
	}

	public IEnumerator WaitLoader(){
		blockClic = true;
		guiController.loaderBilling.SetActive(true);
		yield return new WaitForSeconds (0.2f);
		Store.InitBuyPopup(itemID);
		blockClic = false;
	}

}
