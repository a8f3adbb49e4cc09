/*
 * Shows one number string on its label.
 */
using UnityEngine;

public class P325_DataSlot : MonoBehaviour
{
    [SerializeField] UILabel label;

    public void SetData(string number)
    {
        label.text = number;
    }
}
