/*
 * Keeps one persistent store manager alive across scenes and routes in-app purchases either to the
 * Google Play billing plugin or to the Amazon plugin, chosen by
 * Tweakables.useAmazonIAPInsteadOfGooglePlay. OnEnable subscribes only the chosen plugin's
 * callbacks. Start then either initialises Google billing, whose billingSupportedEvent calls
 * GetProducts, or calls GetProducts directly for Amazon. GetProducts gathers real-money ids from
 * skins, characters, attacks and shop packs, and the store's inventory or item-data callback
 * stores the product list and raises ProductsListLoaded. Purchases, restores and price lookups
 * read that list and alreadyPurchasedItems, and drive the menu popups through MenuManager.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Prime31;

public class IAPManager : MonoBehaviour
{
	
	/// <summary>
	/// Holds the live instance. isDisabled is only ever set to true, in OnDisable. From then on the
	/// instance accessor stops searching for or creating a manager and returns whatever mInst
	/// holds, which may be null.
	/// </summary>
	static IAPManager mInst;
	static bool isDisabled = false;
	
	public delegate void IAPManagerEvents();
	/// <summary>
	/// Raised with no arguments after a product list is stored, from queryInventorySucceededEvent
	/// or amitemDataRequestFinishedEvent. Listeners can rely on GetProductPrice returning prices
	/// from that point on.
	/// </summary>
	public event IAPManagerEvents ProductsListLoaded;
	
	#region Google product info
	/// <summary>
	/// Assigned only in queryInventorySucceededEvent. While it is null, GetProductPrice returns
	/// null and RestorePurchases reports failure on the Google path.
	/// </summary>
	List<GoogleSkuInfo> productsList;
	#endregion
	
	#region Amazon product info
	/// <summary>
	/// Assigned only in amitemDataRequestFinishedEvent. While it is null, the Amazon path treats
	/// products as not loaded.
	/// </summary>
	List<AmazonItem> amazonProductsList;
	#endregion
	
	#region Already purchased items
	/// <summary>
	/// Product ids the player owns, appended from Google inventory results, Amazon purchase updates
	/// and each PurchaseSucceeded. Ids are appended without a Contains check, so one id can appear
	/// more than once.
	/// </summary>
	List<string> alreadyPurchasedItems = new List<string>();
	#endregion
	
	#region Current Amazon Purchase
	/// <summary>
	/// Amazon's success event carries none of these values, so BuyNonConsumableProduct saves them
	/// here and ampurchaseSuccessfulEvent reads them back. Only one pending Amazon purchase is
	/// tracked: a second buy before the event replaces the first.
	/// </summary>
	string currentAmazonPurchaseId;
	string currentAmazonPurchaseLocalizedObjectName;
	GameObject currentAmazonPurchaseOwner;
	#endregion
	
	// singleton
	public static IAPManager instance
	{
		get
		{
			// An existing scene component is preferred. Only when none is found is a new
			// GameObject created and marked to survive scene loads.
			if(mInst == null && !isDisabled)
			{
				mInst = FindObjectOfType(typeof(IAPManager)) as IAPManager;
				if(mInst == null)
				{
					GameObject obj = new GameObject("IAPManager");
					DontDestroyOnLoad(obj);
					mInst = obj.AddComponent<IAPManager>();
				}
			}
			return mInst;
		}
	}
	
	void Awake()
	{
		// A second copy, for example one placed in a later scene, destroys its own GameObject so
		// that mInst keeps pointing at the first manager.
		if(mInst == null || mInst == this)
		{
			mInst = this;
			DontDestroyOnLoad(this.gameObject);
		}
		else
			Destroy(this.gameObject);
	}
	
	
	#region Preload:

	/// <summary>
	/// Removes exactly the handlers OnEnable added, picked by the same flag. The flag must keep its
	/// value between enable and disable, or the handlers added for the other store stay attached.
	/// </summary>
	public void OnDisable()
	{
		isDisabled = true;
		
		if(!Tweakables.useAmazonIAPInsteadOfGooglePlay) {
			GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
			GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
			
			GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
			GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
			
			GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
			GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
			GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
			
			GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
			GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
		}
		else {
			// Amazon
			AmazonIAPManager.itemDataRequestFailedEvent -= amitemDataRequestFailedEvent;
			AmazonIAPManager.itemDataRequestFinishedEvent -= amitemDataRequestFinishedEvent;
			
			AmazonIAPManager.purchaseFailedEvent -= ampurchaseFailedEvent;
			AmazonIAPManager.purchaseSuccessfulEvent -= ampurchaseSuccessfulEvent;
			AmazonIAPManager.purchaseUpdatesRequestFailedEvent -= ampurchaseUpdatesRequestFailedEvent;
			AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent -= ampurchaseUpdatesRequestSuccessfulEvent;
			
			AmazonIAPManager.onSdkAvailableEvent -= amonSdkAvailableEvent;
			AmazonIAPManager.onGetUserIdResponseEvent -= amonGetUserIdResponseEvent;
		}
	}
	
	void OnEnable()
	{
		// Only one store's callbacks are attached, so events from the other plugin are never
		// handled here.
		if(!Tweakables.useAmazonIAPInsteadOfGooglePlay) {
			GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
			GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
			
			GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
			GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;

			GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
			GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
			GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
			
			GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
			GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
		}
		else {
			// Amazon
			AmazonIAPManager.itemDataRequestFailedEvent += amitemDataRequestFailedEvent;
			AmazonIAPManager.itemDataRequestFinishedEvent += amitemDataRequestFinishedEvent;
			
			AmazonIAPManager.purchaseFailedEvent += ampurchaseFailedEvent;
			AmazonIAPManager.purchaseSuccessfulEvent += ampurchaseSuccessfulEvent;
			AmazonIAPManager.purchaseUpdatesRequestFailedEvent += ampurchaseUpdatesRequestFailedEvent;
			AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent += ampurchaseUpdatesRequestSuccessfulEvent;
			
			AmazonIAPManager.onSdkAvailableEvent += amonSdkAvailableEvent;
			AmazonIAPManager.onGetUserIdResponseEvent += amonGetUserIdResponseEvent;
		}
	}
	#endregion
	
	#region Buy
	/// <summary>
	/// Set when a store purchase starts and cleared by PurchaseSucceeded or PurchaseFailed.
	/// PurchaseFailed ignores failures that arrive while it is false.
	/// </summary>
	public bool isBuying {
		get; private set;
	}
	#endregion

	#region IAPManagerEvents
	// Use this for initialization
	void Start () {
		Debug.Log("Start IAPManager.");
		isBuying = false;
		
		// On Google, product loading waits for billingSupportedEvent, which calls GetProducts.
		// Amazon needs no init step here and requests item data straight away.
		if(!Tweakables.useAmazonIAPInsteadOfGooglePlay) {
			IAP.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
		} else {
			GetProducts();
		}
	}
	
	/// <summary>
	/// Builds three id lists, sp from appleId, gp from androidId and ap from amazonId, over every
	/// real-money item, skipping null or empty ids. It then sends one request to the active store.
	/// Example: a pack with real_money true, android_id "pack_a" and empty apple_id and amazon_id
	/// adds "pack_a" to gp only.
	/// </summary>
	void GetProducts() {
		List<string> sp = new List<string>();
		List<string> gp = new List<string>();
		List<string> ap = new List<string>();
		foreach(System.Collections.Generic.KeyValuePair<string, List<SkinInfo>> pair in GameParameters.GetInstance().skinSettingsDictionary)
		{	
			List<SkinInfo> skins = pair.Value;
			foreach(SkinInfo skin in skins) {
				if(skin.costsRealMoney) {
					if(!string.IsNullOrEmpty(skin.appleId)) {
						sp.Add(skin.appleId);
					}
					if(!string.IsNullOrEmpty(skin.androidId)) {
						gp.Add(skin.androidId);
					}
					if(!string.IsNullOrEmpty(skin.amazonId)) {
						ap.Add(skin.amazonId);
					}
				}
			}
		}
		
		foreach(System.Collections.Generic.KeyValuePair<string, PlayerCharacter> pair in PlayerParameters.getInstance().charactersDict)
		{
		    PlayerCharacter character = pair.Value;
			if(character.costsRealMoney) {
				if(!string.IsNullOrEmpty(character.appleId)) {
					sp.Add(character.appleId);
				}
				if(!string.IsNullOrEmpty(character.androidId)) {
					gp.Add(character.androidId);
				}
				if(!string.IsNullOrEmpty(character.amazonId)) {
					ap.Add(character.amazonId);
				}
			}

			// Attacks are scanned for every character, including characters whose own
			// costsRealMoney is false.
			foreach(PlayerAttack attack in character.attackList) {
				if(attack.costsRealMoney) {
					if(!string.IsNullOrEmpty(attack.appleId)) {
						sp.Add(attack.appleId);
					}
					if(!string.IsNullOrEmpty(attack.androidId)) {
						gp.Add(attack.androidId);
					}
					if(!string.IsNullOrEmpty(attack.amazonId)) {
						ap.Add(attack.amazonId);
					}
				}
			}		
		}
		
		foreach(KeyValuePair<string, object> pair in GameParameters.GetInstance().shopSettings) {
			// Each shop category maps pack names to value dictionaries. These casts, and the
			// lookups of real_money, apple_id, android_id and amazon_id, throw if a pack lacks a
			// key or holds another type.
			Dictionary<string, object> packs = (Dictionary<string, object>)pair.Value;
			foreach(KeyValuePair<string, object> pack in packs) {
				Dictionary<string, object> packValues = (Dictionary<string, object>)pack.Value;
				bool costsMoney = (bool)packValues["real_money"];
				if(costsMoney) {
					if(!string.IsNullOrEmpty((string) packValues["apple_id"])) {
						sp.Add((string)packValues["apple_id"]);
					}
					if(!string.IsNullOrEmpty((string) packValues["android_id"])) {
						gp.Add((string)packValues["android_id"]);
					}
					if(!string.IsNullOrEmpty((string) packValues["amazon_id"])) {
						ap.Add((string)packValues["amazon_id"]);
					}
				}
			}
		}
		
		// With useAmazon false, the branch below depends only on the Tweakables flag.
		bool useAmazon = false;
		
		
		if(useAmazon || !Tweakables.useAmazonIAPInsteadOfGooglePlay) {
			string[] spArray = sp.ToArray();
			string[] gpArray = gp.ToArray();
			
			Debug.Log("Request product data.");
			// This callback only logs. productsList is assigned only in
			// queryInventorySucceededEvent.
			IAP.requestProductData(spArray, gpArray, productList =>
			{
				Debug.Log("IAPM: Product list received");
				Utils.logObject(productList);
			});
		}
		else {
			AmazonIAP.initiateItemDataRequest(ap.ToArray());	
		}
	}
	
	/// <summary>
	/// Started after a failed Google inventory query or a failed Amazon item-data request. Because
	/// each failure starts one more attempt, repeated failures keep retrying every 30 seconds with
	/// no limit.
	/// </summary>
	IEnumerator RetryProductList() {
		yield return new WaitForSeconds(30f);
		
		Debug.Log("IAPM: Retry to get products list");
		GetProducts();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	#endregion
	
	#region Make purchases
	public void BuyNonConsumableProduct(string productId, string productLocalizedName, GameObject owner) {
		// An owned id skips the store. The owner gets OnRealMoneyPurchaseSucceeded at once and a
		// "purchase_restored" popup opens, with isBuying left unchanged.
		if(alreadyPurchasedItems.Contains(productId)) {
			// Already bought
			Debug.Log("Item already owned; restore.");
			PopUpMainPanel.informationKey = "purchase_restored";
			PopUpMainPanel.informationParam = productLocalizedName;
			MenuManager.getInstance().OpenPopUp(PopUpMainPanel.EPopUpType.Information);
			owner.SendMessage("OnRealMoneyPurchaseSucceeded");
			return;
		}
		
		// Set before the request so that a failure event arriving later is not ignored by
		// PurchaseFailed. The loading popup stays until PurchaseSucceeded or PurchaseFailed
		// replaces or closes it.
		isBuying = true;
		PopUpMainPanel.informationKey = "buy_product";
		MenuManager.getInstance().OpenPopUp(PopUpMainPanel.EPopUpType.Loading);
		
		bool useAmazon = false;
		
		if(useAmazon || !Tweakables.useAmazonIAPInsteadOfGooglePlay) {
			// The store callback gets no product id, so the lambda captures productId,
			// productLocalizedName and owner.
			IAP.purchaseNonconsumableProduct(productId, (bool success, string s) => {
				Debug.Log("IAPM: Did purchase non consumable product: " + success + " and string arg " + s);
				if(success) {
					PurchaseSucceeded(productId, productLocalizedName, owner);
				}
				else {
					PurchaseFailed();
				}
			});
		}
		else {
			this.currentAmazonPurchaseId = productId;
			this.currentAmazonPurchaseLocalizedObjectName = productLocalizedName;
			this.currentAmazonPurchaseOwner = owner;
			AmazonIAP.initiatePurchaseRequest(productId);			
		}		
	}
	
	/// <summary>
	/// Records the id as owned before notifying the owner, then replaces the loading popup: with a
	/// success popup on Google, or by simply closing it on Amazon. Unlike PurchaseFailed, it does
	/// not check isBuying.
	/// </summary>
	void PurchaseSucceeded(string productId, string productLocalizedName, GameObject owner) {
		alreadyPurchasedItems.Add(productId);
			
		owner.SendMessage("OnRealMoneyPurchaseSucceeded");
		
		bool showSuccess = true;
		if(Tweakables.useAmazonIAPInsteadOfGooglePlay) {
			showSuccess = false;
		}
		if(showSuccess) {
			PopUpMainPanel.informationKey = "purchase_succeeded";
			PopUpMainPanel.informationParam = productLocalizedName;
			MenuManager.getInstance().ChangePopUp(PopUpMainPanel.EPopUpType.Information);	
		}
		else {
			MenuManager.getInstance().ClosePopUp();
		}
		
		isBuying = false;
	}
	
	void PurchaseFailed() {
		// The isBuying guard lets Google's callback and purchaseFailedEvent both report one
		// failure while producing only one popup and one sound.
		if(isBuying) {
			bool showFailed = true;
			if(Tweakables.useAmazonIAPInsteadOfGooglePlay) {
				showFailed = false;
			}
			if(showFailed) {
				SoundManager.TriggerMenuSound(SoundManager.MenuSoundEvent.BuyNotOk);
				PopUpMainPanel.informationKey = "purchase_failed";
				MenuManager.getInstance().ChangePopUp(PopUpMainPanel.EPopUpType.Information);
			}
			else {
				MenuManager.getInstance().ClosePopUp();
			}
			
			isBuying = false;	
		}
	}
	#endregion
	
	#region Restore
	
	// Restores all already purchased items once the product list is known.
	public void RestorePurchases() {
		PopUpMainPanel.informationKey = "restoring_purchases";
		MenuManager.getInstance().OpenPopUp(PopUpMainPanel.EPopUpType.Loading);
		// Restoring requires the active store's product list to have loaded. It then unlocks items
		// from alreadyPurchasedItems locally, without a new store query, and reports success even
		// if some ids match nothing. With the list still null it reports failure at once.
		if((Tweakables.useAmazonIAPInsteadOfGooglePlay && amazonProductsList != null) || (!Tweakables.useAmazonIAPInsteadOfGooglePlay && productsList != null)) {
			foreach(string purchase in alreadyPurchasedItems) {
				RestorePurchase(purchase);
			}
			
			DidRestorePurchases(true);
		}
		else {
			DidRestorePurchases(false);
		}
	}
	
	/// <summary>
	/// Searches skins, then characters with their attacks, then shop packs, and handles only the
	/// first match before returning. An id matching nothing is just logged, and items already
	/// unlocked or packs already held are only logged.
	/// </summary>
	void RestorePurchase(string productId) {
		Debug.Log("Restoring purchase " + productId);
		
		// Skins
        foreach(KeyValuePair<string, List<SkinInfo>> pair in GameParameters.GetInstance().skinSettingsDictionary)
        {	
			List<SkinInfo> skins = pair.Value;
			foreach(SkinInfo skin in skins) {
				if(skin.costsRealMoney) {
					bool found = false;
					
					// Skins match on androidId or amazonId, depending on the active store.
					if(!Tweakables.useAmazonIAPInsteadOfGooglePlay && !string.IsNullOrEmpty(skin.androidId) && skin.androidId.Equals(productId)) {
                    	// Unlock
						found = true;
					}
					if(Tweakables.useAmazonIAPInsteadOfGooglePlay && !string.IsNullOrEmpty(skin.amazonId) && skin.amazonId.Equals(productId)) {
                    	// Unlock
						found = true;
					}
					if(found) {
						if(PlayerParameters.getInstance().GetStatusLockedForSkin(skin.name, skin.initialStatusLocked) != PlayerParameters.EStatusLocked.Unlocked) {
							Debug.Log("-> Restore skin " + skin.name);
							PlayerParameters.getInstance().SetStatusLockedForSkin(skin.name, PlayerParameters.EStatusLocked.Unlocked);
						}
						else {
							Debug.Log("-> Skin " + skin.name + " already unlocked.");
						}
						return;
					}
				}
			}
		}
		
		// Characters
		foreach(System.Collections.Generic.KeyValuePair<string, PlayerCharacter> pair in PlayerParameters.getInstance().charactersDict)
		{
		    PlayerCharacter character = pair.Value;
			if(character.costsRealMoney) {
				// Characters and attacks match on GetId(). The store flag plays no part in that
				// comparison here.
				string characterPurchaseId = character.GetId();
                bool characterFound = !string.IsNullOrEmpty(characterPurchaseId) && characterPurchaseId.Equals(productId);
                if(characterFound) {
					if(character.statusLocked != PlayerParameters.EStatusLocked.Unlocked) {
						Debug.Log("-> Restore character " + character.name);
						character.statusLocked = PlayerParameters.EStatusLocked.Unlocked;
					}
					else {
						Debug.Log("-> Character " + character.name + " already unlocked.");
					}
					return;
				}
            }
			
			// Unlike skins and characters, attacks match without any costsRealMoney check.
			foreach(PlayerAttack attack in character.attackList) {
				string attackPurchaseId = attack.GetId();
                bool attackFound = !string.IsNullOrEmpty(attackPurchaseId) && attackPurchaseId.Equals(productId);
                if(attackFound) {
					if(attack.statusLocked != PlayerParameters.EStatusLocked.Unlocked) {
						Debug.Log("-> Restore attack " + attack.attackName);
						attack.statusLocked = PlayerParameters.EStatusLocked.Unlocked;
					}
					else {
						Debug.Log("-> Attack " + attack.attackName + " already unlocked.");
					}
					return;
				}
			}
        }
		
		// Packs
		foreach(KeyValuePair<string, object> pair in GameParameters.GetInstance().shopSettings) {
			Dictionary<string, object> packs = (Dictionary<string, object>)pair.Value;
			foreach(KeyValuePair<string, object> pack in packs) {
				Dictionary<string, object> packValues = (Dictionary<string, object>)pack.Value;
				bool costsMoney = (bool)packValues["real_money"];
				if(costsMoney) {
					bool matchesID = false;
					if(Tweakables.useAmazonIAPInsteadOfGooglePlay) {
						string amazon_id = (string)packValues["amazon_id"];
						if(!string.IsNullOrEmpty(amazon_id) && amazon_id.Equals(productId)) {
							matchesID = true;
						}
					}
					else {
						string android_id = (string)packValues["android_id"];
						if(!string.IsNullOrEmpty(android_id) && android_id.Equals(productId)) {
							matchesID = true;
						}						
					}
					if(matchesID) {
						// A pack counts as owned when its item amount is above zero. Otherwise one
						// unit is added and ProvideCheatPack runs. Example: amount 0 becomes 1,
						// while amount 2 stays 2.
						if(PlayerParameters.getInstance().GetItemAmount(pack.Key) > 0) {
							Debug.Log("-> Pack " + pack.Key + " already owned.");
						}
						else {
							PlayerParameters.getInstance().AddItemAmount(pack.Key, 1);
							PlayerParameters.getInstance().ProvideCheatPack(pack.Key);
						}
						return;
					}
				}
			}
		}
		
		
		Debug.Log("=> WARNING: Product id " + productId + " not found!");
	}


	// Method is called after restoring to inform the player whether purchases were restored.
	public void DidRestorePurchases(bool success) {
		// Either outcome replaces the loading popup opened by RestorePurchases. CheckCheatPacks
		// and Save then run in both cases, so unlocks made by RestorePurchase are persisted.
		if(success) {
			PopUpMainPanel.informationKey = "restore_purchases_success";
			MenuManager.getInstance().ChangePopUp(PopUpMainPanel.EPopUpType.Information);	
		}
		else {
			PopUpMainPanel.informationKey = "restore_purchases_failed";
			MenuManager.getInstance().ChangePopUp(PopUpMainPanel.EPopUpType.Information);
		}
		
		PlayerParameters.getInstance().CheckCheatPacks();
		PlayerParameters.getInstance().Save();
	}
	#endregion
		
	public string GetProductPrice(string productId) {
		// Returns the active store's price string, or null while that store's list is still null
		// or when no entry matches. Example: with productsList holding one sku "a" priced "1.99",
		// "a" yields "1.99" and "b" yields null.
		if((!Tweakables.useAmazonIAPInsteadOfGooglePlay && productsList != null) || (Tweakables.useAmazonIAPInsteadOfGooglePlay && amazonProductsList!=null)) {
			if(!Tweakables.useAmazonIAPInsteadOfGooglePlay) {
				foreach(GoogleSkuInfo sku in productsList) {
					if(sku.productId.Equals(productId)) {
						return sku.price;
					}
				}
			}
			else {
				foreach(AmazonItem item in amazonProductsList) {
					if(item.sku.Equals(productId)) {
						return item.price;
					}
				}
			}
		}
		return null;
	}
	
    #region GoogleIAPManager Events
  
    /// <summary>
    /// Google reports billing support after IAP.init, and only then are products requested.
    /// </summary>
    void billingSupportedEvent()
    {
        Debug.Log("IAPM: billingSupportedEvent; GetProducts");
		GetProducts();
    }
	
	
    void billingNotSupportedEvent( string error )
    {
        Debug.Log("IAPM: billingNotSupportedEvent: " + error);
    }
	
	
    /// <summary>
    /// Stores the sku list, adds every owned purchase id to alreadyPurchasedItems, then raises
    /// ProductsListLoaded.
    /// </summary>
    void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
    {
        Debug.Log(string.Format("IAPM: queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
        Utils.logObject( purchases );
        Utils.logObject( skus );
		this.productsList = skus;
		foreach(GooglePurchase purchase in purchases) {
			alreadyPurchasedItems.Add(purchase.productId);
		}
		
		if(ProductsListLoaded != null) {
			ProductsListLoaded.Invoke();
		}
    }
	
	
    void queryInventoryFailedEvent( string error )
    {
        Debug.Log("IAPM: queryInventoryFailedEvent: " + error);
		
		// A failed query leaves productsList as it was and schedules another GetProducts in 30
		// seconds.
		StartCoroutine(RetryProductList());
    }
	
	
    void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
    {
        Debug.Log("IAPM: purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
    }
	
	
    /// <summary>
    /// Only logs. Google purchase success is handled through the callback passed in
    /// BuyNonConsumableProduct.
    /// </summary>
    void purchaseSucceededEvent( GooglePurchase purchase )
    {
        Debug.Log("IAPM: purchaseSucceededEvent: " + purchase);
    }
	
	
    void purchaseFailedEvent( string error, int response )
    {
        Debug.Log("IAPM: purchaseFailedEvent: " + error);
		// This can run alongside the failure callback of IAP.purchaseNonconsumableProduct, and
		// whichever comes second is ignored once isBuying is false.
		PurchaseFailed();
    }
	
	
    void consumePurchaseSucceededEvent( GooglePurchase purchase )
    {
        Debug.Log("IAPM: consumePurchaseSucceededEvent: " + purchase);
    }
	
	
    void consumePurchaseFailedEvent( string error )
    {
        Debug.Log("IAPM: consumePurchaseFailedEvent: " + error);
    }
    #endregion
	
	#region AmazonIAPManager Event
	void amitemDataRequestFailedEvent()
    {
        Debug.Log("IAPM (Amazon): itemDataRequestFailedEvent");
		// A failed item-data request leaves amazonProductsList as it was and retries after 30
		// seconds.
		StartCoroutine(RetryProductList());
    }
	
	void amitemDataRequestFinishedEvent( List<string> unavailableSkus, List<AmazonItem> availableItems )
    {
        Debug.Log("IAPM (Amazon): itemDataRequestFinishedEvent. unavailable skus: " + unavailableSkus.Count + ", avaiable items: " + availableItems.Count);
		// The available items replace the Amazon list, while unavailable skus are only counted in
		// the log.
		this.amazonProductsList = availableItems;
		foreach(AmazonItem item in amazonProductsList) {
			Debug.Log("Item " + item.sku + ": " + item.price);
		}
		if(ProductsListLoaded != null) {
			ProductsListLoaded.Invoke();
		}
    }
	
	
    void ampurchaseFailedEvent( string reason )
    {
        Debug.Log("IAPM (Amazon): purchaseFailedEvent: " + reason);
		PurchaseFailed();
    }
	
	
    void ampurchaseSuccessfulEvent( AmazonReceipt receipt )
    {
        Debug.Log("IAPM (Amazon): purchaseSuccessfulEvent: " + receipt);
		// Relies on the fields saved by BuyNonConsumableProduct, because the receipt's sku is not
		// used to rebuild them.
		PurchaseSucceeded(currentAmazonPurchaseId, currentAmazonPurchaseLocalizedObjectName, currentAmazonPurchaseOwner);
    }
	
	
    void ampurchaseUpdatesRequestFailedEvent()
    {
        Debug.Log("IAPM (Amazon): purchaseUpdatesRequestFailedEvent");
    }
	
	
    /// <summary>
    /// Every receipt's sku is added to alreadyPurchasedItems. Revoked skus are only counted and are
    /// not removed.
    /// </summary>
    void ampurchaseUpdatesRequestSuccessfulEvent( List<string> revokedSkus, List<AmazonReceipt> receipts )
    {
        Debug.Log("IAPM (Amazon): purchaseUpdatesRequestSuccessfulEvent. revoked skus: " + revokedSkus.Count);
		foreach(AmazonReceipt receipt in receipts) {
			Debug.Log(receipt);
		}
		foreach(AmazonReceipt receipt in receipts) {
			alreadyPurchasedItems.Add(receipt.sku);
		}
    }
	
    void amonSdkAvailableEvent( bool isTestMode )
    {
        Debug.Log("IAPM (Amazon): onSdkAvailableEvent. isTestMode: " + isTestMode);
    }
        	
    void amonGetUserIdResponseEvent( string userId )
    {
        Debug.Log("IAPM (Amazon): onGetUserIdResponseEvent: " + userId);
    }
	#endregion
}
