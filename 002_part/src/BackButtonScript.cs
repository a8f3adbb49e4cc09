/*
 * Handles the Escape key per scene type: in a game it toggles a pause menu that freezes time, on
 * planet and system screens it closes an open rating card or else loads the configured scene, and
 * on the confirmation page it toggles an exit pop-up. The static pause flag is shared by every
 * instance, and Exit_No is the common path that unpauses the game.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackButtonScript : MonoBehaviour
{
	public enum SceneType
	{
		System,
		Planet,
		Game,
		AvatarScene,
		ConfirmationPage,
		CreditPanel
	}

	public string GoToSystem;
	public string GoToConfirmationPage;
	public SceneType mSceneType;
	public GameObject[] ObjectsToDisable;
	public GameObject OptionalPanelGame;
	public GameObject exitGamePanel;
	public RatingPageScript ratingCardScript;
	public GameObject ratingCardPanel;

	[HideInInspector]
	public static bool isEnablePauseMenu = false;

	void Start()
	{
		// Replaces any inspector value with the active object named PanelGame, or null if there is
		// none.
		OptionalPanelGame = GameObject.Find("PanelGame");
		if (mSceneType == SceneType.ConfirmationPage)
		{
			exitGamePanel.SetActive(false);
		}
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Debug.Log("Pressed");

			if (mSceneType == SceneType.Game)
			{
				// When the game panel exists but is hidden, Escape always unpauses, and that also
				// reactivates the panel through Exit_No.
				if (OptionalPanelGame != null && !OptionalPanelGame.activeSelf)
				{
					isEnablePauseMenu = false;
				}
				else
				{
					isEnablePauseMenu = !isEnablePauseMenu;
				}

				if (isEnablePauseMenu)
				{
					for (int i = 0; i < ObjectsToDisable.Length; i++)
					{
						ObjectsToDisable[i].SetActive(false);
					}

					Time.timeScale = 0f;
					UITweener pauseMenuTween = TweenScale.Begin(GameObject.FindGameObjectWithTag("PauseMenu"), 0.1f, Vector3.one);
					pauseMenuTween.method = UITweener.Method.EaseIn;
				}
				else if (!isEnablePauseMenu)
				{
					Exit_No();
					for (int i = 0; i < ObjectsToDisable.Length; i++)
					{
						ObjectsToDisable[i].SetActive(true);
					}
				}
			}
			else if (mSceneType == SceneType.Planet)
			{
				if (ratingCardPanel.activeSelf)
				{
					ratingCardScript.GetComponent<RatingPageScript>().NoThanksDisable();
				}
				else
				{
					SceneManager.LoadScene(GoToSystem);
				}
			}
			else if (mSceneType == SceneType.System)
			{
				if (ratingCardPanel.activeSelf)
				{
					ratingCardScript.GetComponent<RatingPageScript>().NoThanksDisable();
				}
				else
				{
					SceneManager.LoadScene(GoToConfirmationPage);
				}
			}
			else if (mSceneType == SceneType.ConfirmationPage)
			{
				isEnablePauseMenu = !isEnablePauseMenu;

				if (isEnablePauseMenu)
				{
					Debug.Log("Exit Pop Up");
					Time.timeScale = 0f;
					// Starts at one tenth scale so the tween grows it to full size over 0.1
					// seconds.
					exitGamePanel.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
					exitGamePanel.SetActive(true);
					TweenScale.Begin(exitGamePanel, 0.1f, new Vector3(1f, 1f, 1f));
					for (int i = 0; i < ObjectsToDisable.Length; i++)
					{
						ObjectsToDisable[i].SetActive(false);
					}
				}
				else if (!isEnablePauseMenu)
				{
					Time.timeScale = 1f;
					exitGamePanel.SetActive(false);
					for (int i = 0; i < ObjectsToDisable.Length; i++)
					{
						ObjectsToDisable[i].SetActive(true);
					}
				}
			}
		}
	}

	public void Exit_Yes()
	{
		Debug.Log("Exit Game");
		Application.Quit();
	}

	public void Exit_No()
	{
		isEnablePauseMenu = false;
		Time.timeScale = 1f;
		// Shrinks the pause menu to zero scale rather than deactivating it; the menu must carry
		// the PauseMenu tag.
		UITweener pauseMenuTween = TweenScale.Begin(GameObject.FindGameObjectWithTag("PauseMenu"), 0.1f, Vector3.zero);
		pauseMenuTween.method = UITweener.Method.EaseOut;

		if (OptionalPanelGame != null)
		{
			OptionalPanelGame.SetActive(true);
			Debug.Log("Active back");
		}
	}
}
