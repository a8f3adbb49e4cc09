/*
 * Points an on-screen arrow from a pivot toward a target sprite and shows a matching fruit icon
 * with a text label inside the arrow. SetUp picks the target and the icon once, and Update then
 * re-aims the arrow every frame. The arrow is hidden by zero scale while the static submitting
 * flag is set or the target is off screen, and it deactivates itself once the target object is
 * inactive.
 */
using UnityEngine;

public class CountingSnake_ArrowIndicator : MonoBehaviour
{
    public Camera cam;
    public GameObject pivot;
    public GameObject targetObject;
    public Transform fruits_Parent;
    public float distance;

    private void Update()
    {
        if (!GameManager_CountingSnake_AL.bool_Submitting)
        {
            if (base.transform.localScale != Vector3.one)
            {
                base.transform.localScale = Vector3.one;
            }
            if (this.targetObject.activeSelf)
            {
                if (this.targetObject.GetComponent<UI2DSprite>().isVisible)
                {
                    if (base.transform.localScale != Vector3.one)
                    {
                        base.transform.localScale = Vector3.one;
                    }
                    // Atan2 of the pivot-to-target vector gives radians, and 57.29578 converts
                    // them to degrees. A target straight above the pivot gives 90, and the extra
                    // 90 added below makes 180.
                    Vector3 vector = this.targetObject.transform.position - this.pivot.transform.position;
                    float angle = Mathf.Atan2(vector.y, vector.x) * 57.29578f;
                    base.transform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
                    base.transform.localEulerAngles += new Vector3(0f, 0f, 90f);
                    // Counter-rotates the icon holder so the fruit and its label stay upright
                    // while the arrow turns.
                    this.fruits_Parent.localEulerAngles = -base.transform.localEulerAngles;
                    return;
                }
                base.transform.localScale = Vector3.zero;
            }
            else
            {
                base.gameObject.SetActive(false);
                return;
            }
        }
        else
        {
            base.transform.localScale = Vector3.zero;
        }
    }

    /// <summary>
    /// Every child of fruits_Parent needs a UI2DSprite and a first child with a UILabel. Only
    /// children whose sprite matches spr stay active, and they get str as their text.
    /// </summary>
    public void SetUp(UI2DSprite spr, string str)
    {
        targetObject = spr.gameObject;
        transform.localScale = Vector3.one;
        transform.localEulerAngles = fruits_Parent.localEulerAngles = Vector3.zero;

        foreach (Transform tr in fruits_Parent)
        {
            if (tr.GetComponent<UI2DSprite>().sprite2D == spr.sprite2D)
            {
                tr.gameObject.SetActive(true);
                tr.GetChild(0).GetComponent<UILabel>().text = str;
            }
            else
            {
                tr.gameObject.SetActive(false);
            }
        }
    }
}
