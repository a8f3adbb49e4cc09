/*
 * Sends app activation and custom events to the Facebook SDK. Each public logging method checks
 * the enabled flag, then either logs at once when the SDK is initialized or hands the logging to
 * an init callback. The sign-up, generic and category variants instead start a coroutine that
 * calls FB.Init and waits frame by frame for initialization. Activation is logged on awake and
 * again each time the app resumes from pause.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;

public class FacebookManager : Singleton<FacebookManager>
{
	protected override void OnAwake ()
	{
		if (!IsFacebookEnabled())
		{
			return;
		}

		LogAppActivationEvent();
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (!IsFacebookEnabled())
		{
			return;
		}

		// pauseStatus is false when the app returns to the foreground, so each resume counts as a
		// new activation.
		if (!pauseStatus)
		{
			LogAppActivationEvent();
		}
	}

	private void LogAppActivationEvent()
	{
		if (!IsFacebookEnabled())
		{
			return;
		}

		// Initializes first when needed, since the SDK calls depend on it; activation then runs
		// from the init callback.
		if (FB.IsInitialized)
		{
			Debug.Log("FB.ActivateApp()");
			FB.ActivateApp();
		}
		else
		{
			FB.Init(() =>
			{
				Debug.Log("FB.ActivateApp()");
				FB.ActivateApp();
			});
		}
	}

	public void LogPurchasedSubscription()
	{
		if (!IsFacebookEnabled())
		{
			return;
		}

		if (FB.IsInitialized)
		{
			LogPurchasedSubscriptionAfterInit();
		}
		else
		{
			FB.Init(LogPurchasedSubscriptionAfterInit);
		}
	}

	private void LogPurchasedSubscriptionAfterInit()
	{
		// The check is repeated because this can run later, from the init callback.
		if (!IsFacebookEnabled())
		{
			return;
		}

		Debug.Log("FB.LogPurchase()");

		Dictionary<string, object> _parameters = new Dictionary<string, object>();
		_parameters.Add("event_name", "Purchased subscription");

		// Reports a fixed 9.99 USD amount, with the event name passed as a parameter.
		FB.LogPurchase(9.99f, "USD", _parameters);
	}

	public void LogRenewedSubscription()
	{
		if (!IsFacebookEnabled())
		{
			return;
		}

		if (FB.IsInitialized)
		{
			LogRenewedSubscriptionAfterInit();
		}
		else
		{
			FB.Init(LogRenewedSubscriptionAfterInit);
		}

	}

	private void LogRenewedSubscriptionAfterInit()
	{
		if (!IsFacebookEnabled())
		{
			return;
		}

		Debug.Log("FB.LogAppEvent: Renew Subscription");

		FB.LogAppEvent("Renew Subscription");
	}

	public void LogSignUp(string name, string attribute1)
	{
		if (!IsFacebookEnabled())
		{
			return;
		}

		StartCoroutine(RunLoggingSignUp(name, attribute1));
	}

	private IEnumerator RunLoggingSignUp(string name, string attribute1)
	{
		if (!IsFacebookEnabled())
		{
			yield break;
		}

		// Init is called on every run, even when the SDK is already initialized; the loop then
		// yields one frame at a time until IsInitialized is true.
		FB.Init();
		while (!FB.IsInitialized)
		{
			yield return null;
		}

		Debug.Log("FB.LogAppEvent: Sign up - name: " + name + " - attribute1: " + attribute1);

		Dictionary<string, object> _parameters = new Dictionary<string, object>();
		_parameters.Add("name", name);
		_parameters.Add("attribute1", attribute1);

		FB.LogAppEvent("Sign up", null, _parameters);
	}

	public void LogClosedIntroductionSlides()
	{
		if (!IsFacebookEnabled())
		{
			return;
		}
		
		if (FB.IsInitialized)
		{
			LogClosedIntroductionSlidesAfterInit();
		}
		else
		{
			FB.Init(LogClosedIntroductionSlidesAfterInit);
		}
	}
	
	private void LogClosedIntroductionSlidesAfterInit()
	{
		if (!IsFacebookEnabled())
		{
			return;
		}
		
		Debug.Log("FB.LogAppEvent: Closed Introduction Slides");
		
		FB.LogAppEvent("Closed Introduction Slides");
	}

	public void LogEvent(string eventName)
	{
		if (!IsFacebookEnabled())
		{
			return;
		}

		StartCoroutine(RunLoggingEvent(eventName));
	}

	private IEnumerator RunLoggingEvent(string eventName)
	{
		if (!IsFacebookEnabled())
		{
			yield break;
		}

		FB.Init();
		while (!FB.IsInitialized)
		{
			yield return null;
		}

		Debug.Log("FB.LogAppEvent: " + eventName);

		FB.LogAppEvent(eventName);
	}

	public void LogCategoryEvent(string category, string action, string label)
	{
		if (!IsFacebookEnabled())
		{
			return;
		}

		StartCoroutine(RunLoggingCategoryEvent(category, action, label));
	}

	private IEnumerator RunLoggingCategoryEvent(string category, string action, string label)
	{
		if (!IsFacebookEnabled())
		{
			yield break;
		}

		FB.Init();
		while (!FB.IsInitialized)
		{
			yield return null;
		}

		Debug.Log("FB.LogAppEvent: " + "category = " + category + ", action = " + action + ", label = " + label);

		Dictionary<string, object> _parameters = new Dictionary<string, object>();
		_parameters.Add("action", action);
		_parameters.Add("label", label);

		// The category becomes the event name and the action and label are sent as parameters; the
		// null argument leaves the value to sum unset.
		FB.LogAppEvent(category, null, _parameters);
	}

	private bool IsFacebookEnabled()
	{
		// Always returns true, so every guard in this class lets the call through.
		return true;
	}
}
