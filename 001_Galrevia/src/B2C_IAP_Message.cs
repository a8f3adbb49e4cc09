using UnityEngine;

/// <summary>
/// Turns the messages of a subscription purchase (the store's failure reasons, B2C_IAP's own
/// messages and the subscription server's replies) into the title and text shown to the player,
/// and the error code the player can quote to support.
/// </summary>
public class B2C_IAP_Message
{
	// B2C_IAP's own messages, which PurchaseSubscription does not list.
	const string ITEM_NOT_AVAILABLE_TO_PURCHASE = "Item not available to purchase";
	const string UNITY_PURCHASING_INITIALIZATION_FAILED = "Unity Purchasing initialization failed";

	/// <summary>
	/// A cancelled purchase is titled as such; every other message is a failed purchase. The text
	/// is the friendly message PurchaseSubscription gives for the same message. Both are
	/// localized.
	/// </summary>
	public static void GetFriendlyTitleAndMessage(string in_message, out string title, out string message)
	{
		string _message = in_message ?? string.Empty;

		if (_message == "UserCancelled")
		{
			title = "Purchase Cancelled";
		}
		else
		{
			title = "Purchase Failed";
		}

		if (_message == ITEM_NOT_AVAILABLE_TO_PURCHASE)
		{
			message = "Sorry, this product is unavailable for purchase right now.";
		}
		else if (_message == UNITY_PURCHASING_INITIALIZATION_FAILED)
		{
			message = "Oops, it looks like this feature isn't available right now. Give it some time and try again.";
		}
		else
		{
			message = PurchaseSubscription.GetFriendlyErrorMessage(_message);
		}

		title = GameSetting.GetLocalizedString(title);
		message = GameSetting.GetLocalizedString(message);
	}

	/// <summary>
	/// The code PurchaseSubscription gives for the message ("404" when it knows none), with codes
	/// of their own for B2C_IAP's messages.
	/// </summary>
	public static string GetErrorCode(string in_message)
	{
		string _message = in_message ?? string.Empty;

		if (_message == ITEM_NOT_AVAILABLE_TO_PURCHASE)
		{
			return "011";
		}
		if (_message == UNITY_PURCHASING_INITIALIZATION_FAILED)
		{
			return "012";
		}
		return PurchaseSubscription.GetErrorCode(_message);
	}
}
