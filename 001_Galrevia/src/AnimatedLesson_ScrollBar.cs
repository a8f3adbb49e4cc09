/*
 * Fades the scroll bar and toggles its collider. The panel starts fully transparent and the
 * tween's forward direction hides it, so Show plays the tween in reverse.
 */
using UnityEngine;

public class AnimatedLesson_ScrollBar : MonoBehaviour
{
    [SerializeField] private TweenAlpha tweenAlpha;
    [SerializeField] private Collider2D _collider;

    public void Start()
    {
        var panel = GetComponent<UIPanel>();
        panel.alpha = 0;
    }

    public void Show()
    {
        _collider.enabled = true;
        tweenAlpha.PlayReverse();
    }

    public void Hide()
    {
        _collider.enabled = false;
        tweenAlpha.PlayForward();
    }

    public void EnableScroll()
    {
        _collider.enabled = true;
    }

    public void DisableScroll()
    {
        _collider.enabled = false;
    }
}
