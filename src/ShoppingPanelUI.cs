/*
 * Builds the in-app purchase catalogue and one UI entry per displayable item, and keeps both in
 * step with OpenIAB inventory results. The item list is created lazily on first read of
 * ShoppingItemList, so the texture fields must be assigned before that; Awake triggers it and
 * instantiates the prefab for each item with showInUI set, linking each entry to its ShoppingItem.
 * When an inventory query succeeds, every item updates its price and ownership and then every UI
 * entry refreshes. Enabling the panel hides easytouchParent and chooses the featured item;
 * disabling shows easytouchParent again.
 */
using OnePF;
using System.Collections.Generic;
using Welrinor;
using System.Linq;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ShoppingPanelUI : WelrinorSingletonSafe<ShoppingPanelUI>
{
    /// <summary>
    /// Product identifiers compared against inventory SKUs and Purchase.Sku.
    /// </summary>
    public class ItemSku
    {
        public const string LOTTERY_50 = "lottery.50";
        public const string COINS_100 = "coins.100";
        public const string COINS_250 = "coins.250";
        public const string COINS_500 = "coins.500";
        public const string LOTTERY_500 = "lottery.500";
        public const string REMOVE_ADS = "remove.ads";
    }
    public Texture2D coins100Image;
    public Texture2D coins250Image;
    public Texture2D coins500Image;
    public Texture2D lottery50Image;
    public Texture2D lottery500Image;
    public Texture2D removeAdsImage;
    /// <summary>
    /// Null until ShoppingItemList is first read; InitializeShoppingList(true) rebuilds it.
    /// </summary>
    List<Welrinor.ShoppingItem> shoppingItemList=null;
    public List<Welrinor.ShoppingItem> ShoppingItemList
    {
        get {
            InitializeShoppingList();
            return shoppingItemList;
        }
    }

    /// <summary>
    /// Returns the first item whose sku matches exactly, or null when none does.
    /// </summary>
    public Welrinor.ShoppingItem GetItemFromSku(string sku)
    {
        foreach (var item in ShoppingItemList)
        {
            if (item.sku == sku)

                return item;
        }
        return null;
    }

    /// <summary>
    /// Empty string, not null, for an unknown sku.
    /// </summary>
    public string GetTitleFromSku(string sku)
    {
        var item = GetItemFromSku(sku);
        if (item != null)
            return item.title;
        else
            return string.Empty;
    }

    public Transform parentObject;
    public GameObject shoppingItemUIPrefab;
    public GameObject easytouchParent;
    /// <summary>
    /// SKU of the featured item; SetBest overwrites it every time the panel is enabled.
    /// </summary>
    public string bestItemSku = ItemSku.COINS_100;
    List<ShoppingItemUI> itemsUI = new List<ShoppingItemUI>();

    public enum OpenFrom
    {
        COINS,
        LOTTERY
    }

    /// <summary>
    /// From the coins entry, a player with at least 1 recorded dollar of purchases gets COINS_500
    /// unless InfiniteCoins is set, else LOTTERY_500 unless InfiniteLottery is set; from the
    /// lottery entry, LOTTERY_500 unless InfiniteLottery is set. Any case left without a pick falls
    /// back to COINS_250. Example: coins entry, 2 dollars spent, InfiniteCoins true,
    /// InfiniteLottery false gives LOTTERY_500; with 0 dollars it gives COINS_250.
    /// </summary>
    void SetBest(OpenFrom openFrom=OpenFrom.COINS)
    {
        bestItemSku = string.Empty;
        if (openFrom == OpenFrom.COINS)
        {
            if (WelrinorSingletonSafe<LocalAnalytics>.Instance.GetDollarsInAppPurchase() >=1)
            {
                if (!AppData.Instance.InfiniteCoins)
                    bestItemSku = ItemSku.COINS_500;
                else if (!AppData.Instance.InfiniteLottery)
                    bestItemSku = ItemSku.LOTTERY_500;

            }
        }
        else if (openFrom == OpenFrom.LOTTERY)
        {
            if (!AppData.Instance.InfiniteLottery)
                bestItemSku = ItemSku.LOTTERY_500;
        }
        //if the first one is already bought
        if (string.IsNullOrEmpty(bestItemSku))
            bestItemSku = ItemSku.COINS_250;
    }

    /// <summary>
    /// Textures are read when the list is built, so later changes to the image fields need
    /// forceInit. Consumable entries get a fresh random payload per purchase and the rest a fixed
    /// one (see DeveloperPayload); the two entries with showInUI false get no UI row.
    /// </summary>
    void InitializeShoppingList(bool forceInit=false)
    {
        if (shoppingItemList == null||forceInit)
        {
            WelrinorLog.Dbg("--------Initializing shopping list..");
            shoppingItemList =
                new List<ShoppingItem>(){
                                        new ShoppingItem(ItemSku.COINS_100, "Pyaasa", coins100Image, "INR 099", "Get 500 coins", tier: 2, consumable: true),
                                        new ShoppingItem(ItemSku.COINS_250, "Rock On", coins250Image, "INR 0249", "Get 2000 Coins", tier: 5, consumable: true),
                                        new ShoppingItem(ItemSku.LOTTERY_500, "Romeo", lottery500Image, "INR 0499", "Unlimited Lottery", tier: 10, consumable: false),
                                        new ShoppingItem(ItemSku.COINS_500, "Maharaja", coins500Image, "INR 0499", "Unlimited Coins", tier: 10, consumable: false),
                                        new ShoppingItem(ItemSku.REMOVE_ADS, "Deewar", removeAdsImage, "INR 061", "No Advertisement", tier: 1, consumable: false,showInUI:false),
                                        new ShoppingItem(ItemSku.LOTTERY_50, "Deewana", lottery50Image, "INR 061", "Get 10 Lottery", tier: 1, consumable: true,showInUI:false)
										};
        }
    }
    // Use this for initialization
    void Awake()
    {
        base.Awake();
        OpenIABEventManager.queryInventorySucceededEvent += HandleQueryInventorySucceeded;
        itemsUI = new List<ShoppingItemUI>();
        // Reading ShoppingItemList here triggers the lazy build; items with showInUI false get no
        // UI entry.
        foreach (var si in ShoppingItemList)
        {
            if (si.showInUI)
            {
                var go = (GameObject)Instantiate(shoppingItemUIPrefab);
                go.name = si.sku;
                // worldPositionStays false keeps the prefab's local layout under the parent.
                go.transform.SetParent(parentObject, false);
                ShoppingItemUI siUI = go.GetComponent<ShoppingItemUI>();
                if (siUI != null)
                    siUI.shoppingItem = si;
                else
                    WelrinorLog.Error("ShoppingPlaneUI is null for item: " + si);
                itemsUI.Add(siUI);
            }
        }
    }
    void OnEnable()
    {
        // Hidden while the panel is open; OnDisable shows it again.
        easytouchParent.SetActive(false);
        SetBest();
    }
    void OnDisable()
    {
        easytouchParent.SetActive(true);
    }
    void OnDestroy()
    {
        base.OnDestroy();
        OpenIABEventManager.queryInventorySucceededEvent -= HandleQueryInventorySucceeded;
    }
    /// <summary>
    /// Updates the data first so each UI entry's Refresh reads the new prices and ownership.
    /// </summary>
    void HandleQueryInventorySucceeded(Inventory inventory)
    {
        WelrinorLog.Dbg("Updating items information from inventory:" + inventory);
        foreach (ShoppingItem si in ShoppingItemList)
        {
            if (si != null)
                si.UpdateItemFromInventory(inventory);

        }
        foreach (ShoppingItemUI ui in itemsUI)
        {
            ui.Refresh();
        }
    }
}
