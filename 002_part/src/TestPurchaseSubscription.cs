/*
 * Test screen for PurchaseSubscription. Start registers the purchase and restore callbacks, the
 * click handlers forward to that script, and each callback writes a success or failure line into
 * the description text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TestPurchaseSubscription : MonoBehaviour {

	public PurchaseSubscription purchaseSubscriptionScript;

	public Text description;

	void Start ()
	{
		purchaseSubscriptionScript.OnProfileSubscriptionForOneYearPurchasedComplete = OnPurchaseComplete;
		purchaseSubscriptionScript.OnRestoreComplete = OnRestoreComplete;
	}

	public void ClickToPurchase ()
	{
		purchaseSubscriptionScript.ClickToPurchaseProfileSubscriptionForOneYear ();
	}

	public void ClickToRestore ()
	{
		purchaseSubscriptionScript.ClickToRestore ();
	}

	public void OnPurchaseComplete (bool success, string resultMessage)
	{
		if (success) {
			description.text = "Result: Purchase SUCCESS!!!";
		} else {
			description.text = "Result: Purchase FAILED...";
		}
	}

	public void OnRestoreComplete (List<PurchaseSubscription.RestoredTransactionData> restoredTransactionReceiptList)
	{
		// A restore counts as success when at least one transaction is returned.
		if (restoredTransactionReceiptList.Count > 0) {
			description.text = "Result: Restore SUCCESS!!!";
		} else {
			description.text = "Result: Restore FAILED...";
		}
	}

	public void ClickToReset()
	{
		Debug.Log ("Reset");
		// Clears the locally stored subscription product ID key.
		PlayerPrefs.DeleteKey ("AppleSubscriptionProductID");
	}

}
