// Stand-in for Unity Analytics: each event it is given is recorded in the log.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName)
        {
            return CustomEvent(customEventName, new Dictionary<string, object>());
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("Analytics: " + customEventName + " {" + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)) + "}");
            return AnalyticsResult.Ok;
        }

        /// <summary>
        /// Receipt and signature are ignored here, nothing is sent anywhere, and the result is
        /// always Ok.
        /// </summary>
        public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
        {
            Debug.Log("Analytics: transaction " + productId + " " + amount + " " + currency);
            return AnalyticsResult.Ok;
        }
    }
}
