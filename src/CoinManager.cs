using CodeStage.AntiCheat.ObscuredTypes;
using Welrinor;

/// <summary>
/// The player's coin balance, kept with ObscuredPrefs; a new player starts with
/// DEFAULT_STARTING_COINS. With unlimited coins nothing is charged.
/// </summary>
public class CoinManager : WelrinorSingleton<CoinManager>
{
	const string COINS_KEY = "CoinsKey";

	public bool hasInfiniteCoins { get; private set; }

	ObscuredInt coins;
	bool loaded;

	/// <summary>
	/// Read on first use, after the prefs keys are set up.
	/// </summary>
	public int Coins
	{
		get
		{
			if (!loaded)
			{
				coins = ObscuredPrefs.GetInt(COINS_KEY, (int)CoinEventsManager.Coins.DEFAULT_STARTING_COINS);
				loaded = true;
			}
			return coins;
		}
	}

	public void SetInfiniteCoins(bool value)
	{
		WelrinorLog.Info("Unlimited coins: " + value);
		hasInfiniteCoins = value;
	}

	public void Add(int amount)
	{
		if (amount <= 0)
			return;
		Save(Coins + amount);
		WelrinorLog.Info("Coins added: " + amount + ", balance " + Coins);
	}

	/// <summary>
	/// Charges amount; false, charging nothing, when the balance is too low.
	/// </summary>
	public bool Subtract(int amount)
	{
		if (hasInfiniteCoins || amount <= 0)
			return true;
		if (amount > Coins)
		{
			WelrinorLog.Info("Not enough coins: " + Coins + " < " + amount);
			if (WelrinorSingletonSafe<AudioManager>.HasInstance)
				WelrinorSingletonSafe<AudioManager>.Instance.NotEnoughCoins();
			return false;
		}
		Save(Coins - amount);
		WelrinorLog.Info("Coins spent: " + amount + ", balance " + Coins);
		return true;
	}

	/// <summary>
	/// Marks the bonus as taken (next one in its refresh time, with a new amount); addCoins pays its
	/// coins here, otherwise the caller pays them (e.g. through GlobalCoinsUI).
	/// </summary>
	public void AddBonusEvent(CoinEventsManager.BonusEvents bonusEvent, bool addCoins)
	{
		int bonus = (int)CoinEventsManager.BonusEventInfo[(int)bonusEvent].numCoins;
		CoinEventsManager.ResetTime(bonusEvent);
		CoinEventsManager.ReInitializeBonusEvents();
		WelrinorLog.Info("Bonus taken: " + bonusEvent + ", next at " + CoinEventsManager.GetNextFireTime(bonusEvent));
		if (addCoins)
			Add(bonus);
	}

	/// <summary>
	/// Restarts the play-time wait of the event from the session's play time; addCoins pays its
	/// coins here.
	/// </summary>
	public void AddPlayBonus(CoinEventsManager.PlayEvents playEvent, bool addCoins)
	{
		var state = CoinEventsManager.PlayEventStateInfo[(int)playEvent];
		state.ResetTime(WelrinorSingletonSafe<LocalAnalytics>.Instance.GetSessionPlayTimeInSeconds());
		WelrinorLog.Info("Play bonus taken: " + playEvent);
		if (addCoins)
			Add(state.numCoins);
	}

	void Save(int value)
	{
		coins = value;
		ObscuredPrefs.SetInt(COINS_KEY, value);
	}
}
