// Stand-in for the Amazon in-app purchasing plug-in (AmazonIAP, AmazonIAPManager, AmazonItem, AmazonReceipt), written
// from CoinStoreManager.cs. No store is reached and nothing is paid: an item data request lists every sku asked for
// as available (no price known), and every purchase ends in purchaseFailedEvent, unless a test has called
// SimulateSuccessfulPurchaseForTest just before (nothing else sets it).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AmazonIAP
{
	static bool nextPurchaseSucceedsForTest;

	/// <summary>Test hook: the next initiatePurchaseRequest succeeds once. Only a test calls this.</summary>
	public static void SimulateSuccessfulPurchaseForTest()
	{
		nextPurchaseSucceedsForTest = true;
	}

	public static void initiateItemDataRequest(string[] skus)
	{
		Debug.Log("AmazonIAP: initiateItemDataRequest " + string.Join(", ", skus));
		List<AmazonItem> items = skus.Select(sku => new AmazonItem { sku = sku, title = sku, description = sku, price = string.Empty }).ToList();
		AmazonIAPManager.itemDataRequestFinishedEvent?.Invoke(new List<string>(), items);
	}

	public static void initiatePurchaseRequest(string sku)
	{
		Debug.Log("AmazonIAP: initiatePurchaseRequest " + sku);
		if (!nextPurchaseSucceedsForTest)
		{
			AmazonIAPManager.purchaseFailedEvent?.Invoke("unpaid: no store in this build (" + sku + ")");
			return;
		}
		nextPurchaseSucceedsForTest = false;
		AmazonIAPManager.purchaseSuccessfulEvent?.Invoke(new AmazonReceipt { sku = sku });
	}
}

public static class AmazonIAPManager
{
	public static Action itemDataRequestFailedEvent;
	public static Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
	public static Action<string> purchaseFailedEvent;
	public static Action<AmazonReceipt> purchaseSuccessfulEvent;
	public static Action purchaseUpdatesRequestFailedEvent;
	public static Action<List<string>, List<AmazonReceipt>> purchaseUpdatesRequestSuccessfulEvent;
	public static Action<bool> onSdkAvailableEvent;
	public static Action<string> onGetUserIdResponseEvent;
}

public class AmazonItem
{
	public string sku;
	public string title;
	public string description;
	public string price;
}

public class AmazonReceipt
{
	public string sku;
}
