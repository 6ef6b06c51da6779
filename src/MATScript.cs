/*
 * Reports app sessions and in-app purchases to the MAT tracking SDK through MATBinding. Awake
 * initializes the SDK and optionally turns on debug mode and duplicate events. It then records a
 * session and an install event, and a new session is recorded each time the app resumes.
 * CompletePurchaseEvent maps a store product ID to one of six fixed packs by substring, then
 * passes that pack's name, price, quantity and ID to MATBuyItem, which builds and sends a purchase
 * event.
 */
using UnityEngine;
using MATSDK;

public class MATScript : MonoBehaviour 
{
	public static string advertiserID = "YOUR_MAT_ADVERTISER_ID";
	public static string convertionKey = "YOUR_MAT_CONVERSION_KEY";
	public static string packageName = "com.garrenia.tubeproject";
	public static string tasDeCoinsID = "1001180651";
	public static string sacDeCoinsID = "1001180915";
	public static string caisseDeCoinsID = "1001181233";
	public static string capsuleDeCoinsID = "1001182175";
	public static string cargaisonDeCoinsID = "1001183623";
	public static string noAdsID = "1002143835";
	public static string installID="1000712665";

	/// <summary>
	/// These prices are in euros, matching the currency code that MATBuyItem sends.
	/// </summary>
	public static double cargaisonDeCoinsPrice = 49.99;
	public static double capsuleDeCoinsPrice = 14.99;
	public static double caisseDeCoinsPrice = 4.99;
	public static double sacDeCoinsPrice = 1.99;
	public static double tasDeCoinsPrice = 0.99;
	public static double noAdsPrice = 0.99;
	public static string tasDeCoinsName = "Tas de Coins";
	public static string sacDeCoinsName = "Sac de Coins";
	public static string caisseDeCoinsName = "Caisse de Coins";
	public static string capsuleDeCoinsName = "Capsule de Coins";
	public static string cargaisonDeCoinsName = "Cargaison de Coins";
	public static string noAdsName = "No ads";
	
	public bool debugActivate;

	void Awake() 
	{
		MATBinding.Init (advertiserID, convertionKey);
		if (debugActivate) {
			MATBinding.SetDebugMode (true);
			MATBinding.SetAllowDuplicates (true);
		}
		
		MATBinding.MeasureSession ();

		MATBinding.SetPackageName (packageName);
		MATBinding.MeasureEvent (installID);
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// pauseStatus false means the app is resuming, so that is when a new session is counted.
		if (!pauseStatus)
		{
			MATBinding.MeasureSession();
		}
	}

	public static void CompletePurchaseEvent(string productID)
	{
		// The checks run in order and use Contains, so the first matching substring wins. An ID
		// that matches none of them sends nothing.
		if(productID.Contains("pack1"))
			MATBuyItem(tasDeCoinsName, tasDeCoinsPrice, 1000, tasDeCoinsID);
		else if(productID.Contains("pack2"))
			MATBuyItem(sacDeCoinsName, sacDeCoinsPrice, 2500, sacDeCoinsID);
		else if(productID.Contains("pack3"))
			MATBuyItem(caisseDeCoinsName, caisseDeCoinsPrice, 6500, caisseDeCoinsID);
		else if(productID.Contains("pack4"))
			MATBuyItem(capsuleDeCoinsName, capsuleDeCoinsPrice, 15000, capsuleDeCoinsID);
		else if(productID.Contains("pack5"))
			MATBuyItem(cargaisonDeCoinsName, cargaisonDeCoinsPrice, 90000, cargaisonDeCoinsID);
		else if(productID.Contains("premium"))
			MATBuyItem(noAdsName, noAdsPrice, 1, noAdsID);
	}

	public static void MATBuyItem(string itemName, double itemPrice, int itemQuantity, string itemID)
	{
		MATItem item = new MATItem("Item " + itemName);
		item.name = itemName;
		// Unit price is the pack price divided by its coin count, e.g. 0.99 / 1000 = 0.00099 per
		// coin for pack1, while revenue keeps the whole price.
		item.unitPrice = itemPrice / itemQuantity;
		item.quantity = itemQuantity;
		item.revenue = itemPrice;
		item.attribute1 = "Test attribut supplémentaire " + itemName;
		
		
		MATItem[] items = new MATItem[] {
			item
		};
		
		MATEvent purchaseEvent = new MATEvent ("purchase");
		purchaseEvent.revenue = itemPrice;
		purchaseEvent.currencyCode = "EUR";
		purchaseEvent.contentId = itemID;
		purchaseEvent.eventItems = items;
		purchaseEvent.advertiserRefId = advertiserID;
		
		MATBinding.MeasureEvent (purchaseEvent);
	}
}
