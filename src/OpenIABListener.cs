/*
 * Connects the game to the OpenIAB billing plugin. On Start it subscribes to the plugin's static
 * events, maps the game's generic SKUs to Google Play SKUs, and initializes the service with a key
 * decrypted from four serialized fragments. A successful purchase is checked and reported to
 * analytics, and then it triggers an inventory query. The inventory handler consumes consumable
 * items and silently re-awards non-consumable ones, and a successful consume finally grants the
 * goods and shows a toast. The _processingPayment flag is set when a purchase or consume request
 * starts and is read through IsProcessingPayment.
 */
using UnityEngine;
using Welrinor;
using OnePF;

using System;

public class OpenIABListener : WelrinorSingletonSafe<OpenIABListener> {
	public delegate void PurchaseUpdatedDelegate();
	public event PurchaseUpdatedDelegate PurchaseUpdated;

	/// <summary>
	/// Holds the encrypted key fragments set in the inspector; StartService reads them once and
	/// then drops the reference.
	/// </summary>
	public GooglePlay googlePlay;

	[Serializable]
	public sealed class GooglePlay
	{
		public CodeStage.AntiCheat.ObscuredTypes.ObscuredString gpEkA;
		public CodeStage.AntiCheat.ObscuredTypes.ObscuredString gpEkT;
		public CodeStage.AntiCheat.ObscuredTypes.ObscuredString gpEkU;
		public CodeStage.AntiCheat.ObscuredTypes.ObscuredString gpEkL;

		/// <summary>
		/// Concatenates the four fragments in A, T, U, L order and decrypts the result as one
		/// string, so changing the order or any fragment changes the key handed to OpenIAB.
		/// </summary>
		public CodeStage.AntiCheat.ObscuredTypes.ObscuredString GPKey()
		{
			CodeStage.AntiCheat.ObscuredTypes.ObscuredString key = "BollywoodSelfie";
			key = WelrinorCrypter.Decrypt(gpEkA+gpEkT+gpEkU+gpEkL);
			
			return key;
		}
	}
	
	/// <summary>
	/// These generic SKUs are const so that AwardPurchase can switch on them, and Configure maps
	/// each one to the matching store SKU in the nested class.
	/// </summary>
	public class Items {
		public const string COINS_100 = "coins.100";
		public const string COINS_250 = "coins.250";
		public const string COINS_500 = "coins.500";
		public const string LOTTERY_50 = "lottery.50";
		public const string LOTTERY_500 = "lottery.500";
		public const string REMOVE_ADS = "remove.ads";
		
		public class GooglePlay {
			public static CodeStage.AntiCheat.ObscuredTypes.ObscuredString COINS_100 = "bollywoodselfie.coins.100";
			public static CodeStage.AntiCheat.ObscuredTypes.ObscuredString COINS_250 = "bollywoodselfie.coins.250";
			public static CodeStage.AntiCheat.ObscuredTypes.ObscuredString COINS_500 = "bollywoodselfie.coins.500";
			public static CodeStage.AntiCheat.ObscuredTypes.ObscuredString LOTTERY_50 = "bollywoodselfie.lottery.50";
			public static CodeStage.AntiCheat.ObscuredTypes.ObscuredString LOTTERY_500 = "bollywoodselfie.lottery.500";
			public static CodeStage.AntiCheat.ObscuredTypes.ObscuredString REMOVE_ADS = "bollywoodselfie.remove.ads";
		}
	}

	/// <summary>
	/// Only SKUs in this array are queried and handled in HandleQueryInventorySucceeded, so a new
	/// product needs an entry here, a mapping in Configure and a case in AwardPurchase.
	/// </summary>
	private string[] itemSkus =
	{
		Items.COINS_100,
		Items.COINS_250,
		Items.COINS_500,
		Items.LOTTERY_50,
		Items.LOTTERY_500,
		Items.REMOVE_ADS
	};
	
	/// <summary>
	/// Base amounts that AwardPurchase credits for the matching SKUs before any sale bonus is
	/// added.
	/// </summary>
	public const int COINS_100_VALUE = 500;
	public const int COINS_250_VALUE = 2000;
	public const int LOTTERY_50_VALUE = 10;
	
	/// <summary>
	/// Set when a purchase or consume request is sent; within this class only HandlePurchaseFailed
	/// and HandleConsumePurchaseFailed clear it.
	/// </summary>
	private bool _processingPayment = false;
	
	/// <summary>
	/// Each += here has a matching -= in RemoveEvents; the events are static, so a handler left
	/// attached would keep calling into this object after it is destroyed.
	/// </summary>
	private void AddEvents()
	{
		// Subscribe to billing events
		OpenIABEventManager.billingSupportedEvent += HandleBillingSupported;
		OpenIABEventManager.billingNotSupportedEvent += HandleBillingNotSupported;
		OpenIABEventManager.queryInventorySucceededEvent += HandleQueryInventorySucceeded;
		OpenIABEventManager.queryInventoryFailedEvent += HandleQueryInventoryFailed;
		OpenIABEventManager.purchaseSucceededEvent += HandlePurchaseSucceded;
		OpenIABEventManager.purchaseFailedEvent += HandlePurchaseFailed;
		OpenIABEventManager.consumePurchaseSucceededEvent += HandleConsumePurchaseSucceeded;
		OpenIABEventManager.consumePurchaseFailedEvent += HandleConsumePurchaseFailed;
	}
	
	private void RemoveEvents()
	{
		// Unsubscribe to billing events
		OpenIABEventManager.billingSupportedEvent -= HandleBillingSupported;
		OpenIABEventManager.billingNotSupportedEvent -= HandleBillingNotSupported;
		OpenIABEventManager.queryInventorySucceededEvent -= HandleQueryInventorySucceeded;
		OpenIABEventManager.queryInventoryFailedEvent -= HandleQueryInventoryFailed;
		OpenIABEventManager.purchaseSucceededEvent -= HandlePurchaseSucceded;
		OpenIABEventManager.purchaseFailedEvent -= HandlePurchaseFailed;
		OpenIABEventManager.consumePurchaseSucceededEvent -= HandleConsumePurchaseSucceeded;
		OpenIABEventManager.consumePurchaseFailedEvent -= HandleConsumePurchaseFailed;
	}

	/// <summary>
	/// Unbinds the billing service and detaches the static handlers so that a destroyed instance
	/// gets no further billing callbacks.
	/// </summary>
	private void OnDestroy()
	{
		base.OnDestroy();
		StopService();
		RemoveEvents();
	}
	
	private void Start()
	{
		// Handlers are attached and SKUs are mapped before init, so any event the service raises
		// once it starts, such as billingSupported, reaches this object.
		AddEvents();
		Configure();
		StartService();
	}
	
	private void Configure()
	{
		// Configure OpenIAB-Unity plugin
		// Map item SKU for Google Play
		OpenIAB.mapSku(Items.COINS_100, OpenIAB_Android.STORE_GOOGLE, Items.GooglePlay.COINS_100);
		OpenIAB.mapSku(Items.COINS_250, OpenIAB_Android.STORE_GOOGLE, Items.GooglePlay.COINS_250);
		OpenIAB.mapSku(Items.COINS_500, OpenIAB_Android.STORE_GOOGLE, Items.GooglePlay.COINS_500);
		OpenIAB.mapSku(Items.LOTTERY_50, OpenIAB_Android.STORE_GOOGLE, Items.GooglePlay.LOTTERY_50);
		OpenIAB.mapSku(Items.LOTTERY_500, OpenIAB_Android.STORE_GOOGLE, Items.GooglePlay.LOTTERY_500);
		OpenIAB.mapSku(Items.REMOVE_ADS, OpenIAB_Android.STORE_GOOGLE, Items.GooglePlay.REMOVE_ADS);
	}
	
	public void StartService()
	{
		WelrinorLog.Dbg(" OpenIAB -Starting service");
		var options = new Options();
		options.verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
		// Put here your app public key
		options.storeKeys.Add(OpenIAB_Android.STORE_GOOGLE, googlePlay.GPKey());
		// Once the key is in the options, the fragment holder is released; a second StartService
		// call would then dereference null at googlePlay.GPKey().
		googlePlay = null;
		OpenIAB.init(options);
	}
	
	private void StopService()
	{
		OpenIAB.unbindService();
	}

	public bool IsProcessingPayment() {
		return _processingPayment;
	}
	
	public void QueryInventory() {
		OpenIAB.queryInventory(itemSkus);
	}
	
	public void PurchaseItem(string itemSku) {
		// The payload records whether the SKU is consumable, and HandlePurchaseSucceded checks it
		// with DeveloperPayload.verifyPayload, dropping purchases that fail.
		OpenIAB.purchaseProduct(itemSku, DeveloperPayload.generatePayload(IsConsumable(itemSku)));
		_processingPayment = true;
	}

	/// <summary>
	/// The sale bonus is computed from the base amount. With a GlobalCoinsUI the base and the bonus
	/// are passed separately; without one, the sum goes straight to CoinManager, so 500 base and
	/// 100 bonus add 600.
	/// </summary>
	private void AddIAPCoins(int val) {
		int bonusCoins = SaleManager.Instance.GetIAPSaleValue(val);
		WelrinorLog.Info("Adding coins: " + val + bonusCoins);
		
		if (GlobalCoinsUI.HasInstance) {
			GlobalCoinsUI.Instance.AddCoinsDefault(val, bonusCoins);
		} else {
			WelrinorLog.Error("global coins ui is null: " + StackTraceUtility.ExtractStackTrace());
			CoinManager.Instance.Add(val + bonusCoins);
		}
	}
	
	/// <summary>
	/// Uses the same bonus rule as AddIAPCoins, but the total always goes to the lottery manager,
	/// so 10 base and 5 bonus add 15.
	/// </summary>
	private void AddLottery(int val) {
		int bonusCoins = SaleManager.Instance.GetIAPSaleValue(val);
		WelrinorLog.Info("Adding lottery: " + val + bonusCoins);
		
		DeewanaLotteryManager.Instance.AddDeewanaLottery(val + bonusCoins);
	}

	/// <summary>
	/// Logs an award hit with zero revenue, applies the SKU's effect, and shows a toast unless show
	/// is false, as it is for silent re-awards from inventory queries. An unknown SKU logs an error
	/// and returns before the toast.
	/// </summary>
	private void AwardPurchase(Purchase purchase, bool show = true) {
		ShoppingItem item = ShoppingPanelUI.Instance.GetItemFromSku(purchase.Sku);
		
		WelrinorLog.Info("Awarding purchase");
		GoogleAnalytics.Client.SendItemHit(
			purchase.OrderId, 
			item.title + " Award @" + Welrinor.DailySale.GetMaxSaleValue(Welrinor.DailySale.SaleInfo.Type.IN_APP_BONUS),
			purchase.Sku + ".award", 
			0, 1,
			item.tier.ToString(),
			item.CurrenyCode);

		switch (purchase.Sku) {
			case Items.COINS_100: AddIAPCoins(COINS_100_VALUE); break;
			case Items.COINS_250: AddIAPCoins(COINS_250_VALUE); break;
			// COINS_500 and LOTTERY_500 turn on unlimited modes instead of adding amounts; these
			// two and REMOVE_ADS only set flags to true, so applying them again changes nothing.
			case Items.COINS_500: CoinManager.Instance.SetInfiniteCoins(true); break;
			case Items.LOTTERY_50: AddLottery(LOTTERY_50_VALUE); break;
			case Items.LOTTERY_500: DeewanaLotteryManager.Instance.SetInfiniteLottery(true); break;
			case Items.REMOVE_ADS: AdvManager.Instance.NoAdPurchased = true; break;
			default: 
			Debug.LogError("Unknown SKU in AwardPurchase: " + purchase.Sku);
			return;
		}

		if (show)
			WelrinorToast.Instance.Show("Added:" + item.title);
	}
	
	/// <summary>
	/// Looks the SKU up in the shop panel, and an unknown SKU counts as non-consumable.
	/// </summary>
	private bool IsConsumable(string sku)
	{
		ShoppingItem item = ShoppingPanelUI.Instance.GetItemFromSku(sku);
		if (item == null) {
			Debug.LogError("Unknown SKU in ConsumePurchase: " + sku);
			return false;
		}
		return item.isConsumable;
	}
	
	/// <summary>
	/// Only consumables go to the store; the award then happens in HandleConsumePurchaseSucceeded,
	/// not here.
	/// </summary>
	private void ConsumePurchase(Purchase purchase) {
		if (IsConsumable(purchase.Sku)) {
			OpenIAB.consumeProduct(purchase);
			_processingPayment = true;
		} else {
			WelrinorLog.Error("Asking me to consume non-consumable purchase:" + purchase);
		}
	}

	//Billing Event Handlers
	private void HandleBillingSupported()
	{
		// Every time billing is reported as supported, the inventory is queried so that owned
		// purchases get processed.
		AppData.Instance.SetBillingSupported(true);
		QueryInventory();
	}

	private void HandleBillingNotSupported(string error)
	{
		WelrinorLog.Warn("Billing is NOT supported: " + error);
		AppData.Instance.SetBillingSupported(false);
	}
	
	//Inventory
	private void HandleQueryInventorySucceeded(Inventory inventory)
	{
		WelrinorLog.Info("HandleQueryInventorySucceeded:  " + inventory.ToString());
		// For each owned SKU, consumables are sent for consumption and awarded later on consume
		// success. Non-consumables are awarded again without a toast, so their effects are
		// re-applied on every query.
		foreach (string itemSku in itemSkus) {
			Purchase itemPurchase = inventory.GetPurchase(itemSku);
			if (itemPurchase != null) {
				if (IsConsumable(itemSku))
					ConsumePurchase(itemPurchase);
				else 
					AwardPurchase(itemPurchase, false);
			}
		}
	}
	
	private void HandleQueryInventoryFailed(string error)
	{
		Debug.LogWarning("Query inventory failed: " + error);
	}

	//Purchases
	private void HandlePurchaseSucceded(Purchase purchase)
	{
		WelrinorLog.Info("Purchase succeded: " + purchase.ToString());
		// A purchase whose developer payload fails verification is neither tracked nor awarded.
		if (!DeveloperPayload.verifyPayload(purchase)) {
			WelrinorLog.Error("Purchase is not verified:" + purchase);
			return;
		}

		ShoppingItem item = ShoppingPanelUI.Instance.GetItemFromSku(purchase.Sku);
		// Adds the item's tier, not its price, to the secured ITEMS_PURCHASED counter.
		LocalAnalytics.Instance.getEvent(LocalAnalytics.ProfilerEventType.ITEMS_PURCHASED).Add(item.tier);

		bool isTest = false;
		bool isFake = false;
		//Check for forged transaction
		if (Application.platform == RuntimePlatform.Android) {
			// On Android, an order ID without the "8." substring is reported as a suspected fake,
			// and the remote config flag decides whether to stop here or continue with the
			// purchase marked as fake.
			if (!purchase.OrderId.Contains("8.")) {//Order id always with start with 8 => Possible hacked request
				Debug.LogError("Potential Fake Purchase, sending info..");
				GoogleAnalytics.Client.SendEventHit("Security", "FakePurchase", purchase.OrderId, -1);
				if (ConfigDownloader.Config.Setting.BLOCK_FAKE_PURCHASE_ANDROID) {
					WelrinorToast.Instance.Show("Sorry, no free gift");
					return;
				}
				else {
					WelrinorToast.Instance.Show("Clever guy, enjoy the gift ;)");
					isFake = true;
				}
			}
			
			// Order IDs containing ".y-" are tracked as test purchases.
			if (purchase.OrderId.Contains(".y-"))
				isTest = true;
		}
		
		// Suffixes mark the hit: a title "Gold" on a test order gives "Gold Test", and SKU
		// coins.100 gives "coins.100.test".
		string trackedName = item.title + (isTest ? " Test" : string.Empty) + (isFake ? " Fake" : string.Empty);
		string trackedSku = purchase.Sku + (isTest ? ".test" : string.Empty) + (isFake ? ".fake" : string.Empty);

		float transVal = 0;
		string currencyCode = item.CurrenyCode;
		// Test and fake purchases report zero revenue. A missing price falls back to the tier as a
		// USD value, so tier 2 reports 2 USD and appends " DefaultPrice" to both name and SKU.
		if (!isTest && !isFake) {
			if (item.PriceValue.HasValue) {
				transVal = item.PriceValue.Value;
			} else {
				WelrinorLog.Error("Item price has no value: " + item.ToString());
				trackedName += " DefaultPrice";
				trackedSku += " DefaultPrice";
				transVal = item.tier;
				currencyCode = "USD";
			}
		}
		
		GoogleAnalytics.Client.SendTransactionHit(
			purchase.OrderId,
			purchase.AppstoreName,
			currencyCode,
			transVal,
			0, 0);
		
		GoogleAnalytics.Client.SendItemHit(
			purchase.OrderId,
			trackedName + " @" + Welrinor.DailySale.GetMaxSaleValue(Welrinor.DailySale.SaleInfo.Type.IN_APP_BONUS),
			trackedSku,
			transVal, 1,
			item.tier.ToString(),
			currencyCode);

		WelrinorToast.Instance.Show("Purchased: " + item.title);

		// Goods are not granted here; the inventory query that follows consumes or awards the
		// purchase.
		QueryInventory();
	}

	private void HandlePurchaseFailed(int errorCode, string error)
	{
		WelrinorLog.Error("Purchase failed: [" + errorCode + "]" + error);
		_processingPayment = false;
	}

	//Consumption
	private void HandleConsumePurchaseSucceeded(Purchase purchase)
	{
		// Reports the consumption with zero revenue and then awards the purchase with a toast;
		// this is the only path in this class that credits consumables.
		ShoppingItem item = ShoppingPanelUI.Instance.GetItemFromSku(purchase.Sku);
		GoogleAnalytics.Client.SendItemHit(
			purchase.OrderId,
			item.title + " Consume @" + Welrinor.DailySale.GetMaxSaleValue(Welrinor.DailySale.SaleInfo.Type.IN_APP_BONUS), 
			purchase.Sku + ".consume", 
			0, 1,
			item.tier.ToString(),
			item.CurrenyCode);

		WelrinorLog.Info("Consume purchase succeded: " + purchase.ToString());
		AwardPurchase(purchase);
	}
	
	private void HandleConsumePurchaseFailed(string error)
	{
		WelrinorLog.Error("Failed to consume purchase: " + error);
		WelrinorToast.Instance.Show("Error when completed the purchase");
		_processingPayment = false;
	}
}
