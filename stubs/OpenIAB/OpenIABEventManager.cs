// Stand-in for the OpenIAB billing plug-in (OnePF.OpenIABEventManager): store answers come as events on the next frame, as from the device. Not the real plug-in.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OnePF
{
	public class OpenIABEventManager : MonoBehaviour
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<Inventory> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<Purchase> purchaseSucceededEvent;
		public static event Action<int, string> purchaseFailedEvent;
		public static event Action<Purchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		static OpenIABEventManager instance;
		static readonly Queue<Action> pending = new Queue<Action>();

		static void Post(string what, Action raise)
		{
			if (instance == null)
			{
				pending.Clear();
				var go = new GameObject("OpenIABEventManager");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<OpenIABEventManager>();
			}
			pending.Enqueue(() => { Debug.Log("[OpenIAB stand-in] " + what); raise(); });
		}

		void Update()
		{
			if (this != instance)
				return;
			// Unlike the plug-in, whose events come from the device's store, answers here are
			// queued. The count is taken first, so any answer a handler posts during this loop
			// waits for the next frame, and chained calls advance one step per frame.
			for (int n = pending.Count; n > 0 && pending.Count > 0; n--)
				pending.Dequeue()();
		}

		internal static void BillingChecked(bool ok, string error)
		{
			if (ok) Post("billingSupportedEvent", () => billingSupportedEvent?.Invoke());
			else Post("billingNotSupportedEvent: " + error, () => billingNotSupportedEvent?.Invoke(error));
		}

		internal static void InventoryQueried(Inventory inventory, string error)
		{
			if (inventory != null) Post("queryInventorySucceededEvent: " + inventory, () => queryInventorySucceededEvent?.Invoke(inventory));
			else Post("queryInventoryFailedEvent: " + error, () => queryInventoryFailedEvent?.Invoke(error));
		}

		internal static void Purchased(Purchase purchase, int errorCode, string error)
		{
			if (purchase != null) Post("purchaseSucceededEvent: " + purchase, () => purchaseSucceededEvent?.Invoke(purchase));
			else Post("purchaseFailedEvent: [" + errorCode + "] " + error, () => purchaseFailedEvent?.Invoke(errorCode, error));
		}

		internal static void Consumed(Purchase purchase, string error)
		{
			if (purchase != null) Post("consumePurchaseSucceededEvent: " + purchase, () => consumePurchaseSucceededEvent?.Invoke(purchase));
			else Post("consumePurchaseFailedEvent: " + error, () => consumePurchaseFailedEvent?.Invoke(error));
		}
	}
}
