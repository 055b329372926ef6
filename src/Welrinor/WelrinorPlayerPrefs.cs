using System;
using System.Globalization;
using UnityEngine;

namespace Welrinor
{
	/// <summary>
	/// PlayerPrefs for types it lacks: bool as 0/1 int, DateTime as its binary form (kind kept).
	/// </summary>
	public static class WelrinorPlayerPrefs
	{
		public static bool GetBool(string key, bool defaultValue = false)
		{
			return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
		}

		public static void SetBool(string key, bool value)
		{
			PlayerPrefs.SetInt(key, value ? 1 : 0);
		}

		public static DateTime GetDate(string key, DateTime defaultValue)
		{
			long data;
			if (long.TryParse(PlayerPrefs.GetString(key, string.Empty), NumberStyles.Integer, CultureInfo.InvariantCulture, out data))
				return DateTime.FromBinary(data);
			return defaultValue;
		}

		public static void SetDate(string key, DateTime value)
		{
			PlayerPrefs.SetString(key, value.ToBinary().ToString(CultureInfo.InvariantCulture));
		}
	}
}
