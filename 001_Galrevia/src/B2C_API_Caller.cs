/*
 * Wraps the subscription purchase, subscription restore and purchase history endpoints around
 * WWWProcessorManager.CallAPI and turns each JSON reply into typed data for a caller's callback.
 * Each endpoint has a callback form and a coroutine form. The coroutine form waits on a local flag
 * until the callback fires, so callers can yield on it. The purchase call also has backup-server
 * forms that run the coroutine form over a list of URLs in order, stop at the first success and
 * report only the final attempt. Every request here passes a 60-second timeout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Galrevia.SystemActionExtensions;
using Newtonsoft.Json;
using UnityEngine;
using static WWWProcessor;

public class B2C_API_Caller
{
	/// <summary>
	/// Sends the purchase request with the caller's forms and headers. The reply is parsed even on
	/// failure so the server's message can reach the callback, and data is passed only on SUCCESS.
	/// </summary>
	public static void SubscriptionPurchaseResponse_CallAPI(string url, Dictionary<string, string> forms, Dictionary<string, string> headers, Action<ResponseStatusType, string, ParentProfileResponse_Data> resultCallback, GameObject loadingObject = null)
	{
		WWWProcessorManager.CallAPI(url, forms, headers, (response, json) =>
		{
			// A null callback leaves nothing to report, so the reply is dropped before parsing.
			if (resultCallback == null)
			{
				Debug.Log("[API - SubscriptionPurchaseResponse]: Callback funtion is NULL!");
				return;
			}

			Debug.Log("[API - SubscriptionPurchaseResponse] Json string: " + json);
			SubscriptionPurchaseResponse AccessTokenResponse = new SubscriptionPurchaseResponse();
			try
			{
				AccessTokenResponse = JsonConvert.DeserializeObject<SubscriptionPurchaseResponse>(json);
				// Throwing on a null result sends it through the same fallback as malformed JSON,
				// so AccessTokenResponse is never null when its message is read below.
				if (AccessTokenResponse == null)
				{ 
					throw new Exception();
				}
			}
			catch (Exception)
			{
				// The fallback object carries a fixed parse-error message; on a SUCCESS status the
				// callback still receives that message along with this object's data.
				AccessTokenResponse = new SubscriptionPurchaseResponse();
				AccessTokenResponse.message = "Failed To Parse [SubscriptionPurchaseResponse].";
				Debug.LogError(AccessTokenResponse.message);
			}

			if (response == ResponseStatusType.SUCCESS)
			{ 
				resultCallback.Invoke(response, AccessTokenResponse.message, AccessTokenResponse.data);
				Debug.Log("[API - SubscriptionPurchaseResponse]: Get API Success!");
			}
			else
			{
				Debug.LogError("[API - SubscriptionRestoreResponse]: Unable to get API! Data will be NULL value! \n[Message - SubscriptionRestoreResponse]: " + AccessTokenResponse.message);
				// Failures always pass null data, whatever the reply contained.
				resultCallback.Invoke(response, AccessTokenResponse.message, null);
			}
			
		}, loadingObject, timeOutDuration: 60f);
	}

	/// <summary>
	/// Coroutiner starts the matching backup-server coroutine, so a caller that is not running a
	/// coroutine can still use the failover; results arrive only through resultCallback.
	/// </summary>
	public static void SubscriptionPurchaseResponse_CallAPI_WithBackupServer(string[] urls, Dictionary<string, string> forms, Dictionary<string, string> headers, Action<ResponseStatusType, string, ParentProfileResponse_Data> resultCallback, GameObject loadingObject = null)
	{
		Coroutiner.StartCoroutine(SubscriptionPurchaseResponse_CallAPI_Coroutine_WithBackupServer(urls, forms, headers, resultCallback, loadingObject));
	}

	public static void SubscriptionPurchaseResponse_CallAPI_WithBackupServer(WWWURLData[] data, Dictionary<string, string> forms, Dictionary<string, string> headers, Action<ResponseStatusType, string, ParentProfileResponse_Data> resultCallback, GameObject loadingObject = null)
	{
		Coroutiner.StartCoroutine(SubscriptionPurchaseResponse_CallAPI_Coroutine_WithBackupServer(data, forms, headers, resultCallback, loadingObject));
	}

	public static IEnumerator SubscriptionPurchaseResponse_CallAPI_Coroutine(string url, Dictionary<string, string> forms, Dictionary<string, string> headers, Action<ResponseStatusType, string, ParentProfileResponse_Data> resultCallback, GameObject loadingObject = null)
	{
		// The flag is set inside the callback, so WaitUntil, which checks it each frame, lets the
		// coroutine go only after the reply has been handled.
		bool isProcessDone = false;
		SubscriptionPurchaseResponse_CallAPI(url, forms, headers, (response, message, result) =>
		{
			isProcessDone = true;
			resultCallback.Execute(response, message, result);
		}, loadingObject);

		yield return new WaitUntil(() =>
		{
			return isProcessDone;
		});
	}

	public static IEnumerator SubscriptionPurchaseResponse_CallAPI_Coroutine_WithBackupServer(string[] urls, Dictionary<string, string> forms, Dictionary<string, string> headers, Action<ResponseStatusType, string, ParentProfileResponse_Data> resultCallback, GameObject loadingObject = null)
	{
		bool isProcessDone = false;
		// With an empty array the loop never runs and resultCallback is never invoked.
		int lastItem = urls.Length - 1;
		for (int i = 0; i < urls.Length; i++)
		{
			// Yielding the nested coroutine makes each attempt finish before the next URL is
			// tried, so the lambda still sees the i of its own attempt.
			yield return SubscriptionPurchaseResponse_CallAPI_Coroutine(urls[i], forms, headers, (response, message, result) =>
			{
				// Earlier failures are not reported; only a success or the last URL's outcome
				// reaches the caller. Example: with URLs A, B, C where A fails and B succeeds,
				// resultCallback fires once with B's result and C is never requested.
				if (response == ResponseStatusType.SUCCESS || i == lastItem)
				{
					isProcessDone = true;
				}

				if (isProcessDone)
				{
					resultCallback.Execute(response, message, result);
				}
			}, loadingObject);

			if (isProcessDone)
			{
				break;
			}
		}
	}

	/// <summary>
	/// Same failover as the string[] overload, but each WWWURLData entry also carries its own
	/// status hooks, which run for that attempt whether or not it is the last.
	/// </summary>
	public static IEnumerator SubscriptionPurchaseResponse_CallAPI_Coroutine_WithBackupServer(WWWURLData[] data, Dictionary<string, string> forms, Dictionary<string, string> headers, Action<ResponseStatusType, string, ParentProfileResponse_Data> resultCallback, GameObject loadingObject = null)
	{
		bool isProcessDone = false;
		int lastItem = data.Length - 1;
		int count = data.Length;
		for (int i = 0; i < count; ++i)
		{
			string url = data[i].url;
			var onSuccess = data[i].onSuccess;
			var onFailed = data[i].onFailed;
			var onFailedWithError = data[i].onFailedWithError;
			var onFailedWithException = data[i].onFailedWithException;
			var onFailedWithOffline = data[i].onFailedWithOffline;
			var onFailedWithTechnicalIssue = data[i].onFailedWithTechnicalIssue;
			var onFailedWithTimeOut = data[i].onFailedWithTimeOut;
			var onFailedWithUnauthorised = data[i].onFailedWithUnauthorised;
			var none = data[i].none;

			yield return SubscriptionPurchaseResponse_CallAPI_Coroutine(url, forms, headers, (response, message, result) =>
			{
				switch (response)
				{
					case ResponseStatusType.SUCCESS:
					{
						{ //action
							isProcessDone = true;
							onSuccess.Execute();
						}
					}
					break;
					default:
					{
						// A general onFailed hook takes precedence: when it is set, none of the
						// status-specific hooks below run and the lambda returns at once.
						if (onFailed != null)
						{
							onFailed.Invoke();
							return;
						}
						switch (response)
						{
							case ResponseStatusType.FAILED_WITH_ERROR:
							{
								onFailedWithError.Execute();
							}
							break;
							case ResponseStatusType.FAILED_WITH_EXCEPTION:
							{
								onFailedWithException.Execute();
							}
							break;
							case ResponseStatusType.FAILED_WITH_OFFLINE:
							{
								onFailedWithOffline.Execute();
							}
							break;
							case ResponseStatusType.FAILED_WITH_TECHNICAL_ISSUE:
							{
								onFailedWithTechnicalIssue.Execute();
							}
							break;
							case ResponseStatusType.FAILED_WITH_TIME_OUT:
							{
								onFailedWithTimeOut.Execute();
							}
							break;
							case ResponseStatusType.FAILED_WITH_UNAUTHORISED:
							{
								onFailedWithUnauthorised.Execute();
							}
							break;
							case ResponseStatusType.NONE:
							{
								none.Execute();
							}
							break;
						}
					}
					break;
				}

				// Reaching the last entry ends the loop whatever the status, so its result is
				// reported even on failure.
				if (i == lastItem)
				{
					isProcessDone = true;
				}

				if (isProcessDone)
				{
					resultCallback.Execute(response, message, result);
				}
			}, loadingObject);

			if (isProcessDone)
			{
				// yield break ends the whole coroutine, matching the break in the string[]
				// overload.
				yield break;
			}
		}
	}

	/// <summary>
	/// Posts the receipt with a fixed vendor value to the anonymous restore endpoint. Unlike the
	/// purchase call, the forms and headers are built here instead of being passed in.
	/// </summary>
	public static void SubscriptionRestoreResponse_CallAPI(string receipt, Action<ResponseStatusType, SubscriptionRestoreResponse_Data> resultCallback, GameObject loadingObject = null)
	{
		string url = B2C_API_URL.RESTORE_MEMBERSHIP_SUBSCRIPTION_URL;

		var forms = new Dictionary<string, string>();
		var headers = WWWProcessorManager.GetApiRequestHeaders(WWWProcessor.RequestMethodType.GET);
		forms.Add("vendor", "google");
		forms.Add("receipt", receipt);

		WWWProcessorManager.CallAPI(url, forms, headers, (response, json) =>
		{
			if (resultCallback == null)
			{
				return;
			}

			if (response == ResponseStatusType.SUCCESS)
			{
				// Parsing is not guarded here, so a successful reply must be valid JSON of the
				// expected shape.
				var sRestoreResponse = JsonConvert.DeserializeObject<SubscriptionRestoreResponse>(json);
				resultCallback.Invoke(response, sRestoreResponse.data);
				Debug.Log("[API - SubscriptionRestoreResponse]: Get API Success!");
			}
			else
			{
				// On failure the body is read as a generic ServerResponse only to log its message;
				// the callback gets null data.
				var serverResponse = JsonConvert.DeserializeObject<ServerResponse>(json);
				Debug.LogError("[API - SubscriptionRestoreResponse]: Unable to get API! Data will be NULL value! \n[Message - SubscriptionRestoreResponse]: " + serverResponse.message);
				resultCallback.Invoke(response, null);
			}
		}, loadingObject, timeOutDuration: 60f);
	}

	public static IEnumerator SubscriptionRestoreResponse_CallAPI_Coroutine(string receipt, Action<ResponseStatusType, SubscriptionRestoreResponse_Data> resultCallback, GameObject loadingObject = null)
	{
		Debug.Log("[API - SubscriptionRestoreResponse]: restoring subscription");

		bool isProcessDone = false;
		// Same flag-and-WaitUntil pattern as the purchase coroutine.
		SubscriptionRestoreResponse_CallAPI(receipt, (response, result) =>
		{
			isProcessDone = true;
			resultCallback.Invoke(response, result);
		}, loadingObject);

		yield return new WaitUntil(() =>
		{
			return isProcessDone;
		});
	}

	public static void PurchaseHistoryResponse_CallAPI(Action<ResponseStatusType, PurchaseHistoryResponse_Data> resultCallback, GameObject loadingObject = null)
	{
		string url = B2C_API_URL.PURCHASE_HISTORY_URL;

		var headers = WWWProcessorManager.GetApiRequestHeaders(WWWProcessor.RequestMethodType.GET);
		// Uses the CallAPI overload that takes headers without forms; the device is identified by
		// the URL path built in B2C_API_URL.
		WWWProcessorManager.CallAPI(url, headers, (response, json) =>
		{
			if (resultCallback == null)
			{
				return;
			}

			if (response == ResponseStatusType.SUCCESS)
			{
				// As with restore, parsing is unguarded, so the success body must match
				// PurchaseHistoryResponse.
				var PurchaseResponse = JsonConvert.DeserializeObject<PurchaseHistoryResponse>(json);
				resultCallback.Invoke(response, PurchaseResponse.data);
				Debug.Log("[API - PurchaseHistoryResponse]: Get API Success!");
			}
			else
			{
				var serverResponse = JsonConvert.DeserializeObject<ServerResponse>(json);
				Debug.LogError("[API - PurchaseHistoryResponse]: Unable to get API! Data will be NULL value! \n[Message - PurchaseHistoryResponse]: " + serverResponse.message);
				resultCallback.Invoke(response, null);
			}
		}, loadingObject, timeOutDuration: 60f);
	}

	public static IEnumerator PurchaseHistoryResponse_CallAPI_Coroutine(Action<ResponseStatusType, PurchaseHistoryResponse_Data> resultCallback, GameObject loadingObject = null)
	{
		bool isProcessDone = false;
		PurchaseHistoryResponse_CallAPI((response, result) =>
		{
			isProcessDone = true;
			resultCallback.Invoke(response, result);
		}, loadingObject);

		yield return new WaitUntil(() =>
		{
			return isProcessDone;
		});
	}
}
