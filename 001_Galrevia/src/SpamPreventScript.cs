/*
 * Blocks rapid repeat presses by disabling this object's BoxCollider and BoxCollider2D for half a
 * second after each release. Either collider may be absent, so each is null-checked both when
 * disabling and when re-enabling.
 */
using UnityEngine;
using System.Collections;

public class SpamPreventScript : MonoBehaviour
{
    BoxCollider box3d;
    BoxCollider2D box2d;
    // Use this for initialization
    void Start()
    {
        box3d = this.GetComponent<BoxCollider>();
        box2d = this.GetComponent<BoxCollider2D>();
    }

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
        }
        else
        {
            // Only the release starts the lockout; the press itself is left untouched.
            StartCoroutine(holdItRightThere());
        }
    }

    IEnumerator holdItRightThere()
    {
        if (box2d != null)
        {
            box2d.enabled = false;
        }
        if (box3d != null)
        {
            box3d.enabled = false;
        }

        yield return new WaitForSeconds(0.5f);

        if (box2d != null)
        {
            box2d.enabled = true;
        }
        if (box3d != null)
        {
            box3d.enabled = true;
        }
    }
}
