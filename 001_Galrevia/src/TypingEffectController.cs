/*
 * Applies the same rewind, pause or speed setting to every TypingEffectAnimation in its list;
 * speed goes through each SpeedMultiplier setter, so negative values become positive and values
 * under 1 act as 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class TypingEffectController : MonoBehaviour
{
	public List<TypingEffectAnimation> typingAnimationList;

	public void SetRewind(bool isRewind)
	{
		foreach (var item in this.typingAnimationList) {
			item.IsRewind = isRewind;
		}
	}

	public void SetPause(bool isPause)
	{
		foreach (var item in this.typingAnimationList) {
			item.IsPause = isPause;
		}
	}

	public void SetAnimationSpeed(float speed)
	{
		foreach (var item in this.typingAnimationList) {
			item.SpeedMultiplier = speed;
		}
	}
}
