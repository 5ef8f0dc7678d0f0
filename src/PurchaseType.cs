/// <summary>
/// How a purchase is paid: Soft is gold (PurchaseItem.price_type 1), Hard is diamonds (2), and
/// VIPBUY is a gift that costs nothing (a CDK or VIP award).
/// </summary>
public enum PurchaseType
{
    Soft = 1,
    Hard = 2,
    VIPBUY = 3
}
