using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Purchasing;

//Data Structure for Receipt to Server
//Google Receipt Data
[System.Serializable]
public class GoogleTransactionData
{

	public string package_name;    //Google Transaction Data. 

	public string subscription_id;  //Google Transaction Data.

	public string token;            //Google Transaction Data.

	public GoogleTransactionData()
	{
		package_name = string.Empty;
		subscription_id = string.Empty;
		token = string.Empty;
	}

	public GoogleTransactionData(string package_name, string subscription_id, string token)
	{
		this.package_name = package_name;
		this.subscription_id = subscription_id;
		this.token = token;
	}

	public GoogleTransactionData(Product product)
	{
		string receiptDataString = product.receipt;
		string _packageName = string.Empty;
		string _subscriptionID = string.Empty;
		string _token = string.Empty;
		Debug.Log("receiptDataString = " + receiptDataString);
		// The receipt JSON is nested as escaped strings, so splitting on the escaped quote marks
		// leaves each key, its ":" and its value as consecutive parts.
		string[] stringSeparators = new string[] { "\\\"", "\\\\\\\"" };
		var deserializedData = receiptDataString.Split(stringSeparators, System.StringSplitOptions.None);
		for (int i = 0; i < deserializedData.Length; i++)
		{
			// Reading i + 1 and i + 2 throws if a key name is one of the last two parts.
			if (deserializedData[i] == "packageName" && deserializedData[i + 1] == ":")
				_packageName = deserializedData[i + 2];
			if (deserializedData[i] == "productId" && deserializedData[i + 1] == ":")
				_subscriptionID = deserializedData[i + 2];
			if (deserializedData[i] == "purchaseToken" && deserializedData[i + 1] == ":")
				_token = deserializedData[i + 2];
		}
		package_name = _packageName;
		subscription_id = _subscriptionID;
		token = _token;
		Debug.Log("package_name: " + package_name);
		Debug.Log("subscription_id: " + subscription_id);
		Debug.Log("token: " + token);
	}
	public static string ConvertReceiptsToAPIData(List<GoogleTransactionData> googleTransactionDataList)
	{
		string _result = string.Empty;

		//Wrap the list in an anonymous object.
		var _jsonObject = new { transactionDataList = googleTransactionDataList };

		//When the data need to be serialized, you shall send them as json
		_result = JsonConvert.SerializeObject(_jsonObject);

		return _result;
	}
	/// <summary>
	/// This hides object.Equals instead of overriding it, so it is used only when called on this
	/// type, and GetHashCode is left unchanged.
	/// </summary>
	public bool Equals(object obj)
	{
		GoogleTransactionData item = obj as GoogleTransactionData;
		if (item == null)
		{
			return false;
		}

		if (this.subscription_id == item.subscription_id && this.package_name == item.package_name && this.token == item.token)
		{
			return true;
		}
		return false;
	}
}

//Apple Receipt Data
[System.Serializable]
public class AppleTransactionData
{

	public string receipt;      //Apple Transaction Data.

	public string product_id;   //Apple Transaction Data.

	public AppleTransactionData()
	{
		this.receipt = string.Empty;
		this.product_id = string.Empty;
	}
	
	public AppleTransactionData(string receipt, string product_id)
	{
		this.receipt = receipt;
		this.product_id = product_id;
	}

	public AppleTransactionData(Product product)
	{
		// The receipt must be JSON with a "Payload" string; otherwise the indexer throws
		// KeyNotFoundException.
		var receptDictionary = JsonConvert.DeserializeObject<Dictionary<string, string>>(product.receipt);

		string _payload = receptDictionary["Payload"];
		string _productID = product.definition.id;

		receipt = _payload;
		product_id = _productID;
		Debug.Log("receipt: " + receipt);
		Debug.Log("product_id: " + _productID);
	}

	public bool Equals(object obj)
	{
		AppleTransactionData item = obj as AppleTransactionData;
		if (item == null)
		{
			return false;
		}

		if (this.receipt == item.receipt && this.product_id == item.product_id)
		{
			return true;
		}
		return false;
	}
	public static string ConvertReceiptsToAPIData(List<AppleTransactionData> appleTransactionDataList)
	{
		string _result = string.Empty;
		//Take the most recent data, but in case there is a restore issue.
		if (appleTransactionDataList.Count > 0)
		{
			// Only the last receipt in the list is sent; an empty list gives the empty string.
			int _index = appleTransactionDataList.Count - 1;
			_result = appleTransactionDataList[_index].receipt;
		}
		return _result;
	}
}

public class WWWURLData
{
	public string url;					// web request url
	/// <summary>
	/// Success here means a reply arrived from the server, which may still carry an error status.
	/// </summary>
	public System.Action onSuccess;		// successfully received data from server, it may be success or error
	public System.Action onFailed;		// failed to send request to server
	public System.Action onFailedWithError;     //Handle server error.
	public System.Action onFailedWithException; //Handle Exception
	public System.Action onFailedWithOffline;   //Handle No network.
	public System.Action onFailedWithTechnicalIssue;    //Handle can't connect to server.
	public System.Action onFailedWithTimeOut;   //Handle HTTP Timeout.
	public System.Action onFailedWithUnauthorised;   //Handle unauthorised request.
	public System.Action none;					// no UI call back
}
