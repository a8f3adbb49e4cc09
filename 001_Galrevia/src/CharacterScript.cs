using UnityEngine;

/// <summary>
/// The player's character on the kindergarten planet map: child 0 is the girl model and child 1 the
/// boy model. The map sets its state, and the shown model's animator plays the state's animation.
/// </summary>
public class CharacterScript : MonoBehaviour
{
    public enum CharacterState
    {
        IDLE,
        WALKING,
        DENY
    }

    public CharacterState charState = CharacterState.IDLE;

    private bool isMale;
    private CharacterState playedState;
    private bool hasPlayedState;

    /// <summary>
    /// True picks the boy model, false the girl model.
    /// </summary>
    public void setGender(bool in_isMale)
    {
        isMale = in_isMale;
        hasPlayedState = false;
    }

    void Update()
    {
        if (hasPlayedState && playedState == charState)
        {
            return;
        }

        Animator animator = transform.GetChild(isMale ? 1 : 0).GetComponent<Animator>();
        if (animator != null)
        {
            animator.Play(charState.ToString());
        }

        playedState = charState;
        hasPlayedState = true;
    }
}
