/*
 * Holds the fields of one subscription purchase record: the purchase fields plus an auto-renew
 * flag.
 */
namespace SDK
{
    public class SubscriptSuccessCallBallData
    {
	    public string orderId;
	    public string packageName;
	    public string productId;
	    public long purchaseTime;
	    public int purchaseState;
	    public string purchaseToken;
        public bool autoRenewing;
    }
}
