// Stand-in for NGUI's UIPlaySound (global namespace, plug-in not shipped): plays its clip on the chosen event; sound is a stand-in that keeps what it was asked to play.
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		Custom,
		OnEnable,
		OnDisable,
	}

	public AudioClip audioClip;
	public Trigger trigger = Trigger.OnClick;
	[Range(0f, 1f)] public float volume = 1f;
	[Range(0f, 2f)] public float pitch = 1f;

	bool canPlay
	{
		get
		{
			if (!enabled) return false;
			UIButton btn = GetComponent<UIButton>();
			return btn == null || btn.isEnabled;
		}
	}

	void OnEnable() { if (trigger == Trigger.OnEnable) Play(); }

	void OnDisable() { if (trigger == Trigger.OnDisable) Play(); }

	void OnHover(bool isOver)
	{
		if (trigger == (isOver ? Trigger.OnMouseOver : Trigger.OnMouseOut) && canPlay) Play();
	}

	void OnPress(bool isPressed)
	{
		if (trigger == (isPressed ? Trigger.OnPress : Trigger.OnRelease) && canPlay) Play();
	}

	void OnClick()
	{
		if (trigger == Trigger.OnClick && canPlay) Play();
	}

	public void Play()
	{
		NGUITools.PlaySound(audioClip, volume, pitch);
	}
}
