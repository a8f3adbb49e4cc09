using UnityEngine;

/// <summary>
/// Plays an idle character that randomly performs actions, with extra animators kept in step with
/// the main one.
/// </summary>
public class SpaceshipCharacter : MonoBehaviour {

	[SerializeField] private Animator characterAnimator;
	[SerializeField] private float actionInitialInterval = 2f;
	[SerializeField] private float actionExtraRandomInterval = 2f;
	[SerializeField] private Animator[] linkedAnimators;

	private bool isReady;
	private int interruptedActionId;
	private float animationInterruptedNormalizedTime;



	private void Awake() {
		isReady = false;
		interruptedActionId = -1;
		animationInterruptedNormalizedTime = 0f;

    } // func.



	/// <summary>
	/// Reads layer 0 each frame: in Idle it resets Action to 0 and schedules a random action; in
	/// Continue it resumes any saved clip.
	/// </summary>
	private void Update() {
		AnimatorStateInfo info = characterAnimator.GetCurrentAnimatorStateInfo(0);

		if (isReady == true) {
			// Just in case that the animation is not triggered and isReady set to true.
			if (info.IsName("Idle") == false) {
				isReady = false;
			}
		} else {
			if (info.IsName("Idle") == true) {
				// A value other than -1 means a clip was interrupted and is resumed through
				// Continue first.
				if (interruptedActionId == -1) {
					string animatorVar = "Action";
					int randomVal = 0;

					characterAnimator.SetInteger(animatorVar, randomVal);
					for (int a = 0; a < linkedAnimators.Length; ++a) {
						linkedAnimators[a].SetInteger(animatorVar, randomVal);
					} // loop.

					isReady = true;
					Invoke("DoRandomAction", actionInitialInterval + (Random.value * actionExtraRandomInterval));

				} // if.

			} else if (info.IsName("Continue") == true) {
				string key = string.Empty;
				int layer = 0;
				// Id 0 resumes Idle; any other id resumes the clip named Action_ plus that id, at
				// the saved normalized time.
				if (interruptedActionId == 0) {
					key = "Idle";
					characterAnimator.Play(key, layer, animationInterruptedNormalizedTime);

					for (int a = 0; a < linkedAnimators.Length; ++a) {
						linkedAnimators[a].Play(key, layer, animationInterruptedNormalizedTime);
					} // loop.

				} else {
					key = "Action_" + interruptedActionId;
					characterAnimator.Play(key, layer, animationInterruptedNormalizedTime);

					for (int a = 0; a < linkedAnimators.Length; ++a) {
						linkedAnimators[a].Play(key, layer, animationInterruptedNormalizedTime);
					} // loop.

				} // if.

				interruptedActionId = -1;
				animationInterruptedNormalizedTime = 0f;

			} // if.
		} // if.
	} // func.



	private void OnEnable() {
		string key = "Appear";
		characterAnimator.Play(key);
		for (int a = 0; a < linkedAnimators.Length; ++a) {
			linkedAnimators[a].Play(key);

		} // loop.

    } // func.



	private void DoRandomAction() {
		interruptedActionId = -1;
		animationInterruptedNormalizedTime = 0f;

		string animatorVar = "Action";
		// The upper bound is exclusive, so the action is 1, 2 or 3.
		int randomVal = Random.Range(1, 4);
		characterAnimator.SetInteger(animatorVar, randomVal);
		for (int a = 0; a < linkedAnimators.Length; ++a) {
			linkedAnimators[a].SetInteger(animatorVar, randomVal);

		} // loop.
	} // func.



	// This function is linked to by a reference in SpaceshipShop script.
	public void ClickToInteractWith() {
		// Do nothing so far, because this was originally designed for interacting with the character.
		// But after some meetings, we decided to leave the character as an art decoration only.

	} // func.



} // class.
