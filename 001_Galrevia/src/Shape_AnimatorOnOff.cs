/*
 * Same toggle as AnimatorOnOff: it enables or disables the Animator on obj, which must have an
 * Animator.
 */
using UnityEngine;

public class Shape_AnimatorOnOff : MonoBehaviour
{

    public void Animator_On(GameObject obj)
    {
        obj.GetComponent<Animator>().enabled = true;
    }
    public void Animator_Off(GameObject obj)
    {
        obj.GetComponent<Animator>().enabled = false;
    }

}
