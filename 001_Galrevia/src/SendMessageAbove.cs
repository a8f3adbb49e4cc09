/*
 * Sends the message named by publicMethodName up through this object and its ancestors.
 */
using UnityEngine;

public class SendMessageAbove : MonoBehaviour {

	public string publicMethodName;

	protected void sendMessageAbove() {
		gameObject.SendMessageUpwards (publicMethodName);
	}

}
