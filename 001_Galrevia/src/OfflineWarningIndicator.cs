/*
 * Persistent offline indicator that polls connectivity on a timer and shows a warning icon, and on
 * first detection a message box behind a blocker. One instance lives across scene loads and is
 * created on demand from a prefab; each scene load moves the icon according to scene-name lists
 * and forces an immediate check. Scene transition callbacks hide the container while a transition
 * runs and show it shortly after unless a loading panel is active, and PanelLoading shows it again
 * when that panel is disabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class OfflineWarningIndicator : MonoBehaviour
{
	[SerializeField]
	private GameObject containerObject = null;

	/// <summary>
	/// Seconds between checks; with the default 5, a check runs 5 s after Start and then every 5 s.
	/// </summary>
	[SerializeField]
	private float checkingInterval = 5f;

	[SerializeField]
	private RectTransform warningIndicatorRect = null;

	[SerializeField]
	private CanvasGroup offlineMessageBox = null;

	[SerializeField]
	private GameObject blockerRef = null;

	[SerializeField]
	private AudioSource clickAudioSource = null;

	[SerializeField]
	private RectTransform containerRectTransform = null;

	[SerializeField]
	private float containerContentSizeOffset = 0f;

	[SerializeField]
	private List<string> sceneNameListForIndicatorOnTopLeft = null;

	[SerializeField]
	private List<string> sceneNameListForIndicatorOnPositionOne = null;

	[SerializeField]
	private List<string> sceneNameListForIndicatorOnPositionTwo = null;

	[SerializeField]
	private List<string> sceneNameListForIndicatorOnPositionThree = null;

	private GameObject warningIndicatorObj = null;

	private GameObject blockerObject = null;

	/// <summary>
	/// Set only here; the showing logic reads warningIndicatorObj.activeSelf instead.
	/// </summary>
	private bool needToShowWarningIndicator = false;

	private static OfflineWarningIndicator _instance = null;

	/// <summary>
	/// Creates the instance from the Canvas_OfflineMessageBox prefab on first use; its Awake then
	/// registers it.
	/// </summary>
	public static OfflineWarningIndicator Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Canvas_OfflineMessageBox")) as GameObject;
				_instance = go.GetComponent<OfflineWarningIndicator>();
			}
			return _instance;
		}
	}

	void Awake()
	{
		// The first instance survives scene loads; any later copy is destroyed.
		if (_instance == null)
		{
			DontDestroyOnLoad(gameObject);
			_instance = this;
		}
		else
		{
			Destroy(gameObject);
		}

		warningIndicatorObj = warningIndicatorRect.gameObject;
		warningIndicatorObj.SetActive(false);

		offlineMessageBox.gameObject.SetActive(false);

		needToShowWarningIndicator = false;
	}

	void Start()
	{
		// Zero offsets make the container fill its anchors exactly.
		containerRectTransform.offsetMin = Vector2.zero;
		containerRectTransform.offsetMax = Vector2.zero;

		CheckForEventSystem();

		// Hide this panel to avoiding blocker the scene transition panel.
		SceneTransition.Instance.OnTransitionStarted = OnSceneTransitionStarted;
		SceneTransition.Instance.OnTransitionEnded = OnSceneTransitionEnded;

		SceneTransition.Instance.gameObject.SetActive(false);

		// Start checking internet connection.
		InvokeToCheck();
	}

	private void CheckForEventSystem()
	{
		EventSystem eventSystem = FindObjectOfType<EventSystem>();
		if (eventSystem == null)
		{
			Instantiate(Resources.Load("Prefabs/EventSystem"));
		}
	}

	private void OnSceneTransitionStarted()
	{
		Debug.Log("OnSceneTransitionStarted");
		HideContainerObject();
	}

	private void OnSceneTransitionEnded()
	{
		Debug.Log("OnSceneTransitionEnded");
		// Waits 0.1 s so a loading panel opened as the transition ends can be found first.
		Invoke("CheckForPanelLoading", 0.1f);
	}

	private void CheckForPanelLoading()
	{
		// If "PanelLoading" is shown, then remain the indicator to be hidden, else show it.
		GameObject panelLoading = GameObject.Find("PanelLoading");
		if (panelLoading == null)
		{
			ShowContainerObject();
		}
	}

	private void InvokeToCheck()
	{
		// A single delayed call; CheckForInternetConnection schedules the next, forming a
		// repeating loop.
		Invoke("CheckForInternetConnection", checkingInterval);
	}

	private void CheckForInternetConnection()
	{
		// The warning applies only in GameCode login mode while offline; any other state clears
		// the icon, message box and blocker.
		if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.GameCode && !GameSetting.isOnline())
		{
			ShowWarningIndicator();
		}
		else
		{
			HideAll();
		}

		InvokeToCheck();
	}

	void OnLevelWasLoaded(int level)
	{
		string currentSceneName = SceneManager.GetActiveScene().name;

		// The lists are checked in order, so a scene listed twice uses the first match, and
		// unlisted scenes use the top-right position.
		if (sceneNameListForIndicatorOnTopLeft.Contains(currentSceneName))
		{
			MoveIndicatorToTopLeft();
		}
		else if (sceneNameListForIndicatorOnPositionOne.Contains(currentSceneName))
		{
			MoveIndicatorToCustomizedPositionOne();
		}
		else if (sceneNameListForIndicatorOnPositionTwo.Contains(currentSceneName))
		{
			MoveIndicatorToCustomizedPositionTwo();
		}
		else if (sceneNameListForIndicatorOnPositionThree.Contains(currentSceneName))
		{
			MoveIndicatorToCustomizedPositionThree();
		}
		else
		{
			MoveIndicatorToTopRight();
		}

		// Check the event system
		CheckForEventSystem();

		// Check the internet connection
		CancelInvoke("CheckForInternetConnection");
		CheckForInternetConnection();
	}

	public void DelayToShowContainerObject()
	{
		Invoke("ShowContainerObject", 0.1f);
	}

	public void ShowContainerObject()
	{
		containerObject.SetActive(true);
	}

	public void HideContainerObject()
	{
		containerObject.SetActive(false);
	}

	private void ShowWarningIndicator()
	{
		// Acts only when the icon turns on, so the popup appears once per offline period rather
		// than on every check.
		if (!warningIndicatorObj.activeSelf)
		{
			warningIndicatorObj.SetActive(true);

			// Show the popup if there is no any dialog.
			if (UiManager_ZapZapMath.Instance == null && SoundManager_ZapZapMath.Instance == null)
			{
				GameObject offlineDialog = GameObject.Find("UI Root/PanelInfo_Offline_New_ReturnUser/CASE OFFLINE");
				if (offlineDialog == null)
				{
					ShowBlocker();
					offlineMessageBox.gameObject.SetActive(true);
				}
			}
		}
	}

	private void HideWarningIndicator()
	{
		warningIndicatorObj.SetActive(false);
	}

	public void ClickToShowMessage()
	{
		// The button is ignored while the scene's own offline dialog is active.
		GameObject offlineDialog = GameObject.Find("UI Root/PanelInfo_Offline_New_ReturnUser/CASE OFFLINE");
		if (offlineDialog != null)
		{
			return;
		}

		clickAudioSource.Play();
		ShowBlocker();
		offlineMessageBox.gameObject.SetActive(true);
	}

	public void ClickToHideMessage()
	{
		clickAudioSource.Play();
		offlineMessageBox.gameObject.SetActive(false);
		HideBlocker();
	}

	public void ShowBlocker()
	{
		if (blockerObject != null)
		{
			return;
		}

		UIRoot uiRoot = FindObjectOfType<UIRoot>();
		// An existing blocker is kept, so repeated show calls leave a single blocker.
		blockerObject = Instantiate<GameObject>(blockerRef);
		// Passing false keeps the blocker's local layout under the first UIRoot found.
		blockerObject.transform.SetParent(uiRoot.transform, false);
	}

	public void HideBlocker()
	{
		if (blockerObject != null)
		{
			Destroy(blockerObject);
			blockerObject = null;
		}
	}

	public void MoveIndicatorToTopLeft()
	{
		// Anchor and pivot share one corner, so anchoredPosition measures from that corner: here
		// 45 right and 45 down at 256 by 256.
		warningIndicatorRect.anchorMin = new Vector2(0f, 1f);
		warningIndicatorRect.anchorMax = new Vector2(0f, 1f);
		warningIndicatorRect.pivot = new Vector2(0f, 1f);

		warningIndicatorRect.anchoredPosition = new Vector2(45f, -45f);
		warningIndicatorRect.sizeDelta = new Vector2(256f, 256f);
	}

	public void MoveIndicatorToTopRight()
	{
		warningIndicatorRect.anchorMin = new Vector2(1f, 1f);
		warningIndicatorRect.anchorMax = new Vector2(1f, 1f);
		warningIndicatorRect.pivot = new Vector2(1f, 1f);

		// From the top-right corner, 45 left and 45 down at 256 by 256.
		warningIndicatorRect.anchoredPosition = new Vector2(-45f, -45f);
		warningIndicatorRect.sizeDelta = new Vector2(256f, 256f);
	}

	public void MoveIndicatorToCustomizedPositionOne()
	{
		warningIndicatorRect.anchorMin = new Vector2(1f, 1f);
		warningIndicatorRect.anchorMax = new Vector2(1f, 1f);
		warningIndicatorRect.pivot = new Vector2(1f, 1f);

		// Same corner as top-right, but 35 left and 225 down.
		warningIndicatorRect.anchoredPosition = new Vector2(-35f, -225f);
		warningIndicatorRect.sizeDelta = new Vector2(256f, 256f);
	}

	public void MoveIndicatorToCustomizedPositionTwo()
	{
		warningIndicatorRect.anchorMin = new Vector2(1f, 1f);
		warningIndicatorRect.anchorMax = new Vector2(1f, 1f);
		warningIndicatorRect.pivot = new Vector2(1f, 1f);

		// Smaller variant at 100 by 100, 15 left and 15 down from the top-right corner.
		warningIndicatorRect.anchoredPosition = new Vector2(-15f, -15f);
		warningIndicatorRect.sizeDelta = new Vector2(100f, 100f);
	}

	public void MoveIndicatorToCustomizedPositionThree()
	{
		warningIndicatorRect.anchorMin = new Vector2(1f, 1f);
		warningIndicatorRect.anchorMax = new Vector2(1f, 1f);
		warningIndicatorRect.pivot = new Vector2(1f, 1f);

		// 100 by 100, 440 left and 15 down from the top-right corner.
		warningIndicatorRect.anchoredPosition = new Vector2(-440f, -15f);
		warningIndicatorRect.sizeDelta = new Vector2(100f, 100f);
	}

	public void HideAll()
	{
		HideWarningIndicator();
		offlineMessageBox.gameObject.SetActive(false);
		HideBlocker();
	}
}
