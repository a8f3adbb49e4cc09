/*
 * Reveals text on a UILabel one character per step, or removes it step by step when IsRewind is
 * set, in a coroutine started on enable and stopped on disable. Each step waits duration divided
 * by the text length, then divided by SpeedMultiplier, and paused time is not counted.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Galrevia;
using Galrevia.Extension;

[Serializable]
public class TypingEffectAnimation : MonoBehaviour
{
	public bool IsPause { get; set; }
	public bool IsRewind { get; set; }
	public UILabel label;
	public string text;
	public float duration = 0f;

	private float _speedMultiplier = 1f;
	/// <summary>
	/// The setter stores the absolute value and the getter reports anything below 1 as 1, so
	/// setting -3 gives 3 and setting 0.5 gives 1.
	/// </summary>
	public float SpeedMultiplier {
		get { 
			if(this._speedMultiplier < 1f)
			{
				return 1f;
			}
			else
			{
				return this._speedMultiplier;
			}
		}
		set { 
			if(value >= 0f)
			{
				this._speedMultiplier =  value;
			}
			else
			{
				this._speedMultiplier =  Mathf.Abs(value);
			}
		}
	}

	private bool isPlaying = false;

	public void ChangeRewind()
	{
		this.IsRewind = !this.IsRewind;
	}

	void OnEnable()
	{
		isPlaying = true;
		PlayTyping ();
	}

	void OnDisable()
	{
		isPlaying = false;
		count = 0;
		StopCoroutine ("RunTypingAnimation");
	}

	public void PlayTyping()
	{
		isPlaying = true;
		StartCoroutine ("RunTypingAnimation");
	}

	private string GetPartialStringByLength(string text, int length)
	{
		if(length < 0) return string.Empty;
		if(length > text.Length) { length = text.Length; }

		char[] ch = text.ToCharArray();

		var s = string.Empty;

		for (int i = 0; i < length; i++) {
			s += ch[i];
		}

		return s;
	}

	private float waitDuration = 0;
	private int count = 0;

	public System.Collections.IEnumerator RunTypingAnimation()
	{
		int textLength = this.text.Length;
		// A duration of 2 over 10 characters at speed 2 waits 0.1 s per character.
		float durationPerText = duration / (float)textLength;
		char[] textArr = this.text.ToCharArray ();

		string showText = string.Empty;

		if (this.IsRewind) {
			showText = this.text;
			count = textLength;
			this.label.text = showText;
		} else {
			showText = string.Empty;
			count = 0;
			this.label.text = showText;
		}

		var time = 0f;

		while (isPlaying) {
			// Forward, "abc" shows "a", "ab", "abc", "abc" and then stops once count passes 3;
			// rewind shows "abc", "ab", "a", "" and stops once count drops below 0.
			if (count < 0) {
				this.label.text = string.Empty;
				count = 0;
				isPlaying = false;
				yield break;
			}
			else if(count > textLength) {
				this.label.text = this.text;
				count = textLength;
				isPlaying = false;
				yield break;
			}

			if (!this.IsPause) {
				time += Time.deltaTime;
			}

			waitDuration = durationPerText / SpeedMultiplier;

			yield return null;

			if (time < waitDuration) {
				continue;
			}
				
			time = 0f;

			if (IsRewind) {
				// Rewind shows the string computed on the previous step, so the label lags one
				// character behind count.
				this.label.text = showText;

				if(showText.Length >= 0) {
					showText = GetPartialStringByLength(this.text, count - 1);
				}

				count--;
			}
			else {
				showText = GetPartialStringByLength(this.text, count + 1);

				this.label.text = showText;
				count++;
			}
		}
	}
}
