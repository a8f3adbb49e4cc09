/*
 * Moves a pendrive from a start point below its hole up into the hole, then pushes it a bit
 * further while squashing its sprite. It also shows its numerator/denominator label.
 */
using UnityEngine;
using System.Collections;

public class P33_PendriveScript_316 : MonoBehaviour {

	public GameObject mainParent;
	public GameObject shrunkSpriteObject;
	public P33_FractionLabelScript_316 fractionLabelScript;

	private Vector3 targetHolePosition;
	private Vector3 finalHolePosition;
	private Vector3 initialPosition;

	// Use this for initialization
	void Start () {
		
	}

	/// <summary>
	/// Must run before SetUpPendriveDetail, which moves the pendrive to the start point. A hole at
	/// (x, 50) gives a start of (x, -150) and an end of (x, 80), with z set to 0.
	/// </summary>
	public void RegisterInitialAndTargetPosition () {
		targetHolePosition = mainParent.transform.localPosition;
		initialPosition = new Vector3 (targetHolePosition.x, targetHolePosition.y - 200, 0);
		
		finalHolePosition = new Vector3 (targetHolePosition.x, targetHolePosition.y + 30, 0);
		
	}

	public void SetUpPendriveDetail (int in_numerator, int in_denomenator) {
		fractionLabelScript.SetUpFractionLabel(in_numerator.ToString(), in_denomenator.ToString());
		shrunkSpriteObject.transform.localScale = Vector3.one;
		mainParent.transform.localPosition = initialPosition;
	}

	public void PlayPendriveInHoleAnimation () {
		StartCoroutine (StartPendriveInHoleAnimation());
	}

	/// <summary>
	/// The second tween starts once the first has had its 0.5 s to finish.
	/// </summary>
	private IEnumerator StartPendriveInHoleAnimation () {

		TweenPosition.Begin(mainParent, 0.5f, targetHolePosition).method = UITweener.Method.EaseOut;

		yield return new WaitForSeconds (0.5f);

		TweenPosition.Begin(mainParent, 0.3f, finalHolePosition).method = UITweener.Method.Linear;

		TweenScale.Begin(shrunkSpriteObject, 0.3f, new Vector3(1, 0.4f, 1));
	}

}
