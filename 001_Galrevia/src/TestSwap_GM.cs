/*
 * Test screen for the login-then-swap flow of belvilia_IAP. Start registers two completion
 * callbacks. clickedLogin passes the typed email and password to parentLogin, and clickSwap sends
 * a fixed set of swap values. Each callback writes the outcome to the status label, and a
 * successful login also plays the login panel's tween in reverse.
 */
using UnityEngine;

public class TestSwap_GM : MonoBehaviour
{
    [SerializeField]
    private belvilia_IAP zzPurchase;

    [SerializeField]
    private UIInput txtEmail;

    [SerializeField]
    private UIInput txtPassword;

    [SerializeField]
    private UILabel lblStatus;

    [SerializeField]
    private GameObject panelLogin;

    // Use this for initialization
    void Start()
    {
        // Plain assignment replaces any handler already stored in these delegate fields on the
        // shared belvilia_IAP instance.
        zzPurchase.OnParentLoginComplete = OnParentLoginComplete;
        zzPurchase.OnSwapSubscriptionComplete = OnSwapSubscriptionComplete;
    }

    public void clickedLogin() {
        lblStatus.text = "Logging in...";
        zzPurchase.parentLogin(txtEmail.value, txtPassword.value);
    }

    public void clickSwap()
    {
        lblStatus.text = "Swapping.";

        // These swap values are hard-coded; nothing typed into the inputs is used by the swap.
        string username = "testuser002";
        string GameCode = "2658";
        string product_id = "com.belvilia.oneyearkeypergrade_3";
        string index = "1";
        string subscription_id = "4";

        zzPurchase.swapSubscription(username, GameCode, product_id, index, subscription_id);
    }

    void OnParentLoginComplete(bool isSuccess, string resultMessage)
    {
        if (isSuccess)
        {
            Debug.Log("Success. Now Proceed to Swap");
            lblStatus.text = "Success. Now Proceed to Swap";
            panelLogin.GetComponent<UITweener>().PlayReverse();
        }
        else
        {
            Debug.Log("Failed");
            // On failure, the message from belvilia_IAP is appended so the reason shows on screen.
            lblStatus.text = "Failed. "+ resultMessage;
        }
    }

    void OnSwapSubscriptionComplete(bool isSuccess, string resultMessage)
    {
        if (isSuccess)
        {
            Debug.Log("Swap Successful.");
            lblStatus.text = "Swap Successful.";
        }
        else
        {
            Debug.Log("Failed");
            lblStatus.text = "Swap Failed. " + resultMessage;
        }
    }
}
