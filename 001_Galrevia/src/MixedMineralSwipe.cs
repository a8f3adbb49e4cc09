/*
 * On release, a swipe right of defaultx adds one to the integer in targetlabel, up to 16, and a
 * swipe left subtracts one, down to 0; the object then returns to defaultx.
 */
using UnityEngine;

public class MixedMineralSwipe : MonoBehaviour
{
    public UILabel targetlabel;

    /// <summary>
    /// Never assigned, so it stays 0 and the resting x position is 0.
    /// </summary>
    private int defaultx;

    private void Start()
    {

    }

    private void OnPress(bool isPressed)
    {
        if (isPressed == false)
        {
            if (transform.localPosition.x > defaultx)
            {
                // int.Parse throws if the label text is not an integer.
                targetlabel.text = (int.Parse(targetlabel.text) + 1).ToString();
                if (int.Parse(targetlabel.text) >= 16)
                    targetlabel.text = 16.ToString();
            }
            if (transform.localPosition.x < defaultx)
            {
                targetlabel.text = (int.Parse(targetlabel.text) - 1).ToString();
                if (int.Parse(targetlabel.text) <= 0)
                    targetlabel.text = 0.ToString();
            }

            transform.localPosition = new Vector3(defaultx, transform.localPosition.y, 0);
        }

    }

    // Update is called once per frame
    private void Update()
    {

    }            
}
