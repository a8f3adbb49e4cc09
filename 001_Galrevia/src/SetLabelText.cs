/*
 * Sets the text of the UILabel on this same GameObject.
 */
using UnityEngine;

public class SetLabelText : MonoBehaviour
{

    public void SetLabelTxt(string txt) {
        GetComponent<UILabel>().text = txt;
    }
}
