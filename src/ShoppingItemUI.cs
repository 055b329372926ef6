using UnityEngine;
using UnityEngine.UI;
using Welrinor;

/// <summary>
/// One row of the shop: shows its item (title, description, price, icon, best-offer mark) and buys
/// it through BuyDialog. An owned non-consumable shows ownedText and cannot be bought again.
/// </summary>
public class ShoppingItemUI : MonoBehaviour
{
	public Text titleText;
	public Text descriptionText;
	public Text priceText;
	public Image iconImage;
	public GameObject bestMark;
	/// <summary>
	/// Defaults to the Button on this object.
	/// </summary>
	public Button buyButton;
	public string ownedText = "Owned";

	[HideInInspector]
	public ShoppingItem shoppingItem;

	bool iconSet;

	void Awake()
	{
		if (buyButton == null)
			buyButton = GetComponent<Button>();
		if (buyButton != null)
			buyButton.onClick.AddListener(Buy);
	}

	void OnEnable()
	{
		Refresh();
	}

	void Start()
	{
		Refresh();
	}

	public void Refresh()
	{
		if (shoppingItem == null)
			return;
		bool owned = shoppingItem.isOwned && !shoppingItem.isConsumable;
		if (titleText != null)
			titleText.text = shoppingItem.title;
		if (descriptionText != null)
			descriptionText.text = shoppingItem.description;
		if (priceText != null)
			priceText.text = owned ? ownedText : shoppingItem.GetPriceDisplayString();
		if (iconImage != null && !iconSet && shoppingItem.icon != null)
		{
			iconImage.sprite = shoppingItem.icon.spriteFromTexture2d();
			iconSet = true;
		}
		if (buyButton != null)
			buyButton.interactable = !owned;
		if (bestMark != null)
			bestMark.SetActive(WelrinorSingletonSafe<ShoppingPanelUI>.HasInstance && WelrinorSingletonSafe<ShoppingPanelUI>.Instance.bestItemSku == shoppingItem.sku);
	}

	public void Buy()
	{
		if (shoppingItem == null)
			return;
		if (WelrinorSingletonSafe<AudioManager>.HasInstance)
			WelrinorSingletonSafe<AudioManager>.Instance.Clicked();
		if (WelrinorSingletonSafe<LocalAnalytics>.HasInstance)
			WelrinorSingletonSafe<LocalAnalytics>.Instance.getEvent(LocalAnalytics.ProfilerEventType.BUY_ITEM_BUTTON_PRESSED).Increment();
		WelrinorSingleton<BuyDialog>.Instance.BuyItem(shoppingItem.sku);
	}
}
