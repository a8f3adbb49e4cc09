/*
 * Lets animation events call NotifyAnimationEvent with an index that picks which delegate in
 * OnNotifyList runs; EVENT_NAME holds that method's name.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationEventNotifier : MonoBehaviour
{

    public static string EVENT_NAME = "NotifyAnimationEvent";

    public delegate void NotifyEvent();
    public List<NotifyEvent> OnNotifyList;

    public void NotifyAnimationEvent(int index)
    {
        // Null entries are skipped; an index outside the list throws.
        if (OnNotifyList[index] != null)
        {
            OnNotifyList[index]();
        }
    }
}
