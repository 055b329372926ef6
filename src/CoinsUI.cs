using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows an amount of coins, e.g. the lottery's win or a "+50" that flies to the balance.
/// </summary>
public class CoinsUI : MonoBehaviour
{
	/// <summary>
	/// Defaults to the first Text below this object.
	/// </summary>
	public Text coinsText;
	public string format = "{0}";

	public void Set(int coins)
	{
		if (coinsText == null)
			coinsText = GetComponentInChildren<Text>();
		if (coinsText != null)
			coinsText.text = string.Format(format, coins);
	}
}
