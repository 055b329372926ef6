using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Welrinor;

/// <summary>
/// The coin balance on screen; its Button opens the shop. AddCoins pays coins through CoinManager
/// at once and flies a label of them from where they were won; the balance shown catches up when
/// the label lands.
/// </summary>
[RequireComponent(typeof(Button))]
public class GlobalCoinsUI : WelrinorSingletonScene<GlobalCoinsUI>
{
	/// <summary>
	/// Defaults to the first Text below this object.
	/// </summary>
	public Text coinsText;
	public GameObject shoppingPanel;
	/// <summary>
	/// Optional "+N" label; without it coins show at once.
	/// </summary>
	public CoinsUI coinsUIPrefab;
	/// <summary>
	/// Where AddCoinsDefault's label starts; defaults to this object.
	/// </summary>
	public Transform defaultSpawn;
	public string infiniteText = "Unlimited";

	int inFlight;

	void Awake()
	{
		base.Awake();
		if (coinsText == null)
			coinsText = GetComponentInChildren<Text>();
		GetComponent<Button>().onClick.AddListener(OpenShop);
	}

	void OpenShop()
	{
		if (shoppingPanel != null)
			shoppingPanel.SetActive(true);
	}

	void OnDisable()
	{
		// Stopped flights are shown as landed.
		inFlight = 0;
	}

	void Update()
	{
		if (coinsText == null)
			return;
		var coinManager = WelrinorSingleton<CoinManager>.Instance;
		coinsText.text = coinManager.hasInfiniteCoins ? infiniteText : (coinManager.Coins - inFlight).ToString();
	}

	public void AddCoinsDefault(int coins, int saleBonus, float delay = 0f)
	{
		AddCoins(defaultSpawn != null ? defaultSpawn.position : transform.position, coins, saleBonus, delay);
	}

	/// <summary>
	/// Pays coins plus saleBonus. The label appears after delay at position, stays showTime, waits
	/// moveDelay, then moves to the balance in moveTime.
	/// </summary>
	public void AddCoins(Vector3 position, int coins, int saleBonus, float delay, float showTime = 0.5f, float moveDelay = 0f, float moveTime = 1f)
	{
		int total = coins + saleBonus;
		if (total <= 0)
			return;
		WelrinorLog.Info("GlobalCoinsUI: adding " + coins + " + " + saleBonus + " sale bonus");
		WelrinorSingleton<CoinManager>.Instance.Add(total);
		if (coinsUIPrefab != null && gameObject.activeInHierarchy)
			StartCoroutine(FlyCoins(position, total, delay, showTime + moveDelay, moveTime));
		else if (WelrinorSingletonSafe<AudioManager>.HasInstance)
			WelrinorSingletonSafe<AudioManager>.Instance.CoinAdded();
	}

	IEnumerator FlyCoins(Vector3 from, int total, float delay, float wait, float moveTime)
	{
		inFlight += total;
		yield return new WaitForSeconds(delay);
		var label = ((GameObject)Instantiate(coinsUIPrefab.gameObject)).GetComponent<CoinsUI>();
		label.transform.SetParent(transform.parent != null ? transform.parent : transform, false);
		label.transform.position = from;
		label.Set(total);
		yield return new WaitForSeconds(wait);
		for (float t = 0f; t < moveTime && label != null; t += Time.deltaTime)
		{
			label.transform.position = Vector3.Lerp(from, transform.position, t / moveTime);
			yield return null;
		}
		if (label != null)
			Destroy(label.gameObject);
		inFlight = Mathf.Max(0, inFlight - total);
		if (WelrinorSingletonSafe<AudioManager>.HasInstance)
			WelrinorSingletonSafe<AudioManager>.Instance.CoinAdded();
	}
}
