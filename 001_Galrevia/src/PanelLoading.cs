/*
 * Moves the loading panel to a set z depth under a 3D NGUI camera, and when the panel is disabled
 * after being enabled, asks the offline indicator to show its container again.
 */
using UnityEngine;

public class PanelLoading : MonoBehaviour
{
	private bool hasBeenEnabled = false;
	public WebGLDownloader webGLDownloader;

	void Start()
	{
		GameObject nguiCamObj = GameObject.FindGameObjectWithTag("NGUICamera");
		if (nguiCamObj != null)
		{
			UICamera.EventType eventType = nguiCamObj.GetComponent<UICamera>().eventType;
			// Only the 3D event types need the depth change; 2D types keep the current position.
			if (eventType == UICamera.EventType.World_3D || eventType == UICamera.EventType.UI_3D)
			{
				Vector3 newPos = this.transform.position;
				newPos.z = GameSetup.Z_POSITION_OF_PANEL_LOADING;
				this.transform.position = newPos;
			}
		}
	}

	void OnEnable()
	{
		hasBeenEnabled = true;
	}

	void OnDisable()
	{
		// The flag skips a disable with no matching enable, so the container is requested once per
		// enable.
		if (hasBeenEnabled)
		{
			if (GameSetting.HasOfflineWarningIndicator())
			{
				OfflineWarningIndicator.Instance.DelayToShowContainerObject();
			}
			hasBeenEnabled = false;
		}
	}
}
