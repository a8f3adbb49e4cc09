/*
 * Logs once on Start and subscribes OnDynamicLink to the Firebase Dynamic Links received event;
 * the handler casts the event args and logs the link's original URL string.
 */
using UnityEngine;
using Firebase.DynamicLinks;
public class FirebaseDynamicLinkInit : MonoBehaviour {

	// Use this for initialization
	void Start () {
		UnityEngine.Debug.Log("Dynamic Link Init");
		DynamicLinks.DynamicLinkReceived += OnDynamicLink;
	}

	void OnDynamicLink(object sender, System.EventArgs args) {
		var dynamicLinkEventArgs = args as ReceivedDynamicLinkEventArgs;
		UnityEngine.Debug.LogFormat("Received dynamic link {0}", dynamicLinkEventArgs.ReceivedDynamicLink.Url.OriginalString);
	}
}
