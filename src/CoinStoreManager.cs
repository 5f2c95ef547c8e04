/*
 * Runs the in-game coin store against either Google Play billing or Amazon IAP, whichever
 * GameBalancing selects when the component is enabled. OnEnable subscribes to that store's events
 * and OnDisable removes the same set. StartConnect then queries the product ids, and the success
 * handlers fill _products and write titles, prices and coin amounts into the package text meshes.
 * A package button calls TryPurchaseProduct, the store answers through events, and
 * RewardPurchaseMadeWithProductID or a Show method opens the feedback popup. The flags
 * feedbackPopupIsSuccess, feedbackPopupCloseCoinstore, coinsGiven and purchaseInProgress decide
 * what the popup's OK button and the other buttons do.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CoinStoreManager : MonoBehaviour
{
	public GameObject mainPopup;

	public GameObject coinContentHolder;

	public GameObject parentContentHolder;

	public tk2dTextMesh loadingTextMesh;

	public List<tk2dTextMesh> coinPackageTitleTextMeshes;

	public List<tk2dTextMesh> coinPackageTitleShadowTextMeshes;

	public List<tk2dTextMesh> coinPackagePriceTextMeshes;

	public List<tk2dTextMesh> coinPackagePriceShadowTextMeshes;

	public List<tk2dTextMesh> coinPackageProductDescriptionTextMeshes;

	public CoinStoreFeedBackPopup coinStoreFeedBackPopup;

	/// <summary>
	/// When true, OK on the feedback popup closes the whole store instead of only hiding the popup;
	/// only ShowProductRequestFailed sets it.
	/// </summary>
	private bool feedbackPopupCloseCoinstore;

	private string[] productIdentifiers;

	/// <summary>
	/// Index into productIdentifiers and iapCoinAmounts of the last rewarded purchase, passed to
	/// PlayerModule when OK grants the coins.
	/// </summary>
	private int boughtProductIndex;

	/// <summary>
	/// Stops the coins from being granted twice if OK is pressed again during the animation delay;
	/// cleared each time a success popup opens.
	/// </summary>
	private bool coinsGiven;

	private bool feedbackPopupIsSuccess;

	/// <summary>
	/// Set when a purchase request is sent and cleared by the success and failure paths; while set,
	/// CloseButtonPressed does nothing.
	/// </summary>
	private bool purchaseInProgress;

	/// <summary>
	/// Read in OnEnable and kept, so OnDisable detaches from the same store it attached to.
	/// </summary>
	private bool isGooglePlay;

	/// <summary>
	/// Products the store reported, in the store's order; null until a product query returns, and
	/// that order decides which text mesh slot each product fills.
	/// </summary>
	private List<IAPProduct> _products;

	private void OnEnable()
	{
		// The store choice is fixed for this enable cycle; the lines after it reset the popup to
		// its opening layout on every enable.
		this.isGooglePlay = GameBalancing.Instance().isGooglePlay;
		this.mainPopup.gameObject.SetActive(true);
		this.coinStoreFeedBackPopup.gameObject.SetActive(false);
		this.parentContentHolder.gameObject.SetActive(false);
		this.loadingTextMesh.gameObject.SetActive(false);
		this.feedbackPopupCloseCoinstore = false;
		if (this.isGooglePlay)
		{
			// Handlers must be attached before StartConnect runs, because query and purchase
			// results arrive only through these events.
			GoogleIABManager.billingSupportedEvent += new Action(this.BillingSupportedEvent_GIAB);
			GoogleIABManager.billingNotSupportedEvent += new Action<string>(this.BillingNotSupportedEvent_GIAB);
			GoogleIABManager.queryInventorySucceededEvent += new Action<List<GooglePurchase>, List<GoogleSkuInfo>>(this.QueryInventorySucceededEvent_GIAB);
			GoogleIABManager.queryInventoryFailedEvent += new Action<string>(this.QueryInventoryFailedEvent_GIAB);
			GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += new Action<string, string>(this.PurchaseCompleteAwaitingVerificationEvent_GIAB);
			GoogleIABManager.purchaseSucceededEvent += new Action<GooglePurchase>(this.PurchaseSucceededEvent_GIAB);
			GoogleIABManager.purchaseFailedEvent += new Action<string>(this.PurchaseFailedEvent_GIAB);
			GoogleIABManager.consumePurchaseSucceededEvent += new Action<GooglePurchase>(this.ConsumePurchaseSucceededEvent_GIAB);
			GoogleIABManager.consumePurchaseFailedEvent += new Action<string>(this.ConsumePurchaseFailedEvent_GIAB);
		}
		else
		{
			AmazonIAPManager.itemDataRequestFailedEvent += new Action(this.ItemDataRequestFailedEvent_AMZN);
			AmazonIAPManager.itemDataRequestFinishedEvent += new Action<List<string>, List<AmazonItem>>(this.ItemDataRequestFinishedEvent_AMZN);
			AmazonIAPManager.purchaseFailedEvent += new Action<string>(this.PurchaseFailedEvent_AMZN);
			AmazonIAPManager.purchaseSuccessfulEvent += new Action<AmazonReceipt>(this.PurchaseSuccessfulEvent_AMZN);
			AmazonIAPManager.purchaseUpdatesRequestFailedEvent += new Action(this.PurchaseUpdatesRequestFailedEvent_AMZN);
			AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent += new Action<List<string>, List<AmazonReceipt>>(this.PurchaseUpdatesRequestSuccessfulEvent_AMZN);
			AmazonIAPManager.onSdkAvailableEvent += new Action<bool>(this.OnSdkAvailableEvent_AMZN);
			AmazonIAPManager.onGetUserIdResponseEvent += new Action<string>(this.OnGetUserIdResponseEvent_AMZN);
		}
	}

	private void OnDisable()
	{
		if (this.isGooglePlay)
		{
			// Removing a newly created delegate works because C# delegate equality compares target
			// and method, so this detaches the instances added in OnEnable.
			GoogleIABManager.billingSupportedEvent -= new Action(this.BillingSupportedEvent_GIAB);
			GoogleIABManager.billingNotSupportedEvent -= new Action<string>(this.BillingNotSupportedEvent_GIAB);
			GoogleIABManager.queryInventorySucceededEvent -= new Action<List<GooglePurchase>, List<GoogleSkuInfo>>(this.QueryInventorySucceededEvent_GIAB);
			GoogleIABManager.queryInventoryFailedEvent -= new Action<string>(this.QueryInventoryFailedEvent_GIAB);
			GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= new Action<string, string>(this.PurchaseCompleteAwaitingVerificationEvent_GIAB);
			GoogleIABManager.purchaseSucceededEvent -= new Action<GooglePurchase>(this.PurchaseSucceededEvent_GIAB);
			GoogleIABManager.purchaseFailedEvent -= new Action<string>(this.PurchaseFailedEvent_GIAB);
			GoogleIABManager.consumePurchaseSucceededEvent -= new Action<GooglePurchase>(this.ConsumePurchaseSucceededEvent_GIAB);
			GoogleIABManager.consumePurchaseFailedEvent -= new Action<string>(this.ConsumePurchaseFailedEvent_GIAB);
		}
		else
		{
			AmazonIAPManager.itemDataRequestFailedEvent -= new Action(this.ItemDataRequestFailedEvent_AMZN);
			AmazonIAPManager.itemDataRequestFinishedEvent -= new Action<List<string>, List<AmazonItem>>(this.ItemDataRequestFinishedEvent_AMZN);
			AmazonIAPManager.purchaseFailedEvent -= new Action<string>(this.PurchaseFailedEvent_AMZN);
			AmazonIAPManager.purchaseSuccessfulEvent -= new Action<AmazonReceipt>(this.PurchaseSuccessfulEvent_AMZN);
			AmazonIAPManager.purchaseUpdatesRequestFailedEvent -= new Action(this.PurchaseUpdatesRequestFailedEvent_AMZN);
			AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent -= new Action<List<string>, List<AmazonReceipt>>(this.PurchaseUpdatesRequestSuccessfulEvent_AMZN);
			AmazonIAPManager.onSdkAvailableEvent -= new Action<bool>(this.OnSdkAvailableEvent_AMZN);
			AmazonIAPManager.onGetUserIdResponseEvent -= new Action<string>(this.OnGetUserIdResponseEvent_AMZN);
		}
	}

	private void Awake()
	{
		// Index order matters: entries 0 to 2 back the first three package buttons and the
		// iapCoinAmounts index used when rewarding.
		this.productIdentifiers = new string[]
		{
			"coins_1",
			"coins_2",
			"coins_3",
			"coins_4"
		};
	}

	public void StartConnect()
	{
		Debug.Log("#CSM: StartConnect");
		Localiser.DoTextLocalisations(base.gameObject);
		// Packages stay hidden behind the activity view until the query answers;
		// SetProductNamesAndPricesText or ShowProductRequestFailed hides it again.
		this.coinContentHolder.SetActive(false);
		UtilityFunctions.ShowActivityView();
		if (this.isGooglePlay)
		{
			string text = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
			GoogleIAB.init(text);
			GoogleIAB.enableLogging(true);
			// The answer comes back asynchronously through QueryInventorySucceededEvent_GIAB or
			// QueryInventoryFailedEvent_GIAB.
			GoogleIAB.queryInventory(this.productIdentifiers);
		}
		else
		{
			// Answered by ItemDataRequestFinishedEvent_AMZN or ItemDataRequestFailedEvent_AMZN.
			AmazonIAP.initiateItemDataRequest(this.productIdentifiers);
		}
	}

	private void QueryInventorySucceededEvent_GIAB(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		Debug.Log(string.Format("#CSM: QueryInventorySucceededEvent_GIAB, total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
		// Purchases the account already owns are consumed before the list is built, so those
		// packages can be bought again; no coins are granted for them here.
		foreach (GooglePurchase googlePurchase in purchases)
		{
			Debug.Log(string.Concat(new object[]
			{
				"#CSM: There exists a purchase ",
				googlePurchase.productId,
				", made at:",
				googlePurchase.purchaseTime,
				", state:",
				googlePurchase.purchaseState
			}));
			if (this.IsConsumableProductId(googlePurchase.productId))
			{
				GoogleIAB.consumeProduct(googlePurchase.productId);
			}
		}
		// Rebuilt from scratch on each query, so a repeated query replaces the list rather than
		// appending to it.
		this._products = new List<IAPProduct>();
		foreach (GoogleSkuInfo googleSkuInfo in skus)
		{
			IAPProduct iapproduct = new IAPProduct(googleSkuInfo.productId, googleSkuInfo.title, googleSkuInfo.description, googleSkuInfo.price, string.Empty);
			iapproduct.PrintOut();
			this._products.Add(iapproduct);
		}
		// A successful query that returns no SKUs is handled like a failure, so OK on the error
		// popup closes the store.
		if (this._products.Count == 0)
		{
			Debug.Log("#CSM: Can't set product names - Product list is empty");
			this.ShowProductRequestFailed("GooglePlay Empty product list");
		}
		else
		{
			this.SetProductNamesAndPricesText();
		}
	}

	private void QueryInventoryFailedEvent_GIAB(string error)
	{
		Debug.Log("#CSM: ProductListRequestFailedEvent_GIAB, error:" + error);
		this.ShowProductRequestFailed(error);
	}

	private void BillingSupportedEvent_GIAB()
	{
		Debug.Log("#CSM: BillingSupportedEvent_GIAB");
	}

	private void BillingNotSupportedEvent_GIAB(string error)
	{
		Debug.Log("#CSM: BillingNotSupportedEvent_GIAB, error:" + error);
		this.ShowProductRequestFailed(error);
	}

	private void ItemDataRequestFailedEvent_AMZN()
	{
		Debug.Log("#CSM: ItemDataRequestFailedEvent_AMZN");
		this.ShowProductRequestFailed("ItemDataRequestFailedEvent_AMZN");
	}

	private void ItemDataRequestFinishedEvent_AMZN(List<string> unavailableSkus, List<AmazonItem> availableItems)
	{
		Debug.Log(string.Concat(new object[]
		{
			"#CSM: itemDataRequestFinishedEvent, num unavailable skus:",
			unavailableSkus.Count,
			", num available items: ",
			availableItems.Count
		}));
		// Unavailable skus are only logged and never enter _products, so their slots are not
		// filled.
		foreach (string text in unavailableSkus)
		{
			Debug.Log("#CSM: There is an unavailable sku:" + text);
		}
		this._products = new List<IAPProduct>();
		foreach (AmazonItem amazonItem in availableItems)
		{
			IAPProduct iapproduct = new IAPProduct(amazonItem.sku, amazonItem.title, amazonItem.description, amazonItem.price, string.Empty);
			iapproduct.PrintOut();
			this._products.Add(iapproduct);
		}
		if (this._products.Count == 0)
		{
			Debug.Log("#CSM: Can't set product names - Product list is empty");
			this.ShowProductRequestFailed("Amazon Empty product list");
		}
		else
		{
			this.SetProductNamesAndPricesText();
		}
	}

	private void OnSdkAvailableEvent_AMZN(bool isTestMode)
	{
		Debug.Log("#CSM: OnSdkAvailableEvent_AMZN, isTestMode: " + isTestMode);
	}

	private void OnGetUserIdResponseEvent_AMZN(string userId)
	{
		Debug.Log("#CSM: OnGetUserIdResponseEvent_AMZN, userId:" + userId);
	}

	private void TryPurchaseProduct(string productID)
	{
		Debug.Log("#CSM: TryPurchaseProduct, productID:" + productID);
		bool productFound = false;
		// The request is refused with the failure popup when products were never loaded or the
		// store did not return this id.
		if (this._products != null && this._products.Count > 0)
		{
			foreach (IAPProduct iapproduct in this._products)
			{
				if (iapproduct.productID == productID)
				{
					productFound = true;
				}
			}
		}
		else
		{
			this.ShowPurchaseFailed("No products");
			return;
		}
		if (!productFound)
		{
			this.ShowPurchaseFailed("Can't find productID:" + productID);
			return;
		}
		// Set before the request so the close button stays blocked until a result handler clears
		// it.
		this.purchaseInProgress = true;
		if (this.isGooglePlay)
		{
			GoogleIAB.purchaseProduct(productID);
		}
		else
		{
			AmazonIAP.initiatePurchaseRequest(productID);
		}
	}

	private void PurchaseSucceededEvent_GIAB(GooglePurchase purchase)
	{
		Debug.Log(string.Concat(new object[]
		{
			"#CSM: PurchaseSucceededEvent_GIAB,  productID: + ",
			purchase.productId,
			", state:",
			purchase.purchaseState
		}));
		// Consumption is requested right after success so the package can be bought again; coins
		// are granted at once, whatever the consume result turns out to be.
		GoogleIAB.consumeProduct(purchase.productId);
		this.RewardPurchaseMadeWithProductID(purchase.productId);
	}

	private void PurchaseFailedEvent_GIAB(string error)
	{
		Debug.Log("#CSM: PurchaseFailedEvent_GIAB, error:" + error);
		this.ShowPurchaseFailed(error);
	}

	private void PurchaseCompleteAwaitingVerificationEvent_GIAB(string purchaseData, string signature)
	{
		// Only logged; the reward waits for purchaseSucceededEvent.
		Debug.Log("#CSM: purchaseCompleteAwaitingVerificationEvent, purchaseData:" + purchaseData + ", signature:" + signature);
	}

	private void ConsumePurchaseSucceededEvent_GIAB(GooglePurchase purchase)
	{
		Debug.Log(string.Concat(new object[]
		{
			"#CSM: ConsumePurchaseSucceededEvent_GIAB, productID:",
			purchase.productId,
			", state:",
			purchase.purchaseState
		}));
	}

	private void ConsumePurchaseFailedEvent_GIAB(string error)
	{
		Debug.Log("#CSM: ConsumePurchaseFailedEvent_GIAB, error:" + error);
	}

	private void PurchaseFailedEvent_AMZN(string reason)
	{
		// Amazon failures hide the activity view and loading text and clear purchaseInProgress,
		// but open no feedback popup, unlike the Google path through ShowPurchaseFailed.
		Debug.Log("#CSM: PurchaseFailedEvent_AMZN, reason:" + reason);
		UtilityFunctions.HideActivityView();
		this.loadingTextMesh.gameObject.SetActive(false);
		this.purchaseInProgress = false;
	}

	private void PurchaseSuccessfulEvent_AMZN(AmazonReceipt receipt)
	{
		Debug.Log(string.Concat(new object[]
		{
			"#CSM: PurchaseSuccessfulEvent_AMZN, productId:",
			receipt.sku,
			", receipt:",
			receipt
		}));
		// The Amazon sku is matched against productIdentifiers the same way as Google's productId.
		this.RewardPurchaseMadeWithProductID(receipt.sku);
	}

	public void PurchaseUpdatesRequestFailedEvent_AMZN()
	{
		Debug.Log("#CSM: PurchaseUpdatesRequestFailedEvent_AMZN");
	}

	public void PurchaseUpdatesRequestSuccessfulEvent_AMZN(List<string> strings, List<AmazonReceipt> receipts)
	{
		// Purchase updates are only logged; no receipt here grants coins.
		Debug.Log("#CSM: PurchaseUpdatesRequestSuccessfulEvent_AMZN, receipts:" + receipts.Count);
	}

	private void SetProductNamesAndPricesText()
	{
		UtilityFunctions.HideActivityView();
		this.loadingTextMesh.gameObject.SetActive(false);
		this.coinContentHolder.SetActive(true);
		// Slot i of every text mesh list shows _products[i], so each list needs at least
		// _products.Count entries.
		for (int i = 0; i < this._products.Count; i++)
		{
			string text = this._products[i].price;
			string currencySymbol = this._products[i].currencySymbol;
			// The currency symbol is prefixed to the store's price string; with an empty symbol
			// the price string is shown as it is.
			string priceText = currencySymbol + text;
			// Example: i = 0 gives COINS_STORE_PACKAGE1_TITLE; the title comes from localisation,
			// not from the store's title.
			string key = "COINS_STORE_PACKAGE" + (i + 1) + "_TITLE";
			if (this.coinPackageTitleTextMeshes[i] != null)
			{
				this.coinPackageTitleTextMeshes[i].text = Language.Get(key);
				this.coinPackageTitleTextMeshes[i].Commit();
			}
			if (this.coinPackageTitleShadowTextMeshes[i] != null)
			{
				this.coinPackageTitleShadowTextMeshes[i].text = Language.Get(key);
				this.coinPackageTitleShadowTextMeshes[i].Commit();
			}
			// The coins_4 package shows a localised coming-soon text in place of its price.
			if (this._products[i].productID == "coins_4")
			{
				this.coinPackagePriceTextMeshes[i].text = Language.Get("COIN_STORE_COMING_SOON");
				this.coinPackagePriceTextMeshes[i].Commit();
				this.coinPackagePriceShadowTextMeshes[i].text = Language.Get("COIN_STORE_COMING_SOON");
				this.coinPackagePriceShadowTextMeshes[i].Commit();
			}
			else
			{
				if (this.coinPackagePriceTextMeshes[i] != null)
				{
					this.coinPackagePriceTextMeshes[i].text = priceText;
					this.coinPackagePriceTextMeshes[i].Commit();
				}
				if (this.coinPackagePriceShadowTextMeshes[i] != null)
				{
					this.coinPackagePriceShadowTextMeshes[i].text = priceText;
					this.coinPackagePriceShadowTextMeshes[i].Commit();
				}
			}
			if (this.coinPackageProductDescriptionTextMeshes[i] != null)
			{
				if (this._products[i].productID == "coins_4")
				{
					this.coinPackageProductDescriptionTextMeshes[i].text = Language.Get("COINS_STORE_PACKAGE4_DESC");
				}
				else
				{
					// The description is the coin amount for slot i from GameBalancing; if
					// iapCoinAmounts[1] is 500, the text is 500.
					this.coinPackageProductDescriptionTextMeshes[i].text = string.Empty + GameBalancing.Instance().iapCoinAmounts[i];
				}
				this.coinPackageProductDescriptionTextMeshes[i].Commit();
			}
		}
	}

	private void RewardPurchaseMadeWithProductID(string productID)
	{
		// Only the first three identifiers open a popup; any other id, coins_4 included, leaves
		// boughtProductIndex and the popup as they were.
		if (productID == this.productIdentifiers[0])
		{
			this.boughtProductIndex = 0;
			this.ShowPurchaseSuccessPopup("Coins", GameBalancing.Instance().iapCoinAmounts[0]);
		}
		else if (productID == this.productIdentifiers[1])
		{
			this.boughtProductIndex = 1;
			this.ShowPurchaseSuccessPopup("Coins", GameBalancing.Instance().iapCoinAmounts[1]);
		}
		else if (productID == this.productIdentifiers[2])
		{
			this.boughtProductIndex = 2;
			this.ShowPurchaseSuccessPopup("Coins", GameBalancing.Instance().iapCoinAmounts[2]);
		}
	}

	public void ShowProductRequestFailed(string error)
	{
		UtilityFunctions.HideActivityView();
		this.loadingTextMesh.gameObject.SetActive(false);
		UtilityFunctions.LogError("CoinStoreManager", "ProductRequestFailed: " + error);
		// Without products there is nothing to buy, so OK on this popup closes the whole store.
		this.feedbackPopupCloseCoinstore = true;
		this.feedbackPopupIsSuccess = false;
		this.coinStoreFeedBackPopup.gameObject.SetActive(true);
		this.coinStoreFeedBackPopup.SetupForInfo(Language.Get("IAP_ERROR_TITLE"), Language.Get("IAP_NO_PRODUCTS_ERROR"));
	}

	public void ShowPurchaseFailed(string error)
	{
		UtilityFunctions.HideActivityView();
		this.loadingTextMesh.gameObject.SetActive(false);
		this.purchaseInProgress = false;
		UtilityFunctions.LogError("CoinStoreManager", "PurchaseErrorOccured: " + error);
		// OK only hides this popup, leaving the store open for another try.
		this.feedbackPopupCloseCoinstore = false;
		this.feedbackPopupIsSuccess = false;
		this.coinStoreFeedBackPopup.gameObject.SetActive(true);
		this.coinStoreFeedBackPopup.SetupForInfo(Language.Get("IAP_ERROR_TITLE"), Language.Get("IAP_PURCHASE_FAILED"));
	}

	public void ShowPurchaseCancelled(string error)
	{
		UtilityFunctions.HideActivityView();
		this.loadingTextMesh.gameObject.SetActive(false);
		this.purchaseInProgress = false;
		this.feedbackPopupCloseCoinstore = false;
		this.feedbackPopupIsSuccess = false;
		this.coinStoreFeedBackPopup.gameObject.SetActive(true);
		// Shows no title, only the cancelled message.
		this.coinStoreFeedBackPopup.SetupForInfo(string.Empty, Language.Get("IAP_PURCHASE_CANCELLED"));
	}

	public void ShowPurchaseSuccessPopup(string purchaseType, int amount)
	{
		UtilityFunctions.HideActivityView();
		this.loadingTextMesh.gameObject.SetActive(false);
		this.purchaseInProgress = false;
		this.feedbackPopupCloseCoinstore = false;
		this.feedbackPopupIsSuccess = true;
		// Cleared so that the next OK press grants these coins exactly once.
		this.coinsGiven = false;
		this.coinStoreFeedBackPopup.gameObject.SetActive(true);
		if (purchaseType == "Coins")
		{
			this.coinStoreFeedBackPopup.SetupForCoinsSuccess(Language.Get("IAP_SUCCESS_TITLE"), Language.Get("IAP_SUCCESS_COINS"), amount);
		}
	}

	public void CoinPackageOneButtonPressed()
	{
		// Package buttons are ignored while any feedback popup is open, so a second purchase
		// cannot start on top of it.
		if (this.coinStoreFeedBackPopup.gameObject.activeSelf)
		{
			return;
		}
		this.TryPurchaseProduct(this.productIdentifiers[0]);
	}

	public void CoinPackageTwoButtonPressed()
	{
		if (this.coinStoreFeedBackPopup.gameObject.activeSelf)
		{
			return;
		}
		this.TryPurchaseProduct(this.productIdentifiers[1]);
	}

	public void CoinPackageThreeButtonPressed()
	{
		if (this.coinStoreFeedBackPopup.gameObject.activeSelf)
		{
			return;
		}
		this.TryPurchaseProduct(this.productIdentifiers[2]);
	}

	public void CoinPackageFourButtonPressed()
	{
		if (this.coinStoreFeedBackPopup.gameObject.activeSelf)
		{
			return;
		}
	}

	public void CoinTabPressed()
	{
		if (this.coinStoreFeedBackPopup.gameObject.activeSelf)
		{
			return;
		}
		// The two tabs swap which content holder is visible.
		this.coinContentHolder.SetActive(true);
		this.parentContentHolder.SetActive(false);
	}

	public void ParentTabPressed()
	{
		if (this.coinStoreFeedBackPopup.gameObject.activeSelf)
		{
			return;
		}
		this.coinContentHolder.SetActive(false);
		this.parentContentHolder.SetActive(true);
	}

	public void CloseButtonPressed()
	{
		if (this.coinStoreFeedBackPopup.gameObject.activeSelf)
		{
			return;
		}
		// Closing is blocked both while a popup is open and while a purchase is waiting for its
		// result.
		if (this.purchaseInProgress)
		{
			return;
		}
		this.CloseCoinStore();
	}

	public void FeedbackOKButtonPressed()
	{
		// Success path: the first press unpauses the HUD, credits boughtProductIndex through
		// PlayerModule and schedules the close after diamondCoinAnimationTime; later presses do
		// nothing.
		if (this.feedbackPopupIsSuccess)
		{
			if (!this.coinsGiven)
			{
				this.coinsGiven = true;
				WorldModule.Instance().currentHUDManager.Unpause();
				PlayerModule.Instance().UserPurchasedCoins(this.boughtProductIndex);
				// Invoke looks the method up by name, so renaming FeedbackOKButtonPressed_Continue
				// breaks the delayed close without a compile error.
				base.Invoke("FeedbackOKButtonPressed_Continue", WorldModule.Instance().currentHUDManager.diamondCoinAnimationTime);
			}
			return;
		}
		// Error path: the flag set by the Show method decides whether the whole store or only the
		// popup closes.
		if (this.feedbackPopupCloseCoinstore)
		{
			this.CloseCoinStore();
		}
		else
		{
			this.coinStoreFeedBackPopup.gameObject.SetActive(false);
		}
	}

	private void FeedbackOKButtonPressed_Continue()
	{
		this.coinStoreFeedBackPopup.gameObject.SetActive(false);
		this.CloseCoinStore();
	}

	private void CloseCoinStore()
	{
		// Hides the activity view as well, in case a request still has it showing.
		UtilityFunctions.HideActivityView();
		this.coinStoreFeedBackPopup.gameObject.SetActive(false);
		WorldModule.Instance().currentHUDManager.HideCoinsStorePopup();
	}

	private bool IsConsumableProductId(string productID)
	{
		// Returns true when productID is one of productIdentifiers and false for any other id.
		int index = 0;
		foreach (string identifier in this.productIdentifiers)
		{
			if (identifier == productID)
			{
				if (index >= 0 && index <= 3)
				{
					return true;
				}
				return false;
			}
		}
		return false;
	}
}
