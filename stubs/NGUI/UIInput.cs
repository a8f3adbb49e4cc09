// Stand-in for NGUI's UIInput (global namespace, plug-in not shipped): a text field that keeps its value, shows it on its label and calls onChange and onSubmit; no keyboard is read.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public enum InputType
	{
		Standard,
		AutoCorrect,
		Password,
	}

	public enum KeyboardType
	{
		Default = 0,
		ASCIICapable = 1,
		NumbersAndPunctuation = 2,
		URL = 3,
		NumberPad = 4,
		PhonePad = 5,
		NamePhonePad = 6,
		EmailAddress = 7,
	}

	public enum OnReturnKey
	{
		Default,
		Submit,
		NewLine,
	}

	public static UIInput current;
	public static UIInput selection;

	public UILabel label;
	public InputType inputType = InputType.Standard;
	public OnReturnKey onReturnKey = OnReturnKey.Default;
	public KeyboardType keyboardType = KeyboardType.Default;
	public bool hideInput = false;
	public int characterLimit = 0;
	public string savedAs;
	public Color activeTextColor = Color.white;

	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected string mValue;

	[System.NonSerialized] protected string mDefaultText = "";
	[System.NonSerialized] protected Color mDefaultColor = Color.white;
	[System.NonSerialized] protected bool mDoInit = true;

	public string defaultText
	{
		get
		{
			if (mDoInit) Init();
			return mDefaultText;
		}
		set
		{
			if (mDoInit) Init();
			mDefaultText = value;
			UpdateLabel();
		}
	}

	public string value
	{
		get
		{
			if (mDoInit) Init();
			return mValue ?? "";
		}
		set { Set(value, true); }
	}

	/// Older name of value.
	public string text
	{
		get { return value; }
		set { this.value = value; }
	}

	public bool isSelected
	{
		get { return selection == this; }
		set
		{
			if (!value)
			{
				if (isSelected) UICamera.selectedObject = null;
			}
			else UICamera.selectedObject = gameObject;
		}
	}

	public void Set(string value, bool notify = true)
	{
		if (mDoInit) Init();
		if (value == null) value = "";
		// Only the character limit is applied here, while NGUI also runs its validation and
		// onValidate on the new value.
		if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
		if (mValue == value) return;
		mValue = value;
		if (!string.IsNullOrEmpty(savedAs)) PlayerPrefs.SetString(savedAs, mValue);
		UpdateLabel();
		if (notify) ExecuteOnChange();
	}

	protected void ExecuteOnChange()
	{
		if (current != null || !EventDelegate.IsValid(onChange)) return;
		current = this;
		try
		{
			EventDelegate.Execute(onChange);
		}
		finally
		{
			current = null;
		}
	}

	protected virtual void Start()
	{
		if (mDoInit) Init();
		if (!string.IsNullOrEmpty(savedAs) && PlayerPrefs.HasKey(savedAs)) value = PlayerPrefs.GetString(savedAs);
	}

	/// The label's text at start is the default text shown while the value is empty.
	protected void Init()
	{
		if (!mDoInit || label == null) return;
		mDoInit = false;
		mDefaultText = label.text;
		mDefaultColor = label.color;
		if (!string.IsNullOrEmpty(mValue)) UpdateLabel();
	}

	protected virtual void OnSelect(bool isSelected)
	{
		// Only the label's colour and text change on select, while NGUI also places the caret and
		// opens the on-screen keyboard on mobile.
		if (isSelected)
		{
			selection = this;
			if (mDoInit) Init();
			if (label != null) label.color = activeTextColor;
			UpdateLabel();
		}
		else if (selection == this)
		{
			selection = null;
			if (label != null) label.color = mDefaultColor;
			UpdateLabel();
		}
	}

	/// Runs onSubmit with current set to this input, as pressing Return does.
	public void Submit()
	{
		if (!gameObject.activeInHierarchy) return;
		if (current != null) return;
		current = this;
		try
		{
			EventDelegate.Execute(onSubmit);
		}
		finally
		{
			current = null;
		}
		if (!string.IsNullOrEmpty(savedAs)) PlayerPrefs.SetString(savedAs, value);
	}

	public void RemoveFocus() { isSelected = false; }

	public void UpdateLabel()
	{
		if (label == null) return;
		if (mDoInit) Init();
		string shown;
		if (string.IsNullOrEmpty(mValue))
		{
			shown = isSelected ? "" : mDefaultText;
			label.color = isSelected ? activeTextColor : mDefaultColor;
		}
		else if (inputType == InputType.Password) shown = new string('*', mValue.Length);
		else if (hideInput) shown = "";
		else shown = mValue;
		label.text = shown;
	}
}
