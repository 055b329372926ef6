// Stand-in for the UniRate rating plug-in: counts uses (each start and each resume) and days since first use in PlayerPrefs; no rating prompt. A plain stand-in.
using System;
using UnityEngine;

public class UniRate : MonoBehaviour
{
	const string FIRST = "UniRateFirstUsed", COUNT = "UniRateUseCount";
	static UniRate instance;

	public static UniRate Instance
	{
		get
		{
			if (instance == null)
			{
				var go = new GameObject("UniRateManager");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<UniRate>();
				instance.Use();
			}
			return instance;
		}
	}

	public int usesCount { get { return PlayerPrefs.GetInt(COUNT, 0); } }

	public float usedDays
	{
		get
		{
			long first;
			if (!long.TryParse(PlayerPrefs.GetString(FIRST, ""), out first)) return 0;
			return (float)(DateTime.UtcNow - new DateTime(first, DateTimeKind.Utc)).TotalDays;
		}
	}

	/// Uses per 7 days since first use (counted over at least one day).
	public float usesPerWeek { get { return usesCount * 7f / Math.Max(1f, usedDays); } }

	void Use()
	{
		if (!PlayerPrefs.HasKey(FIRST)) PlayerPrefs.SetString(FIRST, DateTime.UtcNow.Ticks.ToString());
		PlayerPrefs.SetInt(COUNT, usesCount + 1);
	}

	void OnApplicationPause(bool paused) { if (!paused) Use(); }
}
