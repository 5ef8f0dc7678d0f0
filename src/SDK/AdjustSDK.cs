/*
 * No-op virtual payment and event tracking hooks for subclasses to override.
 */
namespace SDK
{
    public class AdjustSDK
    {
        public virtual void TracePay(string eventName, string token, double value, string currencyName, string EventValue) { }

        public virtual void TraceEvent(string eventName, string token, string value) { }
    }
}
