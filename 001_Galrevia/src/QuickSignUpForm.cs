/*
 * Holds the sign-up panel, exposing its labels and two toggles as properties that QuickDemoManager
 * reads to build the sign-up form fields. Initialize wires the sign-up and close buttons and fills
 * the device-name label from SystemInfo.deviceName; the other fields keep whatever their labels
 * show. Sign-up clicks reach the manager only through the onClickSignUp delegate.
 */
using System;
using UnityEngine;

public class QuickSignUpForm : MonoBehaviour
{
	[SerializeField]
	private UILabel nameLabel;
	[SerializeField]
	private UILabel emailLabel;
	[SerializeField]
	private UILabel passwordLabel;
	[SerializeField]
	private UILabel countryLabel;
	[SerializeField]
	private UILabel registerFromLabel;
	[SerializeField]
	private UILabel deviceNameLabel;
	[SerializeField]
	private UIToggle isMarketing;
	[SerializeField]
	private UIToggle isAgreeTOSToggle;
	[SerializeField]
	private UIButton closeButton;
	[SerializeField]
	private UIButton signUpButton;

	/// <summary>
	/// Null until the manager assigns it; SignUp checks for null, so a click before assignment does
	/// nothing.
	/// </summary>
	public Action onClickSignUp;

	#region <Properties>
	public string Name
	{
		get
		{
			return nameLabel.text;
		}

		private set
		{
			nameLabel.text = value;
		}
	}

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

	public string Country
	{
		get
		{
			return countryLabel.text;
		}

		private set
		{
			countryLabel.text = value;
		}
	}

	public string RegisterFrom
	{
		get
		{
			return registerFromLabel.text;
		}

		private set
		{
			registerFromLabel.text = value;
		}
	}

	public string DeviceName
	{
		get
		{
			return deviceNameLabel.text;
		}

		private set
		{
			deviceNameLabel.text = value;
		}
	}

	/// <summary>
	/// Reads the toggle's current state; the manager turns it into the text "True" or "False" for
	/// the request.
	/// </summary>
	public bool IsMarketing
	{
		get
		{
			return isMarketing.value;
		}

		private set
		{
			isMarketing.Set(value, true);
		}
	}

	public bool IsAgreeTOS
	{
		get
		{
			return isAgreeTOSToggle.value;
		}

		private set
		{
			isAgreeTOSToggle.Set(value, true);
		}
	}

	#endregion

	#region <Methods>

	public void Initialize()
	{
		signUpButton.onClick.Add(new EventDelegate(() => SignUp()));
		closeButton.onClick.Add(new EventDelegate(() => Close()));
		DeviceName = SystemInfo.deviceName;
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	public void Open()
	{
		gameObject.SetActive(true);
	}

	public void SignUp()
	{
		if (onClickSignUp != null) onClickSignUp();
	}
	#endregion
}
