/*
 * One celebrity icon in the selection grid. It tracks whether a daily item discount lowers its
 * price category and shows lock and sale markers. When pressed, it either adds an owned celebrity
 * or tries to buy it through CelebrityManager. The full-size sprite is loaded on first use from
 * the bundle reference or a Resources path, and then kept.
 */
using UnityEngine;
using Welrinor;
using UnityEngine.UI;

public class CelebrityIcon : MonoBehaviour {
	
	public GameObject lockImage;
	public GameObject saleImage;
	public Image iconImage;
	public Image backgroundImage;

	/// <summary>
	/// NONE means no discount applies, so the base price is used instead.
	/// </summary>
	public CelebrityIconInfo.PriceCategory ActualPrice {get{ return finalPrice == CelebrityIconInfo.PriceCategory.NONE ? celebrityIconInfo.price : finalPrice; }}
	/// <summary>
	/// Set only by HandleActiveSalesUpdated.
	/// </summary>
	CelebrityIconInfo.PriceCategory finalPrice = CelebrityIconInfo.PriceCategory.NONE; 

	public CelebrityIconInfo celebrityIconInfo;
	public Sprite fullImageSprite;
	public string resourcePath;

    public BundleManager.BundleRef bundleRef;

    /// <summary>
    /// Loads the sprite once and caches it; bundleRef takes priority over resourcePath. The inner
    /// bundle is unloaded with false so the loaded sprite stays valid. If neither source is set,
    /// the small icon sprite is returned and nothing is cached, so the error repeats on every call.
    /// </summary>
    public Sprite GetFullImage() {
        if(fullImageSprite == null) {
            if(bundleRef != null) {
                Debug.LogError("bundleRef is not null" +  bundleRef);
                AssetBundle downloadedBundle = bundleRef.GetBundle();
                
                if(downloadedBundle != null) {
                Debug.Log("Bundle is not null");
                    fullImageSprite = (Sprite)downloadedBundle.Load(celebrityIconInfo.celebrityImageName, typeof(Sprite));
                    downloadedBundle.Unload(false);
                }
                else {
                    WelrinorLog.Error(gameObject.name + " : Bundle is null when extracting full image : " + bundleRef.ToString());
                }
            }
            else if(!string.IsNullOrEmpty(resourcePath)) {
                fullImageSprite = Resources.Load<Sprite>(resourcePath);
            }
            else {
                WelrinorLog.Error(gameObject.name + " : both bundle and resource is null on " + Application.platform + celebrityIconInfo.ToString());
                return iconImage.sprite;
            }
        }
        return fullImageSprite;
	}

	/// <summary>
	/// Undoes a discount that was applied; only the first matching active sale applies.
	/// </summary>
	public void HandleActiveSalesUpdated ()
	{
		if(finalPrice != CelebrityIconInfo.PriceCategory.NONE) {
			finalPrice = CelebrityIconInfo.PriceCategory.NONE;
			saleImage.SetActive(false);
			backgroundImage.sprite = WelrinorSingletonScene<PopulateCelebIconGrid>.Instance.GetBgSprite(ActualPrice);
		}
		// Example: with one sale for another id and one for this id priced GOLD, finalPrice
		// becomes GOLD and the sale marker shows.
		foreach(var sale in DailySale.GetActiveSale(DailySale.SaleInfo.Type.ITEM_DISCOUNT)) {
			if(sale.itemDiscountInfo.itemId == celebrityIconInfo.id) {
				finalPrice = sale.itemDiscountInfo.discountedPrice;
				saleImage.SetActive(true);
				backgroundImage.sprite = WelrinorSingletonScene<PopulateCelebIconGrid>.Instance.GetBgSprite(ActualPrice);
				break;
			}
		}
	}

    public void IconPressed() {
        if(WelrinorSingleton<PurchasedCelebrityList>.Instance.HasPurchased(celebrityIconInfo.id)) {
			WelrinorSingletonSafe<CelebrityManager>.Instance.AddCelebrity(this);
        }
        else {
			WelrinorSingletonSafe<CelebrityManager>.Instance.BuyCelebrity(this);
		}
	}

	void OnEnable ()
	{
		// Refreshes right after subscribing, so a sale that started while the icon was inactive is
		// shown.
		SaleManager.Instance.ActiveSalesUpdated += HandleActiveSalesUpdated;
		HandleActiveSalesUpdated();
	}

	void OnDisable()
	{
		if(SaleManager.HasInstance) {
			SaleManager.Instance.ActiveSalesUpdated -= HandleActiveSalesUpdated;
		}
	}

	/// <summary>
	/// The lock marker is rechecked every frame, so it disappears as soon as the purchase list
	/// contains this id.
	/// </summary>
	void Update() {
		if(lockImage != null) {
			lockImage.SetActive(!WelrinorSingleton<PurchasedCelebrityList>.Instance.HasPurchased(celebrityIconInfo.id));
		}
	}
}
