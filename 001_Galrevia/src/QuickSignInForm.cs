/*
 * Holds the sign-in panel: three labels act as the email, password and app-version fields, read
 * through properties that QuickDemoManager uses to build its request. Clicking sign-in forwards to
 * the onClickSignIn delegate, which the manager assigns after calling Initialize.
 */
using System;
using UnityEngine;

public class QuickSignInForm : MonoBehaviour
{
	[SerializeField]
	private UILabel emailLabel;
	[SerializeField]
	private UILabel passwordLabel;
	[SerializeField]
	private UILabel appVersionLabel;
	[SerializeField]
	private UIButton closeButton;
	[SerializeField]
	private UIButton signInButton;

	public Action onClickSignIn;

	#region <Properties>
	public string Email
	{
		get
		{
			return emailLabel.text;
		}

		private set
		{
			emailLabel.text = value;
		}
	}

	public string Password
	{
		get
		{
			return passwordLabel.text;
		}

		private set
		{
			passwordLabel.text = value;
		}
	}

	public string AppVersion
	{
		get
		{
			return appVersionLabel.text;
		}

		private set
		{
			appVersionLabel.text = value;
		}
	}

	#endregion

	#region <Methods>

	public void Initialize()
	{
		Email = "demo.user@example.com";
		Password = "<PASSWORD>";
		AppVersion = "1";
		// Each Initialize call adds another handler to the button lists, so calling it twice fires
		// SignIn and Close twice per click.
		signInButton.onClick.Add(new EventDelegate(() => SignIn()));
		closeButton.onClick.Add(new EventDelegate(() => Close()));
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	public void Open()
	{
		gameObject.SetActive(true);
	}

	public void SignIn()
	{
		if (onClickSignIn != null) onClickSignIn();
	}
	#endregion
}
