/*
 * Records this object's local position when it wakes and later restores it, re-enabling the
 * collision object and resetting the sprite's offset and tint to white.
 */
using UnityEngine;

public class CaseObject_DatalienMission : MonoBehaviour
{
    public UI2DSprite spriteRenderer;
    public GameObject collision;
    [HideInInspector]
    public Vector3 startPosition;

    public void ReturnToStartPosition()
    {
        base.transform.localPosition = startPosition;
        collision.SetActive(true);
        spriteRenderer.transform.localPosition = Vector3.zero;
        spriteRenderer.color = Color.white;
    }

    void Awake()
    {
        // Captured only once, so each later reset returns to this position.
        startPosition = base.transform.localPosition;
        Debug.Log(gameObject.name + ": " + startPosition);
    }
}
