/// <summary>
/// A store receipt waiting to be posted to the game's server, kept in the pending file until the
/// server has taken it. uniqueIdentifier is the retry key it was saved under.
/// </summary>
[System.Serializable]
public class PendingItem
{
    public string uniqueIdentifier;
    public GoogleTransactionData google_transaction_data;
    public AppleTransactionData apple_transaction_data;
}
