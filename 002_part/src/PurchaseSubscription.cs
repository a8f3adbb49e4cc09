/*
 * Sells and restores Google Play subscription products through Unity IAP, and reports a completed
 * subscription purchase to a game server for the logged-in profile. Awake registers the product
 * IDs and starts store initialization. Purchase and restore requests wait for OnInitialized when
 * needed, and the store then calls back into ProcessPurchase or OnPurchaseFailed. A recorded
 * purchase is parsed from its receipt, saved in PlayerPrefs as pending, and posted by a coroutine
 * that retries transient failures and clears the saved data once the server accepts it. Shared
 * flags decide which request a waiting coroutine resumes and which loading label is shown. Results
 * go out through public Action callbacks whose message keys GetFriendlyErrorMessage and
 * GetErrorCode translate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// loadingObject must be assigned in the Inspector or through SetLoadingObject before any purchase,
/// restore or server post, since those paths activate and deactivate it.
/// </summary>
[AddComponentMenu("Zap Zap Math/Purchase Subscription")]
public class PurchaseSubscription : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// Overlay shown while the store or server is busy; ShowLoadingObject may also parent a message
	/// label under it.
	/// </summary>
	[SerializeField]
	private GameObject loadingObject;

	/// <summary>
	/// Set in OnInitialized. Product lookups and purchases go through it, so they run only after
	/// isUnityPurchasingInitialized is true or from store callbacks.
	/// </summary>
	private IStoreController m_Controller;
	private IAppleExtensions m_AppleExtensions;
	/// <summary>
	/// Becomes true only in OnInitialized; WaitForUnityPurchasingInitialized polls it.
	/// </summary>
	private bool isUnityPurchasingInitialized;

	private bool m_PurchaseInProgress;
	/// <summary>
	/// These two flags record which request is waiting, so the initialization coroutine knows
	/// whether to purchase or restore. The purchase flag also gates ProcessPurchase and selects the
	/// don't-close label in ShowLoadingObject.
	/// </summary>
	private bool isPurchasingProfileSubscriptionForOneYear;
	private bool isRestoring;

	/// <summary>
	/// True while a receipt saved by an earlier purchase is being re-posted. Together with the
	/// background flag it suppresses the overlay entirely; alone it selects the updating-pending
	/// label. It is reset when a posting run ends without retrying.
	/// </summary>
	private bool isUpdatingPendingPurchaseToServer = false;
	private bool isUpdatingPendingPurchaseToServerInBackground;

	/// <summary>
	/// True from the start of a server post until its coroutine finishes without retrying;
	/// ShowLoadingObject uses it to pick the don't-close label during a purchase.
	/// </summary>
	private bool isProcessingServerAPI = false;

	/// <summary>
	/// Rebuilt on each restore and handed to OnRestoreComplete; it is empty when no product has a
	/// receipt.
	/// </summary>
	private List<RestoredTransactionData> restoredTransactionDataList;

	// Subscription data
	private const string GOOGLE_SUBSCRIPTION_STATUS							= "GoogleSubscriptionStatus";
	/// <summary>
	/// PlayerPrefs keys. GOOGLE_SUBSCRIPTION_PRODUCT_ID holds the index, 1 to 5, of the profile
	/// subscription product to buy next. GOOGLE_SUBSCRIPTION_STATUS is suffixed with the game code
	/// and holds 1 after a store purchase the server has not yet accepted, and 2 once it has.
	/// </summary>
	private const string GOOGLE_SUBSCRIPTION_PRODUCT_ID						= "GoogleSubscriptionProductID";
	/// <summary>
	/// The LAST_* values are stored twice. The unsuffixed keys hold the most recent purchase of any
	/// profile, with the X_STUDENT_ID key naming its owner; copies prefixed with the game code hold
	/// each profile's own receipt.
	/// </summary>
	private const string LAST_GOOGLE_TRANSACTION_PACKAGE_NAME				= "LastGoogleTransactionPackageName";
	private const string LAST_GOOGLE_TRANSACTION_SUBSCRIPTION_ID			= "LastGoogleTransactionSubscriptionID";
	private const string LAST_GOOGLE_TRANSACTION_TOKEN						= "LastGoogleTransactionToken";
	private const string LAST_GOOGLE_TRANSACTION_X_STUDENT_ID				= "LastGoogleTransactionXStudentID";

	private const string GOOGLE_RESTORED_TRANSACTION_DATA_LIST				= "GoogleRestoredTransactionDataList";

    /// <summary>
    /// Ten per-grade key products, registered and restored as the base ID plus "_1" to "_10", but
    /// never bought through this class.
    /// </summary>
    private const string ONE_YEAR_KEY_PER_GRADE = "com.zzm.oneyearkeypergrade";
    private const int NUMBER_OF_ONE_YEAR_KEY_PER_GRADE = 10;

    /// <summary>
    /// Five numbered profile subscription products, plus five under the older ID. Only the current
    /// ID is purchased, while both sets are registered and restored. The index rotates through
    /// 1..5, so a product that was unavailable or just bought is skipped next time.
    /// </summary>
    private const string PROFILE_SUBSCRIPTION_FOR_ONE_YEAR_ID = "com.brinefen.zapzapmath.oneyearprofilesubscription";
	private const string OLD_PROFILE_SUBSCRIPTION_FOR_ONE_YEAR_ID = "com.brinefen.zapzapmath.oneyearprofilesubscription_half";
	private const int NUMBER_OF_PROFILE_SUBSCRIPTION_FOR_ONE_YEAR_ITEMS = 5;

	/// <summary>
	/// Seconds of Time.time to wait, used both for store initialization and for each server
	/// request.
	/// </summary>
	private const float PROCESSING_TIME_OUT				= 30f;
	/// <summary>
	/// Both URLs are composed in Awake by appending a path to GameSetting.DOMAIN_NAME.
	/// </summary>
	private string POSTING_TO_STORE_GOOGLE_SUBSCRIPTION_RECEIPT_API;
	private string RESTORING_PROFILES_API;

	/// <summary>
	/// In each callback the bool is success and the string is a message key for
	/// GetFriendlyErrorMessage and GetErrorCode: a PurchaseFailureReason name, a server message or
	/// a local key such as "Time-out". OnAnyItemPurchasedComplete reports only failures that happen
	/// before or instead of a store purchase. The profile callback reports the store outcome, and
	/// the posting callback reports the server outcome.
	/// </summary>
	public Action<bool, string> OnProfileSubscriptionForOneYearPurchasedComplete;
	public Action<bool, string> OnAnyItemPurchasedComplete;
	public Action<List<RestoredTransactionData>> OnRestoreComplete;
	public Action<bool, string> OnPostingSubscriptionToServerComplete;

	/// <summary>
	/// With 2 retries, a receipt is posted at most three times per run. Count 0 fails and becomes
	/// 1, count 1 fails and becomes 2, and then 2 &lt; 2 stops retrying.
	/// </summary>
	private const int NUMBER_OF_RETRIES_TO_UPDATE_SERVER = 2;
	private int retryingCounterToUpdateServer = 0;

	/// <summary>
	/// Accumulates one line per posting attempt, shown on screen with NGUIDebug outside production.
	/// </summary>
	private string lastLogMessage				= string.Empty;
	/// <summary>
	/// Label instance parented under loadingObject. It is reused while it exists and destroyed in
	/// HideLoadingObject.
	/// </summary>
	private GameObject currentMessageObject;

	/// <summary>
	/// Counts unavailable products skipped during one purchase request; each click resets it.
	/// </summary>
	private int purchaseRetryingCounter;

	/// <summary>
	/// On first run, seeds the product index to 1. Then registers 5 current and 5 older profile
	/// subscriptions and 10 per-grade keys as Google Play subscriptions (20 products), and starts
	/// asynchronous initialization, which ends in OnInitialized or OnInitializeFailed.
	/// </summary>
	void Awake()
	{
		POSTING_TO_STORE_GOOGLE_SUBSCRIPTION_RECEIPT_API = GameSetting.DOMAIN_NAME + "subscription/validation/google-receipt";
		RESTORING_PROFILES_API = GameSetting.DOMAIN_NAME + "subscription/profile";

		if (!PlayerPrefs.HasKey(GOOGLE_SUBSCRIPTION_PRODUCT_ID))
		{
			PlayerPrefs.SetInt(GOOGLE_SUBSCRIPTION_PRODUCT_ID, 1);
		}


		var module = StandardPurchasingModule.Instance();
		var builder = ConfigurationBuilder.Instance(module);
		
		for (int i = 1; i <= NUMBER_OF_PROFILE_SUBSCRIPTION_FOR_ONE_YEAR_ITEMS; i++)
		{
			string _productID = PROFILE_SUBSCRIPTION_FOR_ONE_YEAR_ID + "_" + i;
			builder.AddProduct(_productID, ProductType.Subscription,
			                   new IDs
			                   {
									{ _productID, GooglePlay.Name }
				});

			string _oldProductID = OLD_PROFILE_SUBSCRIPTION_FOR_ONE_YEAR_ID + "_" + i;
			builder.AddProduct(_oldProductID, ProductType.Subscription,
			                   new IDs
			                   {
									{ _oldProductID, GooglePlay.Name }
				});
		}

        for (int i = 1; i <= NUMBER_OF_ONE_YEAR_KEY_PER_GRADE; i++)
        {
            var _productID = ONE_YEAR_KEY_PER_GRADE + "_" + i;
            builder.AddProduct(_productID, ProductType.Subscription,
                               new IDs
                               {
                                    {_productID, GooglePlay.Name}
                                });
        }



		// Every product must be added to the builder before this call, because initialization uses
		// the builder's product list.
		UnityPurchasing.Initialize(this, builder);
	}

	/// <summary>
	/// Re-posts a receipt saved by ProcessPurchase whose server post never succeeded. It acts only
	/// when the current profile's status is 1, the saved owner game code equals the current one,
	/// and all three unsuffixed receipt values are non-empty. Otherwise it does nothing and raises
	/// no callback. runInBackground hides the overlay and labels for this post.
	/// </summary>
	public void UpdatePendingPurchaseToServer(bool runInBackground)
	{
		Debug.Log("Update Pending Purchase To Server: run in background = " + runInBackground);
		// Stored even when nothing is posted; it only takes effect while
		// isUpdatingPendingPurchaseToServer is true.
		isUpdatingPendingPurchaseToServerInBackground = runInBackground;

		if (PlayerPrefs.GetInt(GOOGLE_SUBSCRIPTION_STATUS + "_" + UserProfileManager.GetCurrentLoggedInGameCode()) == 1)
		{
			Debug.Log("Pending subscription status = " + GOOGLE_SUBSCRIPTION_STATUS + "_" + UserProfileManager.GetCurrentLoggedInGameCode());

			Debug.Log(PlayerPrefs.GetString(LAST_GOOGLE_TRANSACTION_X_STUDENT_ID) + " == " + UserProfileManager.GetCurrentLoggedInGameCode());
			if (PlayerPrefs.GetString(LAST_GOOGLE_TRANSACTION_X_STUDENT_ID) == UserProfileManager.GetCurrentLoggedInGameCode())
			{
				string _lastTransactionPackageName		= PlayerPrefs.GetString(LAST_GOOGLE_TRANSACTION_PACKAGE_NAME);
				string _lastTransactionSubscriptionID	= PlayerPrefs.GetString(LAST_GOOGLE_TRANSACTION_SUBSCRIPTION_ID);
				string _lastTransactionToken			= PlayerPrefs.GetString(LAST_GOOGLE_TRANSACTION_TOKEN);
				
				Debug.Log("_lastTransactionPackageName = " + _lastTransactionPackageName);
				Debug.Log("_lastTransactionSubscriptionID = " + _lastTransactionSubscriptionID);
				Debug.Log("_lastTransactionToken = " + (string.IsNullOrEmpty(_lastTransactionToken) ? "(empty)" : "(hidden)"));

				if (_lastTransactionPackageName != string.Empty && 
					_lastTransactionSubscriptionID != string.Empty && 
					_lastTransactionToken != string.Empty)
				{
					Debug.Log("POST pending receipt");
					// Set before posting so that ShowLoadingObject, called inside
					// PostToStoreGoogleSubscriptionReceipt, sees the pending-update state.
					isUpdatingPendingPurchaseToServer = true;
					PostToStoreGoogleSubscriptionReceipt(_lastTransactionPackageName, _lastTransactionSubscriptionID, _lastTransactionToken);
				}
			}
		}
	}

	/// <summary>
	/// Clears the on-screen debug log that the posting coroutine writes outside production.
	/// </summary>
	private void OnDestroy()
	{
		if (!GameSetting.IsProductionEnvironment())
		{
			NGUIDebug.Clear();
		}
	}

	/// <summary>
	/// Builds the product ID from the stored index; with index 3 the result is
	/// PROFILE_SUBSCRIPTION_FOR_ONE_YEAR_ID + "_3". A missing key is seeded to 1 first, and
	/// IncreaseGoogleSubscriptionProductID keeps the suffix within 1..5.
	/// </summary>
	private string GetCurrentProfileSubscriptionForOneYearID()
	{
		if (!PlayerPrefs.HasKey(GOOGLE_SUBSCRIPTION_PRODUCT_ID))
		{
			PlayerPrefs.SetInt(GOOGLE_SUBSCRIPTION_PRODUCT_ID, 1);
		}

		return PROFILE_SUBSCRIPTION_FOR_ONE_YEAR_ID + "_" + PlayerPrefs.GetInt(GOOGLE_SUBSCRIPTION_PRODUCT_ID);
	}

	private void IncreaseSubscriptionProductID()
	{
		IncreaseGoogleSubscriptionProductID();
	}

	/// <summary>
	/// Entry point for buying a profile subscription. An empty game code or the fixed test game
	/// code is rejected through OnAnyItemPurchasedComplete. If this profile already has a stored
	/// receipt (game-code-prefixed keys, all non-empty), it re-posts that receipt instead of buying
	/// again; otherwise it starts the store purchase.
	/// </summary>
	public void ClickToPurchaseProfileSubscriptionForOneYear()
	{
		purchaseRetryingCounter = 0;
		Debug.Log("UserProfileManager.GetCurrentLoggedInGameCode() = " + UserProfileManager.GetCurrentLoggedInGameCode());
		if (UserProfileManager.GetCurrentLoggedInGameCode() == string.Empty ||
			UserProfileManager.GetCurrentLoggedInGameCode() == "testuser01")
		{
			if (OnAnyItemPurchasedComplete != null)
			{
				OnAnyItemPurchasedComplete(false, "invalid student id");
			}
			return;
		}

		isPurchasingProfileSubscriptionForOneYear = true;
		// Shown before the server flag is set, so this first overlay has no label. The
		// ShowLoadingObject call inside PostToStoreGoogleSubscriptionReceipt adds the don't-close
		// label later.
		ShowLoadingObject();

		bool hasPurchasedSubscription = false;
		string _lastTransactionPackageNameKey		= UserProfileManager.GetCurrentLoggedInGameCode() + "_" + LAST_GOOGLE_TRANSACTION_PACKAGE_NAME;
		string _lastTransactionSubscriptionIDKey	= UserProfileManager.GetCurrentLoggedInGameCode() + "_" + LAST_GOOGLE_TRANSACTION_SUBSCRIPTION_ID;
		string _lastTransactionTokenKey				= UserProfileManager.GetCurrentLoggedInGameCode() + "_" + LAST_GOOGLE_TRANSACTION_TOKEN;
		if (PlayerPrefs.HasKey(_lastTransactionPackageNameKey) && 
			PlayerPrefs.HasKey(_lastTransactionSubscriptionIDKey) && 
			PlayerPrefs.HasKey(_lastTransactionTokenKey))
		{
			string _lastTransactionPackageName		= PlayerPrefs.GetString(_lastTransactionPackageNameKey, string.Empty);
			string _lastTransactionSubscriptionID	= PlayerPrefs.GetString(_lastTransactionSubscriptionIDKey, string.Empty);
			string _lastTransactionToken			= PlayerPrefs.GetString(_lastTransactionTokenKey, string.Empty);

			if (_lastTransactionPackageName != string.Empty &&
				_lastTransactionSubscriptionID != string.Empty &&
			    _lastTransactionToken != string.Empty)
			{
				Debug.Log("Has purchased the subscription previously.");
				hasPurchasedSubscription = true;
				// A fresh post starts with zero retries, which also restarts the on-screen log
				// outside production.
				retryingCounterToUpdateServer = 0;
				PostToStoreGoogleSubscriptionReceipt(_lastTransactionPackageName, _lastTransactionSubscriptionID, _lastTransactionToken);
			}
		}

		// The delayed call below uses Invoke with the method name as a string, so renaming
		// ProcessPurchasingProfileSubscriptionForOneYear breaks it without a compile error.
		if (!hasPurchasedSubscription)
		{
			// Delay processing.
			Invoke("ProcessPurchasingProfileSubscriptionForOneYear", 0.2f);
		}
	}

	/// <summary>
	/// Buys at once when the store is ready. Otherwise it waits in
	/// WaitForUnityPurchasingInitialized, which resumes the purchase because
	/// isPurchasingProfileSubscriptionForOneYear is already set.
	/// </summary>
	private void ProcessPurchasingProfileSubscriptionForOneYear()
	{
		if (!isUnityPurchasingInitialized)
		{
			StartCoroutine(WaitForUnityPurchasingInitialized());
		}
		else
		{
			PurchaseProfileSubscriptionForOneYear();
		}
	}

	/// <summary>
	/// Starts the store purchase for the current product index. An unavailable product advances the
	/// index and retries, up to five products per click: the counter reaches 1 to 4 on retries, and
	/// failure is reported when it hits 5. A started purchase finishes later in ProcessPurchase or
	/// OnPurchaseFailed.
	/// </summary>
	private void PurchaseProfileSubscriptionForOneYear()
	{
		Debug.Log("GetCurrentProfileSubscriptionForOneYearID() = " + GetCurrentProfileSubscriptionForOneYearID());
		Product product = m_Controller.products.WithID(GetCurrentProfileSubscriptionForOneYearID());
		if (product != null)
		{
			if (product.availableToPurchase)
			{
				m_Controller.InitiatePurchase(product);
			}
			else
			{
				purchaseRetryingCounter++;
				if (purchaseRetryingCounter < NUMBER_OF_PROFILE_SUBSCRIPTION_FOR_ONE_YEAR_ITEMS)
				{
					IncreaseSubscriptionProductID();
					PurchaseProfileSubscriptionForOneYear();
				}
				else
				{
					Debug.Log("Purchase Error: No available product found!");
					if (OnAnyItemPurchasedComplete != null)
					{
						OnAnyItemPurchasedComplete(false, "No available product found");
					}
					HideLoadingObject();
				}
			}
		}
		else
		{
			// A product missing from the controller fails at once. It still advances the index, so
			// the next click tries the following product; for example, index 5 becomes 1.
			Debug.Log("Purchase Error (NULL product)");
			if (OnAnyItemPurchasedComplete != null)
			{
                OnAnyItemPurchasedComplete(false, PurchaseFailureReason.ProductUnavailable.ToString());
			}

			HideLoadingObject();

			IncreaseSubscriptionProductID();
		}
	}

	/// <summary>
	/// Entry point for restoring. It sets isRestoring so that a wait for initialization resumes the
	/// restore. The restore reads receipts the controller already holds rather than asking the
	/// store for new ones.
	/// </summary>
	public void ClickToRestore()
	{
		isRestoring = true;
		ShowLoadingObject();

		if (!isUnityPurchasingInitialized)
		{
			StartCoroutine(WaitForUnityPurchasingInitialized());
		}
		else
		{
			RestoreTransactions();
		}
	}
	
	/// <summary>
	/// Collects receipts in a fixed order. For each index 1..5 it checks the current product and
	/// then the older product, and afterwards the ten per-grade keys. Each receipt is parsed with
	/// GetReceiptTransactionData, and completion is reported even when the list is empty.
	/// </summary>
	void RestoreTransactions()
	{
		restoredTransactionDataList = new List<RestoredTransactionData>();

		for (int i = 1; i <= NUMBER_OF_PROFILE_SUBSCRIPTION_FOR_ONE_YEAR_ITEMS; i++)
		{
			string _productId = PROFILE_SUBSCRIPTION_FOR_ONE_YEAR_ID + "_" + i;
			Product _product = m_Controller.products.WithID(_productId);

			Debug.Log("_productId = " + _productId + " : hasReceipt = " + _product.hasReceipt);
			if (_product.hasReceipt)
			{
				restoredTransactionDataList.Add(GetReceiptTransactionData(_product.receipt));
			}

			string _oldProductId = OLD_PROFILE_SUBSCRIPTION_FOR_ONE_YEAR_ID + "_" + i;
			Product _oldProduct = m_Controller.products.WithID(_oldProductId);

			Debug.Log("_oldProductId = " + _oldProductId + " : hasReceipt = " + _oldProduct.hasReceipt);
			if (_oldProduct.hasReceipt)
			{
				restoredTransactionDataList.Add(GetReceiptTransactionData(_oldProduct.receipt));
			}
		}


        for (int i = 1; i <= NUMBER_OF_ONE_YEAR_KEY_PER_GRADE; i++)
        {
            string _newProductId = ONE_YEAR_KEY_PER_GRADE + "_" + i;
            Product _newProduct = m_Controller.products.WithID(_newProductId);

            Debug.Log("_newProductId = " + _newProductId + " : hasReceipt = " + _newProduct.hasReceipt);
            if (_newProduct.hasReceipt)
            {
                restoredTransactionDataList.Add(GetReceiptTransactionData(_newProduct.receipt));
            }
        }

        OnTransactionsRestored(true);
	}

	/// <summary>
	/// Polls once per frame until the store is ready or 30 seconds pass, then resumes the waiting
	/// request; a purchase takes precedence if both flags are set. On time-out it clears the
	/// request flags, hides the overlay and reports PurchasingUnavailable through
	/// OnAnyItemPurchasedComplete.
	/// </summary>
	private IEnumerator WaitForUnityPurchasingInitialized()
	{
		Debug.Log("WaitForUnityPurchasingInitialized");
		float _processStartedTime = Time.time;
		while (!isUnityPurchasingInitialized && 
			(Time.time - _processStartedTime) < PROCESSING_TIME_OUT)
		{
			yield return null;
		}

		Debug.Log("isUnityPurchasingInitialized = " + isUnityPurchasingInitialized);
		if (isUnityPurchasingInitialized)
		{
			if (isPurchasingProfileSubscriptionForOneYear)
			{
				PurchaseProfileSubscriptionForOneYear();
			}
			else if (isRestoring)
			{
				RestoreTransactions();
			}
		}
		else
		{
			m_PurchaseInProgress = false;
			isPurchasingProfileSubscriptionForOneYear = false;
			isRestoring = false;
			HideLoadingObject();
            if (OnAnyItemPurchasedComplete != null)
            {
                OnAnyItemPurchasedComplete(false, PurchaseFailureReason.PurchasingUnavailable.ToString());
            }
		}
	}

	/// <summary>
	/// Store callback for a successful transaction. Only a purchase started here for the current
	/// product ID is recorded. Recording means status 1, a rotated index, receipt values saved
	/// under both unsuffixed and prefixed keys, and a server post. Other products are completed
	/// without being saved. Returning Complete tells Unity IAP the transaction is finished.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		Debug.Log("Receipt: " + (string.IsNullOrEmpty(e.purchasedProduct.receipt) ? "(empty)" : "(hidden)"));
		m_PurchaseInProgress = false;

		bool shouldHideLoadingObject = true;

		string _profileSubscriptionForOneYearID = GetCurrentProfileSubscriptionForOneYearID();
		bool hasPurchasedSubscription = false;

		Debug.Log("product ID = " + _profileSubscriptionForOneYearID);

		// Parsed for every delivered product, including ones that are not recorded.
		RestoredTransactionData _restoredTransactionData = GetReceiptTransactionData(e.purchasedProduct.receipt);
		string _packageName = _restoredTransactionData.packageName;
		string _subscriptionId = _restoredTransactionData.subscriptionId;
		string _token = _restoredTransactionData.token;

		Debug.Log("isPurchasingProfileSubscriptionForOneYear = " + isPurchasingProfileSubscriptionForOneYear);
		// This reads the index before IncreaseGoogleSubscriptionProductID rotates it below, so it
		// matches the product just bought.
		if (isPurchasingProfileSubscriptionForOneYear && 
			e.purchasedProduct == m_Controller.products.WithID(GetCurrentProfileSubscriptionForOneYearID()))
		{
			hasPurchasedSubscription = true;

			// Status 1 marks the purchase as pending. UpdatePendingPurchaseToServer relies on it
			// and on the unsuffixed values below if this post never succeeds.
			PlayerPrefs.SetInt(GOOGLE_SUBSCRIPTION_STATUS + "_" + UserProfileManager.GetCurrentLoggedInGameCode(), 1);
			IncreaseGoogleSubscriptionProductID();

			PlayerPrefs.SetString(LAST_GOOGLE_TRANSACTION_PACKAGE_NAME, _packageName);
			PlayerPrefs.SetString(LAST_GOOGLE_TRANSACTION_SUBSCRIPTION_ID, _subscriptionId);
			PlayerPrefs.SetString(LAST_GOOGLE_TRANSACTION_TOKEN, _token);
			PlayerPrefs.SetString(LAST_GOOGLE_TRANSACTION_X_STUDENT_ID, UserProfileManager.GetCurrentLoggedInGameCode());


			PlayerPrefs.SetString(UserProfileManager.GetCurrentLoggedInGameCode() + "_" + LAST_GOOGLE_TRANSACTION_PACKAGE_NAME, _packageName);
			PlayerPrefs.SetString(UserProfileManager.GetCurrentLoggedInGameCode() + "_" + LAST_GOOGLE_TRANSACTION_SUBSCRIPTION_ID, _subscriptionId);
			PlayerPrefs.SetString(UserProfileManager.GetCurrentLoggedInGameCode() + "_" + LAST_GOOGLE_TRANSACTION_TOKEN, _token);

			
			// The posting coroutine hides the overlay when it ends, so the overlay stays visible
			// here.
			shouldHideLoadingObject = false;

			retryingCounterToUpdateServer = 0;
			PostToStoreGoogleSubscriptionReceipt(_packageName, _subscriptionId, _token);
			
			if (OnProfileSubscriptionForOneYearPurchasedComplete != null)
			{
				OnProfileSubscriptionForOneYearPurchasedComplete(true, string.Empty);
			}
		}

		if (shouldHideLoadingObject)
		{
			HideLoadingObject();
		}
		// Cleared only after PostToStoreGoogleSubscriptionReceipt, so its ShowLoadingObject still
		// saw the purchase flag and added the don't-close label.
		isPurchasingProfileSubscriptionForOneYear = false;

		// Analytics
		if (hasPurchasedSubscription)
		{
			Debug.Log("Tune.MeasureEvent: Purchased subscription");
			Singleton<FacebookManager>.Instance.LogPurchasedSubscription();
			Singleton<FirebaseManager>.Instance.LogPurchasedSubscription();
			Debug.Log("- Finish -");
		}

		return PurchaseProcessingResult.Complete;
	}

	/// <summary>
	/// Keeps the controller and Apple extensions and logs the current product's price if present.
	/// Only then does it set the flag that WaitForUnityPurchasingInitialized polls.
	/// </summary>
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		this.m_Controller = controller;
		this.m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();

		Product _product = this.m_Controller.products.WithID(GetCurrentProfileSubscriptionForOneYearID());
			if (_product != null)
		{
			Debug.Log("Localized Price = " + _product.metadata.localizedPriceString);
		}

		isUnityPurchasingInitialized = true;
	}

	/// <summary>
	/// Store failure callback for any product. It reports the PurchaseFailureReason name
	/// (UserCancelled, for example, maps to 005 in GetErrorCode) and rotates the index, so the next
	/// attempt uses the next product.
	/// </summary>
	public void OnPurchaseFailed(Product item, PurchaseFailureReason errorMessage)
	{
		Debug.Log("Purchase failed: " + item.definition.id);
		Debug.Log("Error Message: " + errorMessage);
		isPurchasingProfileSubscriptionForOneYear = false;

		m_PurchaseInProgress = false;
		HideLoadingObject();
		
		if (OnProfileSubscriptionForOneYearPurchasedComplete != null)
		{
			OnProfileSubscriptionForOneYearPurchasedComplete(false, errorMessage.ToString());
		}

		IncreaseGoogleSubscriptionProductID();
	}

	/// <summary>
	/// Clears the restore flag, hides the overlay and hands the list to OnRestoreComplete; the
	/// success argument is not read.
	/// </summary>
	private void OnTransactionsRestored(bool success)
	{
		isRestoring = false;
		Debug.Log("Transactions restored.");
		
		HideLoadingObject();

		if (OnRestoreComplete != null)
		{
			OnRestoreComplete(restoredTransactionDataList);
		}
	}

	/// <summary>
	/// Only logs and hides the overlay. isUnityPurchasingInitialized stays false, so a waiting
	/// request times out after PROCESSING_TIME_OUT.
	/// </summary>
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("Billing failed to initialize!");
		switch (error)
		{
		case InitializationFailureReason.AppNotKnown:
			Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
			break;
		case InitializationFailureReason.PurchasingUnavailable:
			Debug.Log("Billing disabled!");
			break;
		case InitializationFailureReason.NoProductsAvailable:
			Debug.Log("No products available for purchase!");
			break;
		}

		HideLoadingObject();
	}

	void OnDeferred(Product item)
	{
		Debug.Log("Purchase deferred: " + item.definition.id);
	}



	/// <summary>
	/// Starts one server post. Outside production, a first attempt (retry count 0) clears the
	/// on-screen log and begins a new lastLogMessage. The server flag is set before
	/// ShowLoadingObject so the matching label appears.
	/// </summary>
	private void PostToStoreGoogleSubscriptionReceipt(string packageName, string subscriptionId, string token)
	{
		isProcessingServerAPI = true;
		
		if (!GameSetting.IsProductionEnvironment() && 
			retryingCounterToUpdateServer == 0)
		{
			NGUIDebug.Clear();
			lastLogMessage = "[ Purchase Subscription ]";
		}

		ShowLoadingObject();
		StartCoroutine(RunPostingToStoreGoogleSubscriptionReceipt(packageName, subscriptionId, token));
	}
	
	/// <summary>
	/// Sends the package name, subscription ID and token as form fields with the game code header,
	/// then waits up to 30 seconds. It sets _resultMessage to the server message, "exception",
	/// "Time-out" or the WWW error. A retryable failure reposts from the unsuffixed keys; otherwise
	/// the overlay is hidden and OnPostingSubscriptionToServerComplete fires.
	/// </summary>
	private IEnumerator RunPostingToStoreGoogleSubscriptionReceipt(string packageName, string subscriptionId, string token)
	{
		float _apiCallingStartedTime = Time.time;
		
		Debug.Log("RunPostingToStoreGoogleSubscriptionReceipt");
		Debug.Log("package_name: " + packageName);
		Debug.Log("subscription_id: " + subscriptionId);
		Debug.Log("token: " + (string.IsNullOrEmpty(token) ? "(empty)" : "(hidden)"));
		WWWForm form = new WWWForm();
		form.AddField("package_name", packageName);
		form.AddField("subscription_id", subscriptionId);
		form.AddField("token", token);
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("X-HTTP-Method-Override", "POST");
		headers.Add("Content-Type", "application/x-www-form-urlencoded");
		headers.Add(GameUtilZap.GetApiHeaderXGameCodeKey(), UserProfileManager.GetCurrentLoggedInGameCode());
		Debug.Log("POSTING_TO_STORE_GOOGLE_SUBSCRIPTION_RECEIPT_API = " + POSTING_TO_STORE_GOOGLE_SUBSCRIPTION_RECEIPT_API);
		Debug.Log("headers[ X-HTTP-Method-Override ] : " + headers["X-HTTP-Method-Override"]);
		Debug.Log("headers[ " + GameUtilZap.GetApiHeaderXGameCodeKey() + " ]: " + headers[GameUtilZap.GetApiHeaderXGameCodeKey()]);
		
		// Passing form data makes WWW send a POST.
		WWW www = new WWW(POSTING_TO_STORE_GOOGLE_SUBSCRIPTION_RECEIPT_API, form.data, headers);
		
		bool _isProcessSuccessful = false;
		// Wait for download to complete
		float _processStartedTime = Time.time;
		
		string _resultMessage = string.Empty;
		
		while (!www.isDone && 
		       (Time.time - _processStartedTime) < PROCESSING_TIME_OUT)
		{
			yield return null;
		}
		
		Debug.Log("WWW is done: " + www.isDone);
		Debug.Log("WWW error: " + www.error);
		
		// A finished request with no error is parsed. An unfinished request means the loop timed
		// out. Otherwise the WWW error text becomes the result.
		if (www.isDone &&
		    string.IsNullOrEmpty(www.error))
		{
			Debug.Log("Subscription WWW text = " + www.text);
			// An empty body skips parsing and leaves _resultMessage empty. GetErrorCode maps that
			// to the default 404, which IsRetryingToUpdateServerNeeded treats as retryable.
			if (!string.IsNullOrEmpty(www.text))
			{
				// This deserialization expects the body to be a flat JSON object of string values.
				Dictionary<string, string> responseDict = JsonConvert.DeserializeObject<Dictionary<string, string>>(www.text);
				
				string _status = string.Empty;
				string _message = string.Empty;
				
				responseDict.TryGetValue("status", out _status);
				responseDict.TryGetValue("message", out _message);
				
				// The duplicate-token-for-this-user message is handled like success, so a receipt
				// the server already has for this profile is cleared like a newly accepted one.
				if (_status == "success" ||
					_message == "Duplicate token for this user")
				{
					Debug.Log("Successfully updated Subscription to the Server");


					// Status 2 stops UpdatePendingPurchaseToServer from posting again for this
					// profile.
					PlayerPrefs.SetInt(GOOGLE_SUBSCRIPTION_STATUS + "_" + UserProfileManager.GetCurrentLoggedInGameCode(), 2);

					PlayerPrefs.SetString(LAST_GOOGLE_TRANSACTION_PACKAGE_NAME, string.Empty);
					PlayerPrefs.SetString(LAST_GOOGLE_TRANSACTION_SUBSCRIPTION_ID, string.Empty);
					PlayerPrefs.SetString(LAST_GOOGLE_TRANSACTION_TOKEN, string.Empty);
					PlayerPrefs.SetString(LAST_GOOGLE_TRANSACTION_X_STUDENT_ID, string.Empty);

					DeleteCurrentProfileLastGoogleTransactionData();

					_isProcessSuccessful = true;
				}
				
				// A status of exception replaces the message so it maps to code 301. On success
				// the message is still copied, such as the duplicate-token text.
				if (_status == "exception")
				{
					_resultMessage = "exception";
				}
				else
				{
					_resultMessage = _message;
				}
			}
		}
		else if ((Time.time - _processStartedTime) >= PROCESSING_TIME_OUT)
		{
			_resultMessage = "Time-out";
		}
		else
		{
			_resultMessage = www.error;
		}
		
		if (!GameSetting.IsProductionEnvironment())
		{
			// For example, the first retry adds "Attempt #2 : 4.5 s ( FAILED )".
			lastLogMessage += "\n" + "Attempt #" + (retryingCounterToUpdateServer + 1) + " : " + (Time.time - _apiCallingStartedTime) + " s ( " + (_isProcessSuccessful ? "SUCCESS" : "FAILED") + " )";
		}

		Debug.Log("WWW Finish");

		Debug.Log("_isProcessSuccessful = " + _isProcessSuccessful);
		// Retries only when the result is retryable and fewer than 2 retries were made. The retry
		// reads the unsuffixed receipt keys, not this run's arguments. If any of them is empty, no
		// retry happens and this run ends below as a failure.
		if (!_isProcessSuccessful &&
			IsRetryingToUpdateServerNeeded(_resultMessage) &&
			retryingCounterToUpdateServer < NUMBER_OF_RETRIES_TO_UPDATE_SERVER)
		{
			Debug.Log("Retrying to update the Server side...");

			retryingCounterToUpdateServer++;

			string _lastTransactionPackageName		= PlayerPrefs.GetString(LAST_GOOGLE_TRANSACTION_PACKAGE_NAME, string.Empty);
			string _lastTransactionSubscriptionID	= PlayerPrefs.GetString(LAST_GOOGLE_TRANSACTION_SUBSCRIPTION_ID, string.Empty);
			string _lastTransactionToken			= PlayerPrefs.GetString(LAST_GOOGLE_TRANSACTION_TOKEN, string.Empty);

			if (_lastTransactionPackageName != string.Empty && 
				_lastTransactionSubscriptionID != string.Empty && 
				_lastTransactionToken != string.Empty)
			{
				PostToStoreGoogleSubscriptionReceipt(_lastTransactionPackageName, _lastTransactionSubscriptionID, _lastTransactionToken);
				// The new coroutine now owns the overlay and flags, so this run ends without
				// hiding anything or raising the callback.
				yield break;
			}
		}

		// A failure that is not retryable removes this profile's prefixed receipt, so the next
		// click buys again instead of re-posting it; retryable failures keep it.
		if (!_isProcessSuccessful &&
			!IsRetryingToUpdateServerNeeded(_resultMessage))
		{
			DeleteCurrentProfileLastGoogleTransactionData();
		}

		HideLoadingObject();
		Debug.Log("Hide Loading");

		if (!GameSetting.IsProductionEnvironment())
		{
			NGUIDebug.Log(lastLogMessage);
		}

		if (OnPostingSubscriptionToServerComplete != null)
		{
			Debug.Log("OnPostingSubscriptionToServerComplete");
			OnPostingSubscriptionToServerComplete(_isProcessSuccessful, _resultMessage);
		}

		isUpdatingPendingPurchaseToServer = false;
		isProcessingServerAPI = false;
	}

	/// <summary>
	/// Deletes only the game-code-prefixed copies for the current profile; the unsuffixed copies
	/// are emptied separately on success.
	/// </summary>
	private void DeleteCurrentProfileLastGoogleTransactionData()
	{
		string _lastTransactionPackageNameKey		= UserProfileManager.GetCurrentLoggedInGameCode() + "_" + LAST_GOOGLE_TRANSACTION_PACKAGE_NAME;
		string _lastTransactionSubscriptionIDKey	= UserProfileManager.GetCurrentLoggedInGameCode() + "_" + LAST_GOOGLE_TRANSACTION_SUBSCRIPTION_ID;
		string _lastTransactionTokenKey				= UserProfileManager.GetCurrentLoggedInGameCode() + "_" + LAST_GOOGLE_TRANSACTION_TOKEN;
		
		if (PlayerPrefs.HasKey(_lastTransactionPackageNameKey))
		{
			PlayerPrefs.DeleteKey(_lastTransactionPackageNameKey);
		}
		
		if (PlayerPrefs.HasKey(_lastTransactionSubscriptionIDKey))
		{
			PlayerPrefs.DeleteKey(_lastTransactionSubscriptionIDKey);
		}

		if (PlayerPrefs.HasKey(_lastTransactionTokenKey))
		{
			PlayerPrefs.DeleteKey(_lastTransactionTokenKey);
		}
	}

	/// <summary>
	/// Pulls three values out of a store receipt whose inner payload is JSON escaped inside a JSON
	/// string. Splitting on an escaped quote turns \"productId\":\"abc\" into the tokens productId,
	/// :, abc. A key followed by a lone colon token therefore yields the value two tokens later.
	/// Keys that are not found stay empty strings, and later matches overwrite earlier ones.
	/// </summary>
	private RestoredTransactionData GetReceiptTransactionData(string receiptData)
	{
		string _packageName = string.Empty;
		string _subscriptionId = string.Empty;
		string _purchaseToken = string.Empty;

		string receiptDataString = receiptData;

		Debug.Log("receiptDataString = " + (string.IsNullOrEmpty(receiptDataString) ? "(empty)" : "(hidden)"));

		string[] _splittedResultArray = receiptDataString.Split(new string[] {"\\\"", "\\\\\\\""}, StringSplitOptions.None);
		for (int i = 0; i < _splittedResultArray.Length; i++)
		{
			if (_splittedResultArray[i] == "packageName" && _splittedResultArray[i + 1] == ":")
			{
				_packageName = _splittedResultArray[i + 2];
			}
			
			if (_splittedResultArray[i] == "productId" && _splittedResultArray[i + 1] == ":")
			{
				_subscriptionId = _splittedResultArray[i + 2];
			}
			
			if (_splittedResultArray[i] == "purchaseToken" && _splittedResultArray[i + 1] == ":")
			{
				_purchaseToken = _splittedResultArray[i + 2];
			}
		}
		
		return new RestoredTransactionData(_packageName, _subscriptionId, _purchaseToken);
	}

	/// <summary>
	/// Rotates the stored index through 1..5: 5 % 5 + 1 gives 1, 3 gives 4, and a missing key, read
	/// as 0, gives 1.
	/// </summary>
	private void IncreaseGoogleSubscriptionProductID()
	{
		PlayerPrefs.SetInt(GOOGLE_SUBSCRIPTION_PRODUCT_ID, 
		                   ((PlayerPrefs.GetInt(GOOGLE_SUBSCRIPTION_PRODUCT_ID) % NUMBER_OF_PROFILE_SUBSCRIPTION_FOR_ONE_YEAR_ITEMS) + 1));
	}
	
	/// <summary>
	/// Maps a message key to text for the player. Exact matches are checked first, and unmatched
	/// keys keep the default text. Substring checks then override that text for WWW errors that
	/// carry extra detail. The host-resolution check runs last, so it wins when both substrings
	/// appear.
	/// </summary>
	public static string GetFriendlyErrorMessage(string errorMessage)
	{
		// Default
		string _friendlyMessage = "An unexpected error has occurred.";
		
		switch (errorMessage)
		{
		case "PurchasingUnavailable":
			_friendlyMessage = "Oops, it looks like this feature isn't available right now. Give it some time and try again.";
			break;
		case "ExistingPurchasePending":
			_friendlyMessage = "Having some trouble completing this purchase? It looks like you still have another purchase waiting for you.";
			break;
		case "ProductUnavailable":
			_friendlyMessage = "Sorry, this product is unavailable for purchase right now.";
			break;
		case "SignatureInvalid":
			_friendlyMessage = "We can't seem to verify the validity of this signature on your purchase. If you have made this purchase, please let us know at support@mathgame.example.";
			break;
		case "UserCancelled":
			_friendlyMessage = "You have chosen to cancel your purchase.";
			break;
		case "PaymentDeclined":
			_friendlyMessage = "Oops, we're having some trouble getting your payment! Please consult your financial service provider.";
			break;
		
		// Server side - Purchase Subscription
		case "incorrect product id":
		case "duplicated data":
		case "validation fail":
		// Server side - Restore Profile Subscriptions
		case "No subscription info returned":
		case "Error validating transaction":
		case "Subscription info has no expiring time":
		case "Error validating subscription data, expiration date is in the past":
		case "Duplicate token for this user":
		case "Duplicate token from other user":
		case "Invalid profile id":
		case "Error validating credentials":
		case "Missing parameter (package name)":
		case "Missing parameter (subscription Id)":
		case "Missing parameter (purchase token)":
		case "Invalid purchase token":
		case "Invalid request":
		case "exception":
		case "invalid student id":
		case "missing parameter":
        case "No available product found":
			_friendlyMessage = "Something's gone wrong. Sorry about that! Our Mathling engineers are working quickly to resolve this. Help them fix it right! Let them know what's going on at support@mathgame.example.";
			break;
		
		case "Time-out":
			_friendlyMessage = "Unable to connect to a network. Please check your internet connection and try again. If your internet connection is stable and the error's still here, let us know at support@mathgame.example.";
			break;
		case "Unknown":
			_friendlyMessage = "An unexpected error has occurred.";
			break;
		}
		
		// There are some error codes from unity and we cannot make it a constant, so we need to override it and check it by a condition.
		if (errorMessage.Contains("401 Unauthorized") || 
		    errorMessage.Contains("Internal Server Error"))
		{
			_friendlyMessage = "Something's gone wrong. Sorry about that! Our Mathling engineers are working quickly to resolve this. Help them fix it right! Let them know what's going on at support@mathgame.example.";
		}
		
		if (errorMessage.Contains("Couldn't resolve host"))
		{
			_friendlyMessage = "You're not connected to a network. Please check your internet connection and try again. If your internet connection is stable and the error's still here, let us know at support@mathgame.example.";
		}
		
		return _friendlyMessage;
	}
	
	/// <summary>
	/// Maps a message key to a three-digit code: 0xx for purchase-side failures, 1xx and 2xx for
	/// server messages, 3xx for exception, invalid student id and missing parameter, and 4xx or 5xx
	/// for transport results. Anything unmatched, including an empty string, gets 404. Substring
	/// checks run last in the order 401, 500, 501, so the later one wins.
	/// </summary>
	public static string GetErrorCode(string errorMessage)
	{
		// Default
		string _errorCode = "404";
		
		switch (errorMessage)
		{
		case "PurchasingUnavailable":
			_errorCode = "001";
			break;
		case "ExistingPurchasePending":
			_errorCode = "002";
			break;
		case "ProductUnavailable":
			_errorCode = "003";
			break;
		case "SignatureInvalid":
			_errorCode = "004";
			break;
		case "UserCancelled":
			_errorCode = "005";
			break;
		case "PaymentDeclined":
			_errorCode = "006";
			break;
		case "Unknown":
			_errorCode = "007";
			break;
        case "No available product found":
            _errorCode = "010";
            break;


		// Server side - Purchase Subscription
		// Server side - Restore Profile Subscriptions
		case "incorrect product id":
			_errorCode = "101";
			break;
		case "duplicated data":
			_errorCode = "102";
			break;
		case "validation fail":
			_errorCode = "103";
			break;
			
		case "No subscription info returned":
			_errorCode = "201";
			break;
		case "Error validating transaction":
			_errorCode = "202";
			break;
		case "Subscription info has no expiring time":
			_errorCode = "203";
			break;
		case "Error validating subscription data, expiration date is in the past":
			_errorCode = "204";
			break;
		case "Duplicate token for this user":
			_errorCode = "205";
			break;
		case "Duplicate token from other user":
			_errorCode = "206";
			break;
		case "Invalid profile id":
			_errorCode = "207";
			break;
		case "Error validating credentials":
			_errorCode = "208";
			break;
		case "Missing parameter (package name)":
			_errorCode = "209";
			break;
		case "Missing parameter (subscription Id)":
			_errorCode = "210";
			break;
		case "Missing parameter (purchase token)":
			_errorCode = "211";
			break;
		case "Invalid purchase token":
			_errorCode = "212";
			break;
		case "Invalid request":
			_errorCode = "213";
			break;
		case "exception":
			_errorCode = "301";
			break;
		case "invalid student id":
			_errorCode = "302";
			break;
		case "missing parameter":
			_errorCode = "303";
			break;

		case "Empty WWW text":
			_errorCode = "402";
			break;
		case "Time-out":
			_errorCode = "502";
			break;
		}
		
		// There are some error codes from unity and we cannot make it a constant, so we need to override it and check it by a condition.
		if (errorMessage.Contains("401 Unauthorized"))
		{
			_errorCode = "401";
		}
		
		if (errorMessage.Contains("Internal Server Error"))
		{
			_errorCode = "500";
		}
		
		if (errorMessage.Contains("Couldn't resolve host"))
		{
			_errorCode = "501";
		}
		
		return _errorCode;
	}

	/// <summary>
	/// Lets another component supply the overlay that every show and hide uses.
	/// </summary>
	public void SetLoadingObject(GameObject loadingObject)
	{
		this.loadingObject = loadingObject;
	}

	/// <summary>
	/// Does nothing for a background pending update. Otherwise it activates the overlay and adds a
	/// label: the don't-close label during a purchase's server post, or the updating-pending label
	/// during a pending update. A restore or a plain store wait gets no label. The label's panel
	/// depth is set one above the overlay's so it draws on top.
	/// </summary>
	private void ShowLoadingObject()
	{
		if (isUpdatingPendingPurchaseToServer && 
			isUpdatingPendingPurchaseToServerInBackground)
		{
			return;
		}

		loadingObject.SetActive(true);

		if (isPurchasingProfileSubscriptionForOneYear && 
			isProcessingServerAPI)
		{
			if (currentMessageObject == null)
			{
				currentMessageObject = Instantiate(Resources.Load("Prefabs/Label_DontCloseTheApp")) as GameObject;
			}
			currentMessageObject.transform.SetParent(loadingObject.transform, false);
			currentMessageObject.transform.localPosition = new Vector3(0, 0, 0);
			
			UIPanel _currentMessageObjectUIPanel = currentMessageObject.GetComponent<UIPanel>();
			UIPanel _rootPanel = loadingObject.GetComponent<UIPanel>();
			if (_currentMessageObjectUIPanel != null &&
				_rootPanel != null)
			{
				_currentMessageObjectUIPanel.depth = _rootPanel.depth + 1;
			}
		}
		else if (isUpdatingPendingPurchaseToServer)
		{
			if (currentMessageObject == null)
			{
				currentMessageObject = Instantiate(Resources.Load("Prefabs/Label_UpdatingPendingPurchase")) as GameObject;
			}
			currentMessageObject.transform.SetParent(loadingObject.transform, false);
			currentMessageObject.transform.localPosition = new Vector3(0, 0, 0);
			
			UIPanel _currentMessageObjectUIPanel = currentMessageObject.GetComponent<UIPanel>();
			UIPanel _rootPanel = loadingObject.GetComponent<UIPanel>();
			if (_currentMessageObjectUIPanel != null &&
				_rootPanel != null)
			{
				_currentMessageObjectUIPanel.depth = _rootPanel.depth + 1;
			}
		}
	}

	/// <summary>
	/// Destroys the label before hiding, so the next show creates the label that matches the new
	/// state.
	/// </summary>
	private void HideLoadingObject()
	{
		if (currentMessageObject != null)
		{
			Destroy(currentMessageObject);
			currentMessageObject = null;
		}

		loadingObject.SetActive(false);
	}

	/// <summary>
	/// A result counts as retryable when its code is one of those listed below. Because unknown
	/// messages map to 404, any unrecognised server message is retried. For example, "Time-out"
	/// gives 502 and is retried, while "Invalid purchase token" gives 212 and is not.
	/// </summary>
	private bool IsRetryingToUpdateServerNeeded(string errorMessage)
	{
		bool _isRetryingToUpdateServerNeeded = false;
		
		string _errorCode = GetErrorCode(errorMessage);
		
		switch (_errorCode)
		{
		case "301":	// exception
		case "401":	// Unauthorized
		case "402":	// Empty WWW text
		case "404":	// Unknown
		case "500":	// Internal Server Error
		case "501":	// Couldn't resolve host
		case "502":	// Time-out
		case "503":	// Service Unavailable
			_isRetryingToUpdateServerNeeded = true;
			break;
		}
		
		return _isRetryingToUpdateServerNeeded;
	}
	
	/// <summary>
	/// Builds the restore request body by concatenation. An empty list gives {"receipts":[]}, and
	/// each entry adds an object with package_name, subscription_id and token, separated by commas.
	/// </summary>
	public static string ConvertGoogleRestoredReceiptsToString(List<RestoredTransactionData> restoredTransactionDataList)
	{
		string _googleRestoredReceiptsString = "{\"receipts\":[";
		
		int _numberOfRestoredTransactionDataList = restoredTransactionDataList.Count;
		for (int i = 0; i < _numberOfRestoredTransactionDataList; i++)
		{
			if (i > 0)
			{
				_googleRestoredReceiptsString += ",";
			}
			RestoredTransactionData _restoredTransactionData = restoredTransactionDataList[i];
			
			_googleRestoredReceiptsString += "{\"package_name\":\"" + _restoredTransactionData.packageName + "\",";
			_googleRestoredReceiptsString += "\"subscription_id\": \"" + _restoredTransactionData.subscriptionId + "\",";
			_googleRestoredReceiptsString += "\"token\":\"" + _restoredTransactionData.token + "\"}";
		}
		
		_googleRestoredReceiptsString += "]}";

		return _googleRestoredReceiptsString;
	}

	/// <summary>
	/// Value holder for one parsed receipt; a field is an empty string when
	/// GetReceiptTransactionData did not find it.
	/// </summary>
	public class RestoredTransactionData
	{
		public string packageName;
		public string subscriptionId;
		public string token;
		
		public RestoredTransactionData(string packageName, string subscriptionId, string token)
		{
			this.packageName = packageName;
			this.subscriptionId = subscriptionId;
			this.token = token;
		}
	}
}
