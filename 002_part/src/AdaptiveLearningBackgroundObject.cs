/*
 * Holds the showing flag that AdaptiveLearningBackground sets and reads.
 */
using UnityEngine;

public class AdaptiveLearningBackgroundObject : MonoBehaviour
{
	private bool isShowing = false;

	public void SetIsShowing(bool isShowing)
	{
		this.isShowing = isShowing;
	}

	public bool GetIsShowing()
	{
		return isShowing;
	}
}
