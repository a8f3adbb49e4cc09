/*
 * Handles the gift box tap: it stops the finger hint, then either opens the pre-test window for
 * eligible non-guest players or shows the unlock popup and plays the envelope animation.
 */
using UnityEngine;

public class GiftBoxClick : MonoBehaviour 
{
	public GameObject playerManager;
    public Animator animatorEnvelope;

    public void OpenSignUpMenu()
    {
		playerManager.GetComponent<UserInformationWindow>().StopFinger3Sec();

        // The pre-test path needs a value of 0 for intPreTestOpened, a non-guest login, and a
        // teacher role or a debug build with forceShowPreTest.
        if (UserInformationWindow.intPreTestOpened == 0 && UserProfileManager.GetCurrentPlayerLoginMode() != UserProfileManager.PlayerLoginMode.Guest)
        {
            if (UserMap.currentUserMapResponse.data.profile.user_role == "teacher" ||
                (Debug.isDebugBuild && playerManager.GetComponent<UserInformationWindow>().forceShowPreTest))
            {
                playerManager.GetComponent<UserInformationWindow>().panelPreTest.OpenWindow();

                playerManager.GetComponent<UserInformationWindow>().PlaySound(playerManager.GetComponent<UserInformationWindow>().clipSwitchSubsystem);
                return;
            }
        }

        UITweener tweenerUnlockMoreGamesPopup = playerManager.GetComponent<UserInformationWindow>().tweenerUnlockMoreGamesPopup;
        if (tweenerUnlockMoreGamesPopup != null)
        {
            tweenerUnlockMoreGamesPopup.gameObject.SetActive(true);
            // The popup tween is replayed only for non-guests, and only if the tweener is not
            // active and enabled after its object is switched on; the envelope plays for everyone
            // who reaches this point.
            if (!tweenerUnlockMoreGamesPopup.isActiveAndEnabled && UserProfileManager.GetCurrentPlayerLoginMode() != UserProfileManager.PlayerLoginMode.Guest)
            {
                tweenerUnlockMoreGamesPopup.ResetToBeginning();
                tweenerUnlockMoreGamesPopup.PlayForward();
            }
        }
        animatorEnvelope.gameObject.SetActive(true);
        animatorEnvelope.Play("clip");
    }
}
