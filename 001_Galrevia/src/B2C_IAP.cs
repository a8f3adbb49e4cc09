using System.Collections;
using System.Collections.Generic;
using Galrevia.GameObjectExtensions;
using Galrevia.SystemActionExtensions;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Class that will handle all the IAP related process.
/// </summary>
public class B2C_IAP : IStoreListener
{
	//Unity purchasing controller
	private IStoreController m_StoreController;
	private IAppleExtensions m_AppleExtension;

	//This will store the response from the server.
	private ParentProfileResponse_Data subscriptionPurchaseData;

	//This will store the response from restore api.
	private SubscriptionRestoreResponse_Data subscriptionRestoreData;

	//This will store the current purchasing product ID.
	private string currentPurchaseItemID;

	//It stores the selected subscription type. (MONTHLY or YEARLY)
	private B2C_SUBSCRIPTION_TYPE subscriptionType;

	//This is the loading game object. 
	private GameObject loadingObject;

	//This is the loading game object for the post subscription API.
	private GameObject currentOverlayMessageLoadingObject;

	//This will indicate whether unity purchasing has been initialized.
	private bool isUnityPurchasingInitialized;

	//Processing time out. 
	public static float PROCESSING_TIME_OUT = 30.0f;	//30 seconds = 30.0f

	//This will check whether is a saving data process. 
	private bool isPurchasing;

	//This will check whether is posting pending data.
	private bool isPostPendingData;


	//Error Information When Purchasing failed.
	private Product purchaseFailedItem;
	private PurchaseFailureReason purchaseFailedReason;

	//System action that will trigger during the process.

	#region System Action
	private System.Action onProcessPurchase;
	private System.Action onProcessPurchaseFailed;
	private System.Action onPostToServerSuccess;
	private System.Action onPostToServerFailed;
	#endregion

	// On Purchase Completed
	private System.Action<bool,string[], ParentProfileResponse_Data> onPurchaseCompleted;

	//******** Restore ************//
	//This will check whether is a restoring process. 
	private bool isRestoring;

	//This will store all the restored transaction data.
	private List<AppleTransactionData> restoredAppleTransactionDataList;
	private List<GoogleTransactionData> restoredGoogleTransactionDataList;

	//On restore completed callback.
	public System.Action<bool,string,string, SubscriptionRestoreResponse_Data> onRestoreCompleted;

	//List of subscription product's ID
	private string[] SUBSCRIPTION_PRODUCTS = { B2C_IAP_DATA.MONTHLY_PRODUCT_ID, B2C_IAP_DATA.YEARLY_PRODUCT_ID };

	//Message information order
	public class MessageInfo
	{
		public const int TITLE = 0;
		public const int MESSAGE = 1;
		public const int ERROR_CODE = 2;
	}

	//No product to purchase error message
	const string NO_AVAILABLE_PRODUCT_FOUND = "No available product found";

	//Item not available to purchase error message
	const string ITEM_NOT_AVAILABLE_TO_PURCHASE = "Item not available to purchase";

	const string UNITY_PURCHASING_INITIALIZATION_FAILED = "Unity Purchasing initialization failed";



	public B2C_IAP()
	{
		currentOverlayMessageLoadingObject = null;
		// Unity IAP initialisation starts here, so building the object already triggers store
		// setup, and OnInitialized or OnInitializeFailed will call back into this instance.
		initializeProducts();
	}

	//Initialize trackzap event.
	public void InitializeTrackZapEvent()
	{
		//Initalize the trackzap on certain system action.
		string _onPostServerMessage = string.Empty;
		// Handlers are appended with +=, so calling this method twice sends every tracking event
		// twice.
		onProcessPurchase += () =>
		{
			// The game-code PlayerPrefs value is read when the event fires, not when the handler
			// is attached.
			TrackZapEvent.TrackEvent(TrackZapEvent.Category.PURCHASE_SUBSCRIPTION, PlayerPrefs.GetString("X-game-code"), currentPurchaseItemID);
		};
		onProcessPurchaseFailed += () =>
		{
			// This uses the item stored by OnPurchaseFailed, which assigns it before any failure
			// callback runs.
			string _product = purchaseFailedItem.definition.id;
			string _reason = purchaseFailedReason.ToString();
			TrackZapEvent.TrackEvent(TrackZapEvent.Category.PURCHASE_SUBSCRIPTION, "Purchase Fail for " + _product, _reason);
		};
		// The server message captured here is only ever the empty string set above.
		onPostToServerSuccess += () =>
		{
			TrackZapEvent.TrackEvent(TrackZapEvent.Category.POST_SUB_TO_SERVER, "Success", _onPostServerMessage);
		};
		onPostToServerFailed += () =>
		{
			TrackZapEvent.TrackEvent(TrackZapEvent.Category.POST_SUB_TO_SERVER, "Failed", _onPostServerMessage);
		};
	}

	//Related function to purchasing
	#region Purchase

	/// <summary>
	/// This function will use by user to call the IAP functionality.
	/// </summary>
	public void BuySubscription(B2C_SUBSCRIPTION_TYPE _type, GameObject _loadingObject = null, System.Action<bool,string[], ParentProfileResponse_Data> onCompleteCallback = null)
	{
		//Assign the on complete callback.
		onPurchaseCompleted = onCompleteCallback;

		//Initial data for the subscription
		subscriptionType = _type;

		//Set the loading game object.
		loadingObject = _loadingObject;

		//Show loading game object.
		loadingObject.SetActive_GC(true);

		// ProcessPurchase only saves and posts a receipt while this flag is set; purchaseCompleted
		// clears it again.
		isPurchasing = true;

		//Wait for unity purchasing to initialize.
		Coroutiner.StartCoroutine(RunWaitForUnityPurchasingInitialized(() =>
		{
			checkingForPurchasing();
		}, ()=>
		{
			// The original callback is passed on because unityInitializationFailed reassigns
			// onPurchaseCompleted from it before reporting.
			unityInitializationFailed(onCompleteCallback);
		}));
	}
	public void PostPendingData(GameObject _loadingObject = null, System.Action<bool, string[], ParentProfileResponse_Data> onCompleteCallback = null)
	{
		Coroutiner.StartCoroutine(RunWaitForUnityPurchasingInitialized(() =>
		{
			// The flag is set only after a post has already been started, so the overlay prefab
			// choice in postSubscriptionDataToServer sees the earlier value of isPostPendingData.
			if (isAbleToPostPendingData(_loadingObject, onCompleteCallback))
			{
				isPostPendingData = true;

				Debug.Log("Posting receipt!");
			}
			else
			{
				// there is no pending data found, do nothing.
				Debug.Log("Receipt not found!");
			}
		}, () =>
		{
			unityInitializationFailed(onCompleteCallback);
		}));
	}
	private bool isAbleToPostPendingData(GameObject _loadingObject = null, System.Action<bool, string[], ParentProfileResponse_Data> onCompleteCallback = null)
	{
		PendingItem _item = new PendingItem();
		string _loadPendingDataKey = B2C_IAP_DATA.SUBSCRIPTION_RETRY_KEY;
		// The pending item is looked up under the current retry key, so an empty key finds
		// whatever was saved with an empty key.
		if (PendingInformation.IsAbleToPostPendingData(_loadPendingDataKey, out _item))
		{
			//Post the data to server.
			postSubscriptionDataToServer(_item, _loadingObject, onCompleteCallback);
			return true;
		}
		return false;
	}
	private void unityInitializationFailed(System.Action<bool, string[], ParentProfileResponse_Data> onCompleteCallback)
	{
		//Assign acknowledgement.
		onPurchaseCompleted = onCompleteCallback;


		string _title = string.Empty;
		string _message = string.Empty;
		string _errorCode = string.Empty;
		string purchaseMessage = UNITY_PURCHASING_INITIALIZATION_FAILED;
		B2C_IAP_Message.GetFriendlyTitleAndMessage(purchaseMessage, out _title, out _message);
		_errorCode = B2C_IAP_Message.GetErrorCode(purchaseMessage);
		string[] information = new string[] { _title, _message, _errorCode };
		purchaseCompleted(false, information);
	}
	private void checkingForPurchasing()
	{
		//Check pending data exist or not.
		PendingItem _item = new PendingItem();
		string _loadPendingDataKey = B2C_IAP_DATA.SUBSCRIPTION_RETRY_KEY;

		//If is able to post pending data, do not continue.
		if (isAbleToPostPendingData(loadingObject, purchaseCompleted))
		{
			return;
		}
		//Purchase the selected product.
		purchaseProduct();
	}
	//Post Related function to server.
	private void postSubscriptionDataToServer(PendingItem item, GameObject loadingObject = null, System.Action<bool,string[], ParentProfileResponse_Data> onCompleteCallback = null)
	{
		WWWURLData[] urlData = new WWWURLData[]
		{
			new WWWURLData()
			{
				url = B2C_API_URL.SUBSCRIPTION_URL,
				onSuccess = onPostToServerSuccess,
				onFailed = onPostToServerFailed
			}
		};

		if (loadingObject != null)
		{
			//If it is the first time to process.
			GameObject _loadingDisplayPrefab = null;
			// A different overlay message is shown when a receipt saved earlier is being resent,
			// rather than one from a purchase just made.
			if (isPostPendingData)
			{
				_loadingDisplayPrefab = Object.Instantiate(Resources.Load("Prefabs/Label_UpdatingPendingPurchase")) as GameObject;
			}
			else
			{
				_loadingDisplayPrefab = Object.Instantiate(Resources.Load("Prefabs/Label_DontCloseTheApp")) as GameObject;
			}
			currentOverlayMessageLoadingObject = B2C_Utilities.OverlayMessageGameObject(loadingObject, _loadingDisplayPrefab);    // true to overlay loading animation and message
		}

		//Call Subscription API.
		postSubsciption(urlData, item, loadingObject, 
			(response, responseMessage, result) =>
			{
				string _title = string.Empty;
				string _message = string.Empty;
				bool status = false;
				// The overlay is destroyed before any result handling, so it goes away on every
				// response status.
				HideOverlayObject();

				//Debug log.
				Debug.Log("POST SUBSCRIPTION RESPONSE: " + response);
				Debug.Log("POST RESPONSE MESSAGE: " + responseMessage);

				if (response == WWWProcessor.ResponseStatusType.SUCCESS)
				{
					_message = GameSetting.GetLocalizedString("Congratulations, you have been given premium access!");
					Debug.Log("Post Receipt data to server successful!");
					
					//Success! Remove the pending data from the file, data is already saved in the device.
					PendingInformation.RemoveItemFromFile(item);
					status = true;
				}
				else if(response == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR || response == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR)
				{
					//Send the error code
					B2C_IAP_Message.GetFriendlyTitleAndMessage(responseMessage, out _title, out _message);
				}
				else if(response == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE || response == WWWProcessor.ResponseStatusType.FAILED_WITH_EXCEPTION || response == WWWProcessor.ResponseStatusType.FAILED_WITH_TECHNICAL_ISSUE || response == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT)
				{
					// Other statuses that are not listed here leave the title and message empty.
					WWWProcessorManager.GetErrorTitleAndMessage(response, out _title , out _message);
				}
				Debug.LogFormat("POST: {0},{1},{2}",status,_title,_message);
				
				string _errorCode = B2C_IAP_Message.GetErrorCode(responseMessage);
				string[] information = new string[] { _title, _message,_errorCode };
				// This call is not null-checked, so PostPendingData called without a callback
				// throws here once the server replies.
				onCompleteCallback.Invoke(status, information, result);
			});
	}
	private void HideOverlayObject()
	{
		// hide overlay object if there is
		if (currentOverlayMessageLoadingObject != null)
		{
			GameObject.Destroy(currentOverlayMessageLoadingObject);
			currentOverlayMessageLoadingObject = null;
		}
	}
	#endregion
	#region Unity Purchasing

	//Initialize all product for subscription
	private void initializeProducts()
	{
		var module = StandardPurchasingModule.Instance();
		var builder = ConfigurationBuilder.Instance(module);

		// Each ID is registered under the same string for both Google Play and the Apple App
		// Store.
		foreach (string _productID in SUBSCRIPTION_PRODUCTS)
		{
			builder.AddProduct(_productID, ProductType.Subscription, new IDs
			{
				{ _productID, "GooglePlay" },
				{ _productID, "AppleAppStore" }
			});
		}
		UnityPurchasing.Initialize(this, builder);
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		m_StoreController = controller;
		m_AppleExtension = extensions.GetExtension<IAppleExtensions>();

		Debug.Log("Available items: " + controller.products.all.Length);

		foreach (var item in controller.products.all)
		{
			if (item.availableToPurchase)
			{
				Debug.Log(string.Join(" - ", new[]
				{
					item.metadata.localizedTitle,
					item.metadata.localizedDescription,
					item.metadata.isoCurrencyCode,
					item.metadata.localizedPrice.ToString(),
					item.metadata.localizedPriceString,
					item.transactionID,
					item.receipt
				}));
			}
		}
		// This flag is what RunWaitForUnityPurchasingInitialized polls, so it must be set after
		// the controller and extension have been stored.
		isUnityPurchasingInitialized = true;
		Debug.Log("UnityPurchasing Initialized.");
	}
	
	//Purchase Product Action
	private void purchaseProduct()
	{
		//Get current purchase item ID
		currentPurchaseItemID = string.Empty;
		if (subscriptionType == B2C_SUBSCRIPTION_TYPE.MONTHLY)
		{
			currentPurchaseItemID = B2C_IAP_DATA.MONTHLY_PRODUCT_ID;
		}
		else if (subscriptionType == B2C_SUBSCRIPTION_TYPE.YEARLY)
		{
			currentPurchaseItemID = B2C_IAP_DATA.YEARLY_PRODUCT_ID;
		}

		//Product ID defined in play store and app store.
		Product item = m_StoreController.products.WithID(currentPurchaseItemID);
		
		string _title = string.Empty;
		string _message = string.Empty;
		string _notifyErrorMessage = string.Empty;
		if (item != null)
		{
			if (item.availableToPurchase)
			{
				//Process whenever the items is available to purchase.
				m_StoreController.InitiatePurchase(item);
				// The result arrives later in ProcessPurchase or OnPurchaseFailed, so nothing is
				// reported from here.
				return;
			}
			else
			{
				//Items is not available to purchase, do not continue.
				_notifyErrorMessage = ITEM_NOT_AVAILABLE_TO_PURCHASE;
				Debug.LogError(_notifyErrorMessage);
			}
		}
		else
		{
			//There is no available product found err message.
			_notifyErrorMessage = NO_AVAILABLE_PRODUCT_FOUND;
			Debug.LogError(_notifyErrorMessage);
		}
		
		//Convert the message to user friendly message.
		B2C_IAP_Message.GetFriendlyTitleAndMessage(_notifyErrorMessage, out _title, out _message);
		
		string _errorCode = B2C_IAP_Message.GetErrorCode(_notifyErrorMessage);
		string[] information = new string[] { _title, _message, _errorCode };
		purchaseCompleted(false, information);
	}

	//Once the purchasing is completed, get the receipt data.
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		Product item = e.purchasedProduct;

		//Create data structure for parsing UnityPurchasing Receipt to our Server
		PendingItem _newItem = new PendingItem();
		_newItem.uniqueIdentifier = B2C_IAP_DATA.SUBSCRIPTION_RETRY_KEY;
		

		if (isPurchasing)
		{
			// The receipt is always parsed in the Google format here, whatever the store.
			_newItem.google_transaction_data = new GoogleTransactionData(item);
		}

		//If it is purchasing.
		if (isPurchasing)
		{
			//Save data to file. 
			Debug.Log("Save pending Data");
			// The receipt is saved to the encrypted file before it is posted, so it survives a
			// failed post or a closed app and can be resent later.
			PendingInformation _pendingInformation = new PendingInformation().LoadDecryptedDataFromFile();
			_pendingInformation.AddItemIntoList(_newItem);
			string _data = _pendingInformation.SaveEncryptedDataToFile();
			Debug.LogFormat("SavePendingInformation: {0}", _pendingInformation.GetPendingDataInString());
			Debug.Log("Save encrypted data: " + _data);
			
			//Execute Process Purchase event system action.
			onProcessPurchase.Execute();

			//Post data to server.
			postSubscriptionDataToServer(_newItem, loadingObject, purchaseCompleted);
		}
		
        // The purchase is marked Complete at once, so the store will not deliver it again; the
        // saved pending file is the only copy used for a retry.
        return PurchaseProcessingResult.Complete;
    }
	/// <summary>
	/// Post the subscription data to server.
	/// </summary>
	private void postSubsciption(WWWURLData[] urlData, PendingItem item, GameObject loadingObject = null, System.Action<WWWProcessor.ResponseStatusType, string, ParentProfileResponse_Data> onCompletedCallback = null)
	{
		//Header data.
		Dictionary<string, string> accessToken = B2C_SeparatedAppsManager.GetApiRequestHeadersWithCurrentAuthorization(WWWProcessor.RequestMethodType.POST);

		//Post parameter list
		Dictionary<string, string> _parameterList = new Dictionary<string, string>();
		#region convert GoogleTransactionData data to parameter list
		GoogleTransactionData _googleTransactionData = item.google_transaction_data;
		AppleTransactionData _appleTransactionData = item.apple_transaction_data;
		// This reads fields without a null check, so the item must carry google_transaction_data.
		string _token = _googleTransactionData.token;
		string _packageName = _googleTransactionData.package_name;
		string _subscriptionID = _googleTransactionData.subscription_id;

		_parameterList.Add("token", _token);
		_parameterList.Add("package_name", _packageName);
		_parameterList.Add("subscription_id", _subscriptionID);
		Debug.LogFormat("[Android]:token : {0} ", _token);
		Debug.LogFormat("[Android]:package_name : {0} ", _packageName);
		Debug.LogFormat("[Android]:subscription_id : {0}", _subscriptionID);
		//base parameter
		Debug.LogFormat("[Android]:purchase_from : {0}", B2C_IAP_DATA.CURRENT_APP_ID);
		_parameterList.Add("purchase_from", B2C_IAP_DATA.CURRENT_APP_ID);
		#endregion
		//Call Subscription API.
		B2C_API_Caller.SubscriptionPurchaseResponse_CallAPI_WithBackupServer(urlData, _parameterList, accessToken, onCompletedCallback, loadingObject);
	}

	//Default purchase failed callback
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("Initialize failed��" + error);
		switch (error)
		{
			case InitializationFailureReason.AppNotKnown:
				Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
				break;
			case InitializationFailureReason.PurchasingUnavailable:
				// Ask the user if billing is disabled in device settings.
				Debug.Log("Billing disabled!");
				break;
			case InitializationFailureReason.NoProductsAvailable:
				// Developer configuration error; check product metadata.
				Debug.Log("No products available for purchase!");
				break;
		}
	}

	//Purchase Failed callback 
	public void OnPurchaseFailed(Product item, PurchaseFailureReason reason)
	{
		// These are stored before purchaseCompleted so the onProcessPurchaseFailed tracking
		// handler can read them.
		purchaseFailedItem = item;
		purchaseFailedReason = reason;


		Debug.Log(item.definition.id + "\n" + reason);
		bool status = false;
		string _title = string.Empty;
		string _message = string.Empty;

		//Convert message to user friendly message and error code
		string reasonMessage = reason.ToString();
		B2C_IAP_Message.GetFriendlyTitleAndMessage(reasonMessage, out _title, out _message);
		string _errorCode = B2C_IAP_Message.GetErrorCode(reasonMessage);
		string[] information = new string[] { _title, _message, _errorCode };
		purchaseCompleted(status, information);
	}

	/// <summary>
	/// This function will check whether the m_controller is initialized or not. 
	/// If successful to initialize, run the onSuccessCallback.
	/// Else, if failed, run onFailedCallback.
	/// </summary>
	/// <param name="onSuccessCallback"></param>
	/// <param name="onFailedCallback"></param>
	private IEnumerator RunWaitForUnityPurchasingInitialized(System.Action onSuccessCallback, System.Action onFailedCallback = null)
	{
		// Time.time is scaled game time, so a time scale of 0 keeps the 30-second timeout from
		// ever ending.
		float _processStartedTime = Time.time;
		if (!isUnityPurchasingInitialized)
		{
			//If unity purchasing is not yet initalize, call initialization again.
			initializeProducts();
		}
		while (!isUnityPurchasingInitialized && (Time.time - _processStartedTime < PROCESSING_TIME_OUT))
		{
			//Unity purchasing is still initializing
			yield return null;
		}

		if (isUnityPurchasingInitialized)
		{
			onSuccessCallback.Execute();
		}
		else
		{
			onFailedCallback.Execute();
		}
	}
	#endregion
	#region Purchase And Restore
	//On Purchase completed and restore completed
	private void purchaseCompleted(bool status, string[] information, ParentProfileResponse_Data data = null)
	{
		//set the flag posting is completed.
		isPostPendingData = false;
		// Both flags are cleared on every outcome, success or failure.
		isPurchasing = false;

		//Hide loading object.
		loadingObject.SetActive_GC(false);

		//Invoke onPurchaseCompleted system action.
		onPurchaseCompleted.Execute(status,information, data);


		// The callback is cleared so that a later store event cannot report again to an earlier
		// caller.
		onPurchaseCompleted = null;
	}
	#endregion

	//------------------- RESTORE ----------------------//
	#region Restore
	public void RestoreSubscription(GameObject _loadingObject = null)
	{
		//Set the loading game object.
		loadingObject = _loadingObject;

		//Show loading game object.
		loadingObject.SetActive_GC(true);
		isRestoring = true;

		Coroutiner.StartCoroutine(RunWaitForUnityPurchasingInitialized(() =>
		{
			restoreProduct();
		}, () =>
		{
			string _status = string.Empty;
			string _message = "Unable to Restore";
			// The empty status string is passed as the title.
			restoreCompleted(false, _status, _message);
		 }));
	}
	private void restoreProduct()
	{
		//Initialize a list to store the restored receipt.
		restoredGoogleTransactionDataList = new List<GoogleTransactionData>();

		//Get all available subscription products.
		foreach(string _subscriptionProductID in SUBSCRIPTION_PRODUCTS)
		{
			//Get product data.
			Product item = m_StoreController.products.WithID(_subscriptionProductID);

			//If this product has received.
			if (item.hasReceipt)
			{
				//Parse receipt data.
				GoogleTransactionData _googleTransactionData = new GoogleTransactionData(item);

				//Restore completed.
				restoredGoogleTransactionDataList.Add(_googleTransactionData);
			}
		}

		//Execute the OnTransactionsRestored. Once it done,  onRestoreCompleted should be triggered.
		OnTransactionsRestored();
	}

	

	//This event will be triggered When Transaction restored.
	private void OnTransactionsRestored()
	{
		bool status = false;
		string _receiptData = string.Empty;
		//If there is at least one receipt.
		if (restoredGoogleTransactionDataList.Count > 0)
		{
			//Restored successfully.
			status = true;

			//Get the receipt data that will want to send to server.
			_receiptData = GoogleTransactionData.ConvertReceiptsToAPIData(restoredGoogleTransactionDataList);
		}

		string _title = string.Empty;
		string _message = string.Empty;

		//If there is no receipt
		if (!status)
		{
			_message = GameSetting.GetLocalizedString("No receipt found");
			// No restore request is sent when neither product has a receipt.
			restoreCompleted(false, _title, _message);
		}
		else
		{
			//Only if there is receipt, call restore API.
			B2C_API_Caller.SubscriptionRestoreResponse_CallAPI(_receiptData,
				(WWWProcessor.ResponseStatusType _response, SubscriptionRestoreResponse_Data _result) =>
			{
				bool isRestoredSuccessfully = false;
				if (_response == WWWProcessor.ResponseStatusType.SUCCESS)
				{
					//Change flag to true;
					isRestoredSuccessfully = true;
				}
				else if (_response == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR)
				{
					// These two strings are not localised, unlike those in the other branches.
					_title = "Oops";
					_message = "technical issue";
				}
				else if (_response == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE)
				{
					_title = GameSetting.GetLocalizedString("Oops");
					_message = GameSetting.GetLocalizedString("You are currently offline.");
				}
				else if (_response == WWWProcessor.ResponseStatusType.FAILED_WITH_TECHNICAL_ISSUE)
				{
					_title = GameSetting.GetLocalizedString("We're sorry, but...");
					_message = GameSetting.GetLocalizedString("We’re having trouble connecting you to our servers. Please check if your internet connection is stable.");
				}

				// Statuses with no branch above report failure with an empty title and message.
				restoreCompleted(isRestoredSuccessfully, _title, _message, _result);
			});
		}
	}
	
	//When restore process is completed
	private void restoreCompleted(bool status, string title, string message, SubscriptionRestoreResponse_Data data = null)
	{
		isRestoring = false;

		//Hide loading game object.
		loadingObject.SetActive_GC(false);

		//Triggered the on restore completed callback.
		onRestoreCompleted.Execute(status, title, message, data);
	}
	#endregion
}
