// Stand-in for the Google Analytics plug-in (GoogleAnalytics.Client): hits are recorded (log line + persistentDataPath/analytics.log), nothing is sent. Not the real plug-in.
using UnityEngine;

namespace GoogleAnalytics
{
	public static class Client
	{
		public static void SendEventHit(string category, string action, string label = "", long value = -1)
		{
			Record("event", category, action, label, value);
		}

		public static void SendItemHit(string transactionId, string name, string sku, double price, long quantity, string category, string currencyCode)
		{
			Record("item", transactionId, name, sku, price, quantity, category, currencyCode);
		}

		public static void SendTransactionHit(string transactionId, string affiliation, string currencyCode, double revenue, double tax, double shipping)
		{
			Record("transaction", transactionId, affiliation, currencyCode, revenue, tax, shipping);
		}

		/// <summary>
		/// Hits are only written to the log and to analytics.log here, while the plug-in sends them
		/// to Google Analytics.
		/// </summary>
		static void Record(string hit, params object[] fields)
		{
			string line = hit + "\t" + string.Join("\t", fields);
			Debug.Log("[GoogleAnalytics stand-in] " + line);
			EngineHost.AppendRecord("analytics.log", line);
		}
	}
}
