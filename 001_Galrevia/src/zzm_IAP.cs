using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Grade keys bought through the store: one key per grade, or the master key for all grades. A key
/// counts as bought only when the store reports the purchase; it is then posted to the game server,
/// which records the subscription. The same object logs a parent in and moves a key from one grade
/// to another on the server.
/// </summary>
public class zzm_IAP : MonoBehaviour, IStoreListener
{
    // Store ids: ONE_YEAR_KEY_PER_GRADE + "_" + grade number, and the master key.
    protected virtual string ONE_YEAR_KEY_PER_GRADE { get { return "com.zzm.oneyearkeypergrade"; } }
    protected virtual string MASTER_KEY { get { return "com.zzm.oneyearmasterkey"; } }
    private const int NUMBER_OF_GRADES = 7;

    // Server paths under GameSetting.DOMAIN_NAME.
    public string postKeyPurchaseApi = "subscription/key";
    public string parentLoginApi = "parent/login";
    public string swapSubscriptionApi = "subscription/swap";

    // Each gives whether it worked and a message: the product or server message, or the reason it
    // failed.
    public Action<bool, string> OnPurchasedComplete;
    public Action<bool, string> OnPostingSubscriptionToServerComplete;
    public Action<bool, string> OnParentLoginComplete;
    public Action<bool, string> OnSwapSubscriptionComplete;

    private IStoreController storeController;
    private bool isPurchasing;

    private class ServerResponse
    {
        public string status { get; set; }
        public string message { get; set; }
    }

    void Awake()
    {
        var module = StandardPurchasingModule.Instance();
        var builder = ConfigurationBuilder.Instance(module);

        builder.AddProduct(MASTER_KEY, ProductType.Subscription, new IDs { { MASTER_KEY, GooglePlay.Name } });
        for (int i = 0; i < NUMBER_OF_GRADES; i++)
        {
            string productID = GetIndividualKeyID(i.ToString());
            builder.AddProduct(productID, ProductType.Subscription, new IDs { { productID, GooglePlay.Name } });
        }

        UnityPurchasing.Initialize(this, builder);
    }

    public void clickedBuyMasterKey()
    {
        BuyProduct(MASTER_KEY);
    }

    /// <summary>
    /// Grade "0" is kindergarten; e.g. grade "3" buys ONE_YEAR_KEY_PER_GRADE + "_3".
    /// </summary>
    public void clickedBuyIndividualKey(string in_grade)
    {
        BuyProduct(GetIndividualKeyID(in_grade));
    }

    public void parentLogin(string in_email, string in_password)
    {
        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("email", in_email);
        postData.Add("password", in_password);

        CallServer(parentLoginApi, postData, OnParentLoginComplete);
    }

    /// <summary>
    /// Moves the key bought as in_productID from one grade to another for this player.
    /// </summary>
    public void swapSubscription(string in_username, string in_gameCode, string in_productID, string in_fromGrade, string in_toGrade)
    {
        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("username", in_username);
        postData.Add("game_code", in_gameCode);
        postData.Add("product_id", in_productID);
        postData.Add("from_grade", in_fromGrade);
        postData.Add("to_grade", in_toGrade);

        CallServer(swapSubscriptionApi, postData, OnSwapSubscriptionComplete);
    }

    private string GetIndividualKeyID(string in_grade)
    {
        return ONE_YEAR_KEY_PER_GRADE + "_" + in_grade;
    }

    private void BuyProduct(string in_productID)
    {
        if (storeController == null)
        {
            Report(OnPurchasedComplete, false, "Unity Purchasing initialization failed");
            return;
        }

        if (isPurchasing)
        {
            return;
        }

        Product product = storeController.products.WithID(in_productID);
        if (product == null || !product.availableToPurchase)
        {
            Report(OnPurchasedComplete, false, "Item not available to purchase");
            return;
        }

        isPurchasing = true;
        storeController.InitiatePurchase(product);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Billing failed to initialize: " + error);
    }

    /// <summary>
    /// The store reports a bought key: it is posted to the server with the product id and receipt.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        isPurchasing = false;
        string productID = e.purchasedProduct.definition.id;

        Report(OnPurchasedComplete, true, productID);

        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("product_id", productID);
        postData.Add("receipt", e.purchasedProduct.receipt);
        CallServer(postKeyPurchaseApi, postData, OnPostingSubscriptionToServerComplete);

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product item, PurchaseFailureReason reason)
    {
        isPurchasing = false;
        Report(OnPurchasedComplete, false, reason.ToString());
    }

    private void CallServer(string in_api, Dictionary<string, string> in_postData, Action<bool, string> in_onComplete)
    {
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add(GameUtilZap.GetApiHeaderXGameCodeKey(), UserProfileManager.GetCurrentLoggedInGameCode());

        WWWProcessorManager.CallAPI(GameSetting.DOMAIN_NAME + in_api, in_postData, headers, (WWWProcessor.ResponseStatusType status, string response) =>
        {
            if (status != WWWProcessor.ResponseStatusType.SUCCESS)
            {
                Report(in_onComplete, false, status.ToString());
                return;
            }

            ServerResponse serverResponse = null;
            try
            {
                serverResponse = JsonConvert.DeserializeObject<ServerResponse>(response);
            }
            catch (JsonException)
            {
            }

            bool isSuccessful = serverResponse != null && serverResponse.status == "success";
            string message = serverResponse != null && serverResponse.message != null ? serverResponse.message : response;
            Report(in_onComplete, isSuccessful, message);
        });
    }

    private void Report(Action<bool, string> in_callback, bool in_isSuccessful, string in_message)
    {
        if (in_callback != null)
        {
            in_callback(in_isSuccessful, in_message);
        }
    }
}
