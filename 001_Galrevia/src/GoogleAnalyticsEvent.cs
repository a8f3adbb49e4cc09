/*
 * When a press is released, sends the configured category, action and label to Unity Analytics as
 * a custom event named by the category, with action mapped to label, and also to the Facebook and
 * Firebase singletons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class GoogleAnalyticsEvent : MonoBehaviour
{
	[SerializeField] public string category;
	[SerializeField] public string action;
	[SerializeField] public string label;

	// Use this for initialization
	void Start () {}

	public void OnPress(bool isPressing)
	{
		// Only the release (false) sends, so one tap logs one event.
		if(isPressing == false)
		{
			Debug.Log("[ Analytics Event ] category: " + category + ", action: " + action + ", label: " + label);
			print("GoogleAnalyticsEvent_Released");

			Analytics.CustomEvent (
				category,
				new Dictionary<string, object>
				{
					{ action, label },
				}
			);

			// Send Facebook
			Singleton<FacebookManager>.Instance.LogCategoryEvent(category, action, label);
			Singleton<FirebaseManager>.Instance.LogCategoryEvent(category, action, label);

		}
	}
}
