/*
 * Every frame, copies the world position of target onto this object, whose own Transform is cached
 * in Awake.
 */
using UnityEngine;
using NM.Extensions;

public class FollowTransform : MonoBehaviour
{
    public Transform target;

    Transform tr;

    private void Awake()
    {
        tr = transform;
    }

    void Update()
    {
        tr.position = target.position;
    }
}
