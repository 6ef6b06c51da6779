/*
 * Connects the Store component on this GameObject to Google Play in-app billing through the
 * Prime31 GoogleIAB plugin. Billing is initialized only after Google Play Games sign-in succeeds.
 * Once billing is reported as supported, Store requests product data. The inventory reply then
 * stores the SKU list and purchase count before Store sets up its items. Purchase results go back
 * to Store and the shop UI, and InitPurchase either buys or consumes a product depending on
 * GUIController.consume.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Prime31;

public class StorePlatformManager : MonoBehaviour { 
	public string GooglePlayPublicKey;
	private Store store;
	public int purchasesCount;
	private List<GoogleSkuInfo> itemsList;
	void Awake()
	{
		store = GetComponent<Store> ();
		SetListeners ();

		GPGManager.authenticationSucceededEvent += GoogleIABInit;
		GPGManager.authenticationFailedEvent += GoogleIABInitFailed;
	}
	private void GoogleIABInitFailed(string error){
	}
	void GoogleIABInit(string auth)
	{
		GoogleIAB.init(GooglePlayPublicKey);
		// Unsubscribing both sign-in handlers means a later re-authentication does not initialize
		// billing again.
		GPGManager.authenticationSucceededEvent -= GoogleIABInit;
		GPGManager.authenticationFailedEvent -= GoogleIABInitFailed;
	}

	void OnDisable()
	{
		FreeListeners ();
	}

	void SetListeners()
	{
		GoogleIABManager.purchaseSucceededEvent += PurchaseCompleteEvent;
		GoogleIABManager.purchaseFailedEvent += PurchaseFailedEvent;
		// A successful consume is handled exactly like a purchase, so Store.CompletePurchase runs
		// in either case.
		GoogleIABManager.consumePurchaseSucceededEvent += PurchaseCompleteEvent;
		GoogleIABManager.consumePurchaseFailedEvent += ConsumeFailedEvent;
		GoogleIABManager.queryInventorySucceededEvent += ProductListRecieve;
		GoogleIABManager.billingSupportedEvent += InitializationCompleteEvent;
		GoogleIABManager.billingNotSupportedEvent += InitializationFailedEvent;
		GoogleIABManager.queryInventoryFailedEvent += InventoryFailedEvent;
	}

	void FreeListeners()
	{
		GoogleIABManager.purchaseSucceededEvent -= PurchaseCompleteEvent;
		GoogleIABManager.purchaseFailedEvent -= PurchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= PurchaseCompleteEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= ConsumeFailedEvent;
		GoogleIABManager.billingSupportedEvent -= InitializationCompleteEvent;
		GoogleIABManager.billingNotSupportedEvent -= InitializationFailedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= ProductListRecieve;
		GoogleIABManager.queryInventoryFailedEvent -= InventoryFailedEvent;
	}

	void InventoryFailedEvent(string error)
	{
		Debug.Log ("Inventory failed IAP " + error);
	}

	void InitializationCompleteEvent()
	{
		Debug.Log ("Init sucess IAP ");
		store.RequestProductsData ();
	}

	void InitializationFailedEvent(string error)
	{
		Debug.Log("Init failed IAP");
	}

	void PurchaseCompleteEvent(GooglePurchase purchase)
	{
		store.SwitchPopupWaitBilling (false, "ok");
		store.CompletePurchase(purchase.productId, purchase.orderId);
		// Adds this session's purchases on top of the history count set by ProductListRecieve.
		purchasesCount ++;
		ShopEndManager.ActiveBillingLoader (false);
	} 

	void ConsumeFailedEvent(string error)
	{
		store.SwitchPopupWaitBilling (true, error);
		ShopEndManager.ActiveBillingLoader (false);
	}

	void PurchaseFailedEvent(String error, int count)
	{
		Debug.Log ("purchase failed : " + error);
		store.SwitchPopupWaitBilling (true, error);
		ShopEndManager.ActiveBillingLoader (false);
		GameLoader.guiController.errorBillingPopup.SetActive (true);
	}

	void PurchaseCancelledEvent()
	{
		store.SwitchPopupWaitBilling (true, "Purchase fail");
		ShopEndManager.ActiveBillingLoader (false);
	}

	void ProductListRecieve(List<GooglePurchase> purchaseHistory, List<GoogleSkuInfo> productList)
	{
		itemsList = productList;
		// Overwrites purchasesCount with the number of owned purchases reported by the inventory
		// query.
		purchasesCount = purchaseHistory.Count;
		store.ItemsInitialization ();
	}

	public void InitPurchase(string productID)
	{
		Debug.Log ("consume "+GUIController.consume);

		if(GUIController.consume==false){
			GoogleIAB.purchaseProduct (productID);
		}else{
			GoogleIAB.consumeProduct (productID);
		}
	}

	public string GetFormattedPrice(string productID)
	{
		// Returns an empty string when the product is not in the list that ProductListRecieve
		// stored.
		if(itemsList.Find(sku => sku.productId == productID) != null)
		{
			GoogleSkuInfo skuInfo = itemsList.Find(sku => sku.productId == productID);
			return skuInfo.price;
		}
		return String.Empty;
	}
}
