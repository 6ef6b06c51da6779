// Stand-in for Prime31's Google Play billing plugin (not here): a plain store that answers unpaid unless a test pays the next purchase.
using System.Collections.Generic;
using UnityEngine;

namespace Prime31 {
	public static class GoogleIAB {
		static bool payNext;
		static bool initialized;
		static int orderCount;
		static readonly List<GooglePurchase> owned = new List<GooglePurchase>();

		// Test hook (nothing in the game calls it): the next purchaseProduct succeeds.
		public static void PayNextPurchaseForTest() {
			payNext = true;
		}

		// Test hook: forget the pay flag, the owned products and every subscriber (a fresh world).
		public static void ResetForTest() {
			payNext = false;
			initialized = false;
			orderCount = 0;
			owned.Clear();
			GoogleIABManager.Clear();
		}

		public static void init(string publicKey) {
			initialized = true;
			Engine.Later(() => GoogleIABManager.RaiseBillingSupported());
		}

		// As the plugin: no inventory before init has set billing up.
		public static void queryInventory(string[] skus) {
			if (!initialized) {
				Engine.Later(() => GoogleIABManager.RaiseQueryInventoryFailed("Billing not set up: call init first"));
				return;
			}
			List<GooglePurchase> purchases = new List<GooglePurchase>(owned);
			List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
			foreach (string sku in skus)
				infos.Add(new GoogleSkuInfo { productId = sku, price = "" });
			Engine.Later(() => GoogleIABManager.RaiseQueryInventorySucceeded(purchases, infos));
		}

		public static void purchaseProduct(string sku) {
			if (!payNext) {
				Engine.Later(() => GoogleIABManager.RaisePurchaseFailed("Purchase not paid (billing stand-in)", 6));
				return;
			}
			payNext = false;
			orderCount++;
			GooglePurchase purchase = new GooglePurchase { productId = sku, orderId = "stand-in-order-" + orderCount };
			owned.Add(purchase);
			Engine.Later(() => GoogleIABManager.RaisePurchaseSucceeded(purchase));
		}

		public static void consumeProduct(string sku) {
			GooglePurchase purchase = owned.Find(p => p.productId == sku);
			if (purchase == null) {
				Engine.Later(() => GoogleIABManager.RaiseConsumePurchaseFailed("Product not owned: " + sku));
				return;
			}
			owned.Remove(purchase);
			Engine.Later(() => GoogleIABManager.RaiseConsumePurchaseSucceeded(purchase));
		}
	}
}
