using UnityEngine;

/// <summary>
/// Helpers shared by the B2C purchase screens.
/// </summary>
public class B2C_Utilities
{
	/// <summary>
	/// Puts the message object over the loading object: it becomes the loading object's child at
	/// its centre, on its layer, and shows. Returns the message object, so the caller can remove
	/// it (destroying it leaves the loading object as it was).
	/// </summary>
	public static GameObject OverlayMessageGameObject(GameObject loadingObject, GameObject messageObject)
	{
		if (loadingObject == null || messageObject == null)
		{
			return messageObject;
		}

		messageObject.transform.SetParent(loadingObject.transform, false);
		messageObject.transform.localPosition = Vector3.zero;
		messageObject.transform.localScale = Vector3.one;
		messageObject.layer = loadingObject.layer;
		messageObject.SetActive(true);

		return messageObject;
	}
}
