// Stand-in for the Google Play billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo), written
// from CoinStoreManager.cs. No store is reached and nothing is paid: a query lists the products asked for (no price
// known) with the purchases not yet consumed (none unless a test made one), and every purchase ends in
// purchaseFailedEvent, unless a test has called SimulateSuccessfulPurchaseForTest just before (nothing else sets it).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class GoogleIAB
{
	static bool nextPurchaseSucceedsForTest;
	static bool logging;
	static readonly HashSet<string> ownedProducts = new HashSet<string>();

	/// <summary>Test hook: the next purchaseProduct succeeds once. Only a test calls this.</summary>
	public static void SimulateSuccessfulPurchaseForTest()
	{
		nextPurchaseSucceedsForTest = true;
	}

	public static void init(string publicKey)
	{
		Debug.Log("GoogleIAB: init (no store here)");
		GoogleIABManager.billingSupportedEvent?.Invoke();
	}

	public static void enableLogging(bool shouldEnable)
	{
		logging = shouldEnable;
	}

	public static void queryInventory(string[] skus)
	{
		Log("queryInventory " + string.Join(", ", skus));
		List<GoogleSkuInfo> infos = skus.Select(sku => new GoogleSkuInfo { productId = sku, title = sku, description = sku, price = string.Empty }).ToList();
		List<GooglePurchase> purchases = skus.Where(ownedProducts.Contains).Select(Purchase).ToList();
		GoogleIABManager.queryInventorySucceededEvent?.Invoke(purchases, infos);
	}

	public static void purchaseProduct(string sku)
	{
		Log("purchaseProduct " + sku);
		if (!nextPurchaseSucceedsForTest)
		{
			GoogleIABManager.purchaseFailedEvent?.Invoke("unpaid: no store in this build (" + sku + ")");
			return;
		}
		nextPurchaseSucceedsForTest = false;
		ownedProducts.Add(sku);
		GoogleIABManager.purchaseSucceededEvent?.Invoke(Purchase(sku));
	}

	public static void consumeProduct(string sku)
	{
		Log("consumeProduct " + sku);
		if (!ownedProducts.Remove(sku))
		{
			GoogleIABManager.consumePurchaseFailedEvent?.Invoke("no purchase of " + sku + " to consume");
			return;
		}
		GoogleIABManager.consumePurchaseSucceededEvent?.Invoke(Purchase(sku));
	}

	static GooglePurchase Purchase(string sku)
	{
		return new GooglePurchase { productId = sku, purchaseState = GooglePurchase.GooglePurchaseState.Purchased, purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
	}

	static void Log(string message)
	{
		if (logging)
		{
			Debug.Log("GoogleIAB: " + message);
		}
	}
}

public static class GoogleIABManager
{
	public static Action billingSupportedEvent;
	public static Action<string> billingNotSupportedEvent;
	public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static Action<string> queryInventoryFailedEvent;
	public static Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static Action<GooglePurchase> purchaseSucceededEvent;
	public static Action<string> purchaseFailedEvent;
	public static Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static Action<string> consumePurchaseFailedEvent;
}

public class GooglePurchase
{
	public enum GooglePurchaseState
	{
		Purchased
	}

	public string productId;
	public GooglePurchaseState purchaseState;
	public long purchaseTime;
}

public class GoogleSkuInfo
{
	public string productId;
	public string title;
	public string description;
	public string price;
}
