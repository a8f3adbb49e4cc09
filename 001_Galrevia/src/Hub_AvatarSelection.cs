/*
 * Runs a carousel avatar picker in which the children of avatar_Parent show outfits around
 * currAvatar. The arrows slide the row and then rebind the sprites, and a confirm pop-up leads to
 * submitting the centre outfit and loading the Hub scene. The private isAnimating flag serialises
 * the steps: each action sets it, waits out its tween and clears it, so input during a tween is
 * dropped. A circle blocker tween reveals the screen at start and covers it again before a scene
 * load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Hub_AvatarSelection : MonoBehaviour
{
    /// <summary>
    /// Set in Start and cleared only when the intro tween ends, so no input works until the blocker
    /// has finished.
    /// </summary>
    private bool isAnimating = false;

    public Transform avatar_Parent;
    TweenPosition avatarParent_TweenPos;

    public GameObject popUp_ConfirmAvatar;
    public TweenScale popUp_ConfirmAvatar_TweenScale;

    public GameObject panel_Loading;

    public TweenScale circleBlocker_TweenScale;
    public TweenColor circleBlocker_TweenColor;

    public ZapZapMulti_MathlingParts popUpMathling;

    /// <summary>
    /// Index into list_MathlingOutfits of the outfit in the centre slot (child 2); it wraps at both
    /// ends.
    /// </summary>
    int currAvatar = 0;
    public List<MathlingOutfit> list_MathlingOutfits = new List<MathlingOutfit>();
    
    void Start()
    {
        Debug.Log("==========================================================================================");
        Debug.Log("Setting Up Avatar Selection");
        isAnimating = true;
        currAvatar = 0;

        popUp_ConfirmAvatar.SetActive(false);
        popUp_ConfirmAvatar_TweenScale.ResetToBeginning();

        avatarParent_TweenPos = avatar_Parent.GetComponent<TweenPosition>();

        avatarParent_TweenPos.from = Vector2.zero;
        avatarParent_TweenPos.ResetToBeginning();

        // Children sit 500 apart from -1000, so five children land at -1000, -500, 0, 500 and
        // 1000, with child 2 in the centre.
        for (int i = 0; i < avatar_Parent.childCount; i++)
        {
            //starting pos of -1000x
            avatar_Parent.GetChild(i).localPosition = new Vector2(-1000 + (i * 500), avatar_Parent.GetChild(i).localPosition.y);
        }

        SetUpAvatarParent(currAvatar);

        //=======================
        //Anim Circle Blocker to show first
        circleBlocker_TweenScale.ResetToBeginning();
        circleBlocker_TweenColor.ResetToBeginning();
        // The colour tween gets the scale tween's duration, so both finish when Anim_Start stops
        // waiting.
        circleBlocker_TweenColor.duration = circleBlocker_TweenScale.duration;
        Debug.Log("==========================================================================================");
        StartCoroutine(Anim_Start());
    }

    IEnumerator Anim_Start()
    {
        circleBlocker_TweenScale.PlayForward();
        circleBlocker_TweenColor.PlayForward();

        yield return new WaitForSeconds(circleBlocker_TweenScale.duration);

        isAnimating = false;
    }

    public void MoveLeft()
    {
        if (!isAnimating)
        {
            isAnimating = true;
            if (currAvatar > 0) currAvatar--;
            else currAvatar = list_MathlingOutfits.Count - 1;

            // Sliding the row right by 500 brings the left neighbour into the centre slot;
            // MoveRight slides left for the same reason.
            avatarParent_TweenPos.to = new Vector2(500,
                    avatarParent_TweenPos.transform.localPosition.y);

            StartCoroutine(MoveAnim());
        }
    }

    public void MoveRight()
    {
        if (!isAnimating)
        {
            isAnimating = true;
            if (currAvatar < list_MathlingOutfits.Count - 1) currAvatar++;
            else currAvatar = 0;

            avatarParent_TweenPos.to = new Vector2(-500,
                    avatarParent_TweenPos.transform.localPosition.y);

            StartCoroutine(MoveAnim());
        }
    }

    IEnumerator MoveAnim()
    {
        // Taken from the current position, which is the resting spot again after each earlier
        // ResetToBeginning.
        avatarParent_TweenPos.from = avatarParent_TweenPos.transform.localPosition;
        avatarParent_TweenPos.PlayForward();

        yield return new WaitForSeconds(avatarParent_TweenPos.duration);

        // Outfits are rebound for the new currAvatar before the row snaps back to from, so the
        // centre again shows the chosen outfit and the carousel seems endless.
        SetUpAvatarParent(currAvatar);

        avatarParent_TweenPos.ResetToBeginning();

        isAnimating = false;
    }

    /// <summary>
    /// Child i shows outfit currAvatar - 2 + i, wrapped by one list length; with four outfits and
    /// currAvatar 0 the children show 2, 3, 0, 1, 2. The offset uses the currAvatar field.
    /// </summary>
    void SetUpAvatarParent(int currInt)
    {
        for (int i = 0; i < avatar_Parent.childCount; i++)
        {
            int index;
            if (currAvatar - 2 + i < 0)
                index = list_MathlingOutfits.Count + (currAvatar - 2 + i);
            else if (currAvatar - 2 + i >= list_MathlingOutfits.Count)
                index = (currAvatar - 2 + i) - list_MathlingOutfits.Count;
            else
                index = currAvatar - 2 + i;

            MathlingOutfit currentMathlingOutftit = list_MathlingOutfits[index];

            Hub_ChangeClothes.SetCharSprites(avatar_Parent.GetChild(i).GetComponent<ZapZapMulti_MathlingParts>(),
                    currentMathlingOutftit.arr_CurrentClothes,
                    currentMathlingOutftit.gender);
        }
    }

    public void PopUp_Submit_Open()
    {
        StartCoroutine(PopUp_Submit_Open_IEnum());
    }
    IEnumerator PopUp_Submit_Open_IEnum()
    {
        // The check runs inside the coroutine, so a blocked press starts a coroutine that ends at
        // once.
        if (!isAnimating)
        {
            isAnimating = true;

            // The pop-up mathling gets the centre outfit, so the player sees what is being
            // confirmed.
            Hub_ChangeClothes.SetCharSprites(popUpMathling,
                    list_MathlingOutfits[currAvatar].arr_CurrentClothes,
                    list_MathlingOutfits[currAvatar].gender);

            popUp_ConfirmAvatar.SetActive(true);
            popUp_ConfirmAvatar_TweenScale.PlayForward();
            yield return new WaitForSeconds(popUp_ConfirmAvatar_TweenScale.duration);

            isAnimating = false;
        }
    }

    public void PopUp_Submit_Close()
    {
        StartCoroutine(PopUp_Submit_Close_IEnum());
    }
    IEnumerator PopUp_Submit_Close_IEnum()
    {
        if (!isAnimating)
        {
            isAnimating = true;

            popUp_ConfirmAvatar_TweenScale.PlayReverse();
            yield return new WaitForSeconds(popUp_ConfirmAvatar_TweenScale.duration);
            // Deactivated only after the reverse scale has played, so the pop-up visibly shrinks
            // first.
            popUp_ConfirmAvatar.SetActive(false);

            isAnimating = false;
        }
    }

    public void SubmitAvatar()
    {
        StartCoroutine(SubmitAvatar_IEnum());
    }
    IEnumerator SubmitAvatar_IEnum()
    {
        // Both flags are claimed together, so another press before the request finishes is
        // ignored.
        if (Hub_GetAPI.isApiReady && !isAnimating)
        {
            Hub_GetAPI.isApiReady = false;
            isAnimating = true;

            circleBlocker_TweenScale.PlayReverse();
            yield return new WaitForSeconds(circleBlocker_TweenScale.duration);
            panel_Loading.SetActive(true);

            //send chosen avatar & clothes to account
            Hub_GetAPI.SubmitAvatar(list_MathlingOutfits[currAvatar].gender,
                    list_MathlingOutfits[currAvatar].arr_CurrentClothes,
                    avatar_Parent.GetChild(2).GetComponent<ZapZapMulti_MathlingParts>());
            // Sends the centre child's parts with the chosen outfit, then waits for Hub_GetAPI to
            // set isApiReady true again before the Hub scene loads.
            yield return new WaitUntil(() => Hub_GetAPI.isApiReady);

            panel_Loading.SetActive(false);
            SceneManager.LoadScene("Hub");
        }
    }

    void CloseGameMessageBox(GameMessageBox messageBox)
    {
        StartCoroutine(CloseGameMessageBox_IEnum());
    }
    /// <summary>
    /// Covers the screen with the blocker and loads the login scene; isAnimating is left set
    /// because the scene is replaced.
    /// </summary>
    IEnumerator CloseGameMessageBox_IEnum()
    {
        isAnimating = true;

        circleBlocker_TweenScale.PlayForward();
        yield return new WaitForSeconds(circleBlocker_TweenScale.duration);
        SceneManager.LoadScene("#newlogin");
    }
}

/// <summary>
/// Editable outfit entry: gender "M" picks the male clothes list in Hub_ChangeClothes and any other
/// value the female list, while arr_CurrentClothes holds part IDs routed by their prefixes.
/// </summary>
[System.Serializable]
public class MathlingOutfit
{
    public string gender;
    public string[] arr_CurrentClothes;
}
