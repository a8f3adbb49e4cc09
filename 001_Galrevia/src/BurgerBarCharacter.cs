using UnityEngine;

/// <summary>
/// This is a thin wrapper over the character's Animator state names.
/// </summary>
public class BurgerBarCharacter : MonoBehaviour 
{
    [SerializeField] private Animator characterAnimator;                            //Reference to our own character's animator

    /// <summary>
    /// Animator.Play jumps straight to the named state, so each state name must exist on the
    /// default layer of the controller.
    /// </summary>
    public void PlayComingInAnimation()
    {
        characterAnimator.Play("BurgerBar_Character_ComeIn");                       //Character come in animation
    }

    public void PlayCorrectAnimation()
    {
        characterAnimator.Play("BurgerBar_Character_Right");                        //Play character correct animating
    }

    public void PlayWrongAnimation()
    {
        characterAnimator.Play("BurgerBar_Character_Wrong");                        //Play character wrong animating
    }
}
