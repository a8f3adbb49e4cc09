/*
 * Turns the Animator on or off on whichever object is passed in, so one instance can serve many
 * objects.
 */
using UnityEngine;

public class Sushi_AnimatorOnOff : MonoBehaviour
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
