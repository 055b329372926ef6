/*
 * Creates and checks the developer payload attached to store purchases: consumables get a new
 * random Base64 GUID on each call, with only the most recent one remembered, while other items
 * share one fixed string. verifyPayload looks up the purchased SKU in ShoppingPanelUI's list to
 * choose which of the two comparisons applies.
 */
using System;
using OnePF;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Welrinor
{
    public class DeveloperPayload
    {
        static ObscuredString DEFAULT = "DEVELOPER_PAYLOAD_PLACEHOLDER";
        /// <summary>
        /// Holds only the latest consumable payload; each new consumable call replaces it.
        /// </summary>
        static ObscuredString recentPayload = null;

        public static ObscuredString generatePayload(bool isConsumable)
        {

            if (isConsumable)
            {
                recentPayload = Convert.ToBase64String(Guid.NewGuid().ToByteArray());
                return recentPayload;
            }
            else
            {
                return DEFAULT;
            }
        }
        public static ObscuredBool verifyPayload(Purchase purchase)
        {
            if (WelrinorSingletonSafe<ShoppingPanelUI>.Instance.GetItemFromSku(purchase.Sku).isConsumable)
            {
                return (ObscuredString)purchase.DeveloperPayload == recentPayload;
            }
            else
            {
                return (ObscuredString)purchase.DeveloperPayload == DEFAULT;
            }
        }

    }
}
