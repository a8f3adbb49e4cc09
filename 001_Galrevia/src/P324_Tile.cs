/*
 * Shows one character on its label and reads the label text back as tileCharacter.
 */
using UnityEngine;

public class P324_Tile : MonoBehaviour
{
    [SerializeField] UILabel charLabel;

    public string tileCharacter
    {
        get
        {
            return charLabel.text;
        }
    }

    public void SetData(char c)
    {
        charLabel.text = c.ToString();
    }
}
