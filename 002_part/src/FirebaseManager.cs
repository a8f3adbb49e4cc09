/*
 * Sends app analytics events to Firebase Analytics through a set of public methods on a singleton.
 * Every method first asks IsFirebaseEnabled, writes a Unity console line, then calls
 * FirebaseAnalytics.LogEvent inside a try block. Any exception from the Firebase call is caught
 * and reported only as "Firebase not available.", so callers never see analytics failures.
 */
using Firebase.Analytics;
using System;
using UnityEngine;

public class FirebaseManager : Singleton<FirebaseManager>
{
    public void LogEventAppOpen()
    {
        if (!IsFirebaseEnabled())
            return;

        try
        {
            Debug.Log("FirebaseAnalytics: EventAppOpen");
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventAppOpen);
        }
        catch (System.Exception e)
        {
            Debug.Log("Firebase not available.");
        }
    }

    public void LogPurchasedSubscription()
    {
        if (!IsFirebaseEnabled())
            return;

        try
        {
            Debug.Log("FirebaseAnalytics: Purchased subscription");
            // The three-string overload sends one parameter named "USD" whose string value is
            // "9.99", under the event name "Purchased subscription".
            FirebaseAnalytics.LogEvent("Purchased subscription", "USD", "9.99");
        }
        catch (System.Exception e)
        {
            Debug.Log("Firebase not available.");
        }
    }

    public void LogRenewedSubscription()
    {
        if (!IsFirebaseEnabled())
            return;

        try
        {
            Debug.Log("FirebaseAnalytics: Renew Subscription");
            FirebaseAnalytics.LogEvent("Renew Subscription");
        }
        catch (System.Exception e)
        {
            Debug.Log("Firebase not available.");
        }
    }

    public void LogSignUp(string name, string attribute1)
    {
        if (!IsFirebaseEnabled())
            return;

        try
        {
            Debug.Log("FirebaseAnalytics: Sign up");

            // The name and attribute1 values travel as two string parameters on the "Sign up"
            // event.
            FirebaseAnalytics.LogEvent(
            "Sign up",
            new Parameter("name", name),
            new Parameter("attribute1", attribute1));
        }
        catch (System.Exception e)
        {
            Debug.Log("Firebase not available.");
        }
    }

    public void LogClosedIntroductionSlides()
    {
        if (!IsFirebaseEnabled())
            return;

        try
        {
            Debug.Log("FirebaseAnalytics: Closed Introduction Slides");
            FirebaseAnalytics.LogEvent("Closed Introduction Slides");
        }
        catch (System.Exception e)
        {
            Debug.Log("Firebase not available.");
        }
    }

    public void LogEvent(string eventName)
    {
        if (!IsFirebaseEnabled())
            return;

        try
        {
            Debug.Log("FirebaseAnalytics: " + eventName);
            // The eventName is passed to Firebase unchanged as the event name.
            FirebaseAnalytics.LogEvent(eventName);
        }
        catch (System.Exception e)
        {
            Debug.Log("Firebase not available.");
        }
    }

    public void LogCategoryEvent(string category, string action, string label)
    {
        if (!IsFirebaseEnabled())
            return;

        try
        {
            Debug.Log("FirebaseAnalytics - LogAppEvent: " + "category = " + category + ", action = " + action + ", label = " + label);
            // The category becomes the event name, and action and label become its parameters; for
            // example, ("Menu", "Open", "Settings") logs event "Menu" with action "Open" and label
            // "Settings".
            FirebaseAnalytics.LogEvent(
            category,
            new Parameter("action", action),
            new Parameter("label", label));
        }
        catch (System.Exception e)
        {
            Debug.Log("Firebase not available.");
        }
    }

    /// <summary>
    /// Gate checked at the top of every public method; it returns true, so each call goes on to
    /// Firebase, and changing it here turns all logging on or off together.
    /// </summary>
    private bool IsFirebaseEnabled()
    {
        return true;
    }
}
