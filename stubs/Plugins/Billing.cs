// Stand-in for the billing plug-in (Prime31: Google Play and Amazon in-app purchases). It answers
// unpaid: every purchase fails and the inventory holds no purchase, except one that a test's own call
// to RecordPurchase put there. It lists the products asked for, at the prices set with SetPrice.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
	public class GoogleSkuInfo
	{
		public string productId;
		public string price;
		public override string ToString() { return productId + " " + price; }
	}

	public class GooglePurchase
	{
		public string productId;
		public override string ToString() { return productId; }
	}

	public class AmazonItem
	{
		public string sku;
		public string price;
	}

	public class AmazonReceipt
	{
		public string sku;
		public override string ToString() { return sku; }
	}

	public static class Utils
	{
		public static void logObject(object obj)
		{
			if (obj is System.Collections.IEnumerable items && !(obj is string))
			{
				foreach (object item in items) Debug.Log(item);
			}
			else
			{
				Debug.Log(obj);
			}
		}
	}

	public static class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void BillingSupported() { billingSupportedEvent?.Invoke(); }
		internal static void InventorySucceeded(List<GooglePurchase> p, List<GoogleSkuInfo> s) { queryInventorySucceededEvent?.Invoke(p, s); }
		internal static void InventoryFailed(string error) { queryInventoryFailedEvent?.Invoke(error); }
		internal static void PurchaseFailed(string error, int response) { purchaseFailedEvent?.Invoke(error, response); }
	}

	public static class IAP
	{
		/// <summary>Product ids the store says the player owns: only a test's own call adds one.</summary>
		static readonly List<string> owned = new List<string>();
		static readonly Dictionary<string, string> prices = new Dictionary<string, string>();
		/// <summary>The product ids of the last product request.</summary>
		public static string[] requestedProductIds = new string[0];
		/// <summary>Set by a test: the next inventory query fails.</summary>
		public static bool failNextInventoryQuery;

		public static void RecordPurchase(string productId) { owned.Add(productId); }
		public static void SetPrice(string productId, string price) { prices[productId] = price; }
		public static void Clear()
		{
			owned.Clear();
			prices.Clear();
			requestedProductIds = new string[0];
			failNextInventoryQuery = false;
		}
		internal static string PriceOf(string id) { return prices.TryGetValue(id, out string p) ? p : string.Empty; }

		public static void init(string androidPublicKey)
		{
			Debug.Log("Billing: init");
			// The supported event fires before init returns; with the real plug-in the answer
			// comes later from the store.
			GoogleIABManager.BillingSupported();
		}

		public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<GoogleSkuInfo>> completionHandler)
		{
			requestedProductIds = androidSkus;
			if (failNextInventoryQuery)
			{
				failNextInventoryQuery = false;
				GoogleIABManager.InventoryFailed("inventory query failed");
				return;
			}
			List<GoogleSkuInfo> skus = androidSkus.Select(id => new GoogleSkuInfo { productId = id, price = PriceOf(id) }).ToList();
			List<GooglePurchase> purchases = owned.Where(androidSkus.Contains).Select(id => new GooglePurchase { productId = id }).ToList();
			// The inventory event and the completion handler both run before the call returns, and
			// every id asked for is listed, with an empty price unless SetPrice gave one; a real
			// store answers later, lists only products it knows and gives their prices.
			GoogleIABManager.InventorySucceeded(purchases, skus);
			completionHandler?.Invoke(skus);
		}

		public static void purchaseNonconsumableProduct(string productId, Action<bool, string> completionHandler)
		{
			const string error = "payment not made";
			GoogleIABManager.PurchaseFailed(error, 1);
			completionHandler?.Invoke(false, error);
		}
	}

	public static class AmazonIAPManager
	{
		public static event Action itemDataRequestFailedEvent;
		public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
		public static event Action<string> purchaseFailedEvent;
		public static event Action<AmazonReceipt> purchaseSuccessfulEvent;
		public static event Action purchaseUpdatesRequestFailedEvent;
		public static event Action<List<string>, List<AmazonReceipt>> purchaseUpdatesRequestSuccessfulEvent;
		public static event Action<bool> onSdkAvailableEvent;
		public static event Action<string> onGetUserIdResponseEvent;

		internal static void ItemDataFinished(List<string> unavailable, List<AmazonItem> items) { itemDataRequestFinishedEvent?.Invoke(unavailable, items); }
		internal static void ItemDataFailed() { itemDataRequestFailedEvent?.Invoke(); }
		internal static void PurchaseFailed(string reason) { purchaseFailedEvent?.Invoke(reason); }
	}

	public static class AmazonIAP
	{
		public static void initiateItemDataRequest(string[] items)
		{
			IAP.requestedProductIds = items;
			if (IAP.failNextInventoryQuery)
			{
				IAP.failNextInventoryQuery = false;
				AmazonIAPManager.ItemDataFailed();
				return;
			}
			// Every sku asked for is listed as available and none as unavailable, and the event
			// fires at once, whereas Amazon answers later and reports unknown skus as unavailable.
			AmazonIAPManager.ItemDataFinished(new List<string>(), items.Select(id => new AmazonItem { sku = id, price = IAP.PriceOf(id) }).ToList());
		}

		public static void initiatePurchaseRequest(string sku)
		{
			AmazonIAPManager.PurchaseFailed("payment not made");
		}
	}
}
