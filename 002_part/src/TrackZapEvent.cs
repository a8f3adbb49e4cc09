/*
 * Sends analytics events. The static TrackEvent maps a category enum to a display string and logs
 * it. It then forwards category, action and label to Unity Analytics and the Facebook and Firebase
 * managers. When the player is not in practice mode and is online, it also posts them to the
 * server's event tracking endpoint. An instance of the component holds its own category, action
 * and label and sends them through the same path when OnPress receives false.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackZapEvent : MonoBehaviour
{
	public enum Category {
		INTRO,
		SYSTEM_MENU,
		ENVIRONMENT,
		IN_GAME,
		RESULT_PAGE,
		NEW_LOGIN,
		PARENT_SIGN_UP,
		PARENT_PORTAL,
		PURCHASE_SUBSCRIPTION,
		POST_SUB_TO_SERVER,
        HUB,
        ANIM_LESSON,
        DAILY_BONUS,
        APP_LAUNCH,
        PRE_POST_TEST,
        GAME_RECOMMENDER
	};

	/// <summary>
	/// OnPress passes these per-instance values to TrackEvent; action and label start as empty
	/// strings.
	/// </summary>
	public Category category;
	public string action = string.Empty;
	public string label = string.Empty;



	public static void TrackEvent(Category _category, string action, string label) {
		try {
			// Every listed case reassigns this, so the initial value only satisfies definite
			// assignment.
			string category = "Intro";
			switch(_category) {
			case Category.INTRO:
				category = "Intro";
				break;
			case Category.SYSTEM_MENU:
				category = "System Menu";
				break;
			case Category.ENVIRONMENT:
				category = "Environment";
				break;
			case Category.IN_GAME:
				category = "In Game";
				break;
			case Category.RESULT_PAGE:
				category = "Result Page";
				break;
			case Category.NEW_LOGIN:
				category = "New Login";
				break;
			case Category.PARENT_SIGN_UP:
				category = "Parent Sign up";
				break;
			case Category.PARENT_PORTAL:
				category = "Parent Portal";
				break;
			case Category.PURCHASE_SUBSCRIPTION:
				category = "Purchased Subscription_v2";
				break;
			case Category.POST_SUB_TO_SERVER:
				category = "PostingSubscriptionToServer";
				break;
			case Category.HUB:
				category = "Hub";
				break;
        	case Category.ANIM_LESSON:
        		category = "Animated Lesson";
                break;
            case Category.DAILY_BONUS:
                category = "Daily Bonus";
                break;
            case Category.PRE_POST_TEST:
                category = "Pre Post Test";
                break;
            case Category.GAME_RECOMMENDER:
                category = "Game Recommender";
                break;
            // APP_LAUNCH has no case, so it lands here and is sent as "Others", as is any cast
            // integer outside the enum.
            default:
				category = "Others";
				break;
			}

			Debug.Log ("[ Analytics Event ] category: " + category + ", action: " + action + ", label: " + label);

			// The category becomes the event name, with one entry keyed by action; a null action
			// makes the initializer throw, and the catch below logs it.
			UnityEngine.Analytics.Analytics.CustomEvent (category, new Dictionary<string, object>
				{
					{ action, label },
				});

			FacebookManager.Instance.LogCategoryEvent(category, action, label);
            FirebaseManager.Instance.LogCategoryEvent(category, action, label);

            // Only this server post depends on login mode and connectivity; the sends above happen
            // regardless.
            if (UserProfileManager.GetCurrentPlayerLoginMode () != UserProfileManager.PlayerLoginMode.PRACTISE_MODE && GameSetting.isOnline ()) {
                string API_URL = GameSetting.DOMAIN_NAME + "game/event_tracking";
                Dictionary<string,string> headerString = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode (WWWProcessor.RequestMethodType.POST);
                Dictionary<string, string> payload = new Dictionary<string, string> ();
				payload.Add ("device_unique_id", SystemInfo.deviceUniqueIdentifier);
                payload.Add ("category", category);
                payload.Add ("action", action);
                payload.Add ("label", label);

                WWWProcessorManager.CallAPI(API_URL, payload, headerString, null, 60f);
            }
		} catch (System.Exception ex) {
			// A failure at any step skips every later send and is only logged.
			Debug.Log ("TrackEvent Exception: " + ex.Message);
		}
	}

	public void OnPress(bool isPressing) {
		// Firing only on release gives one event per press.
		if (!isPressing) {
			TrackEvent (category, action, label);
			Debug.Log ("[ Analytics Event ] category: " + category + ", action: " + action + ", label: " + label);
		}
	}
}
