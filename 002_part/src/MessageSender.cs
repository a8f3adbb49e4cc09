/*
 * Parses a "path,message" string and calls SendMessage on a transform found under this object's
 * root. The path "root" or "root/" targets the root itself, while "root/A/B" is looked up with
 * Find relative to the root. A bad format or an unfound target only logs a warning.
 */
using System;
using UnityEngine;

public class MessageSender : MonoBehaviour {
	
	public void SendMessageToTarget (string parameterString)
	{
		string[] parameters = parameterString.Split (',');
		// Exactly one comma is required, so a message name or path containing a comma is rejected.
		if(parameters.Length == 2)
		{
			string targetPath = parameters [0];
			string message = parameters [1];
			
			Transform root = this.transform.root;
			Transform messageReceiverTransform = null;
			
			if(targetPath == "root" || targetPath == "root/") {
				messageReceiverTransform = root;
			} else {
				string[] paths = targetPath.Split ('/');
				if(paths.Length > 1) {
					// Replace removes every "root/", so "root/Panel/Button" becomes
					// "Panel/Button".
					string relativePath = targetPath.Replace ("root/", string.Empty);
					
					// Paths not starting with a root segment leave the receiver null and end in
					// the not-found warning.
					if(paths[0] == "root"){
						messageReceiverTransform = root.Find (relativePath);
					}
				}
			}
			
			// This path is only for the warning text, with "root" swapped for the root object's
			// actual name.
			string messageReceiverPath = targetPath.Replace ("root", root.name);
			
			if(messageReceiverTransform != null){
				try	{
					messageReceiverTransform.SendMessage (message);
				} catch (Exception) {
					Debug.LogWarning(gameObject.name + "'s MessageSender.SendMessage(): The Message Receiver Object at \"" + messageReceiverPath + "\" does not have the method of \"" + message + "\".");
				}
			} else {
				Debug.LogWarning(gameObject.name + "'s MessageSender.SendMessage(): The Message Receiver Object cannot be found at the path of \"" + messageReceiverPath + "\".");
			}
		} else {
			Debug.LogWarning(gameObject.name + "'s MessageSender.SendMessage(): The format of the parameter string is not correct.");
		}
	}
}
