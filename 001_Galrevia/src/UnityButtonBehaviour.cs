/*
 * While the pointer is held down on the required Button, the icon parent moves 10 units down. On
 * release it returns to the local origin, so the icon's resting position is assumed to be (0,0,0).
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(UnityEngine.UI.Button))]
public class UnityButtonBehaviour : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

    public RectTransform iconParent;

    void Start()
    {

    }

    void Update()
    {

    }

    public void OnPointerDown(PointerEventData eventData)
    {
        iconParent.localPosition = new Vector3(0, -10, 0);
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        iconParent.localPosition = new Vector3(0, 0, 0);
    }
}
