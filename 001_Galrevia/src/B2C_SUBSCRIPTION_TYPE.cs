/// <summary>
/// The subscription the player buys (B2C_IAP.BuySubscription).
/// </summary>
public enum B2C_SUBSCRIPTION_TYPE
{
    MONTHLY,
    YEARLY
}
