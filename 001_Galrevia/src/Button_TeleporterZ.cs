/*
 * Binds a click delegate to this object's UIButton, passing this component as its first parameter.
 */
using UnityEngine;

public class Button_TeleporterZ : MonoBehaviour 
{
    public UIButton button;
    public string currentValue;

    public void Initialize(EventDelegate del)
    {
        button = GetComponent<UIButton>();
        del.parameters[0].value = this;
        button.onClick.Add(del);
    }
}
