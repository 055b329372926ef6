/*
 * Tracks how many lottery uses remain in an ObscuredInt, loaded in Start from ObscuredPrefs with 3
 * as the default and written back after each change. Each change leads to CheckDeewanaLottery,
 * which sets the coin play-bonus refresh time to 0 while uses remain or the infinite flag is on,
 * and restores the normal refresh interval otherwise.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Welrinor;

public class DeewanaLotteryManager : Welrinor.WelrinorSingleton<DeewanaLotteryManager>
{
	const string DEEWANA_LOTTERY_COUNTER_KEY = "DeeLKey";
	public static class DeewanaLotteryState { public const int Locked = 0; } // Locked: no lottery left
	public bool InfiniteLottery { get; private set;}
	public ObscuredInt DeewanaLottery { get; private set;}
	#region PUBLIC METHODS
	
	public void SetInfiniteLottery(bool value)
	{
		InfiniteLottery = value;
		CheckDeewanaLottery();
	}

	public void UseDeewanaLottery()
	{
		// While InfiniteLottery is on, the stored count is left untouched, and a count of 0 is
		// never decremented.
		if (!InfiniteLottery && DeewanaLottery > 0)
		{
			DeewanaLottery -=1;
			ObscuredPrefs.SetInt(DEEWANA_LOTTERY_COUNTER_KEY, DeewanaLottery);
			CheckDeewanaLottery();
		}
	}
	
	public void AddDeewanaLottery(int value)
	{
		if (value > 0)
		{
			DeewanaLottery += value;
			ObscuredPrefs.SetInt(DEEWANA_LOTTERY_COUNTER_KEY, DeewanaLottery);
		}
		CheckDeewanaLottery();
	}

	public void CheckDeewanaLottery()
	{
		if (DeewanaLottery > 0 || InfiniteLottery)
		{
			CoinEventsManager.SetPlayBonusRefreshTime(0);
		}
		else
		{
			DeewanaLottery = 0;
			CoinEventsManager.SetPlayBonusRefreshTime(CoinEventsManager.RefreshTime.PLAY_BONUS_REFRESH_SECONDS);
		}
	}
	#endregion
	
	#region MONOBEHAVIOUR METHODS
	
	// Use this for initialization
	void Start ()
	{
		DeewanaLottery = ObscuredPrefs.GetInt(DEEWANA_LOTTERY_COUNTER_KEY, 3); 
	}
	
	#endregion
}
