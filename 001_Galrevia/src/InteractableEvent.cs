/*
 * Raises interactableUpdateEvent once per frame from Update, so subscribers share one per-frame
 * callback; Instance finds the scene object on first use and caches it.
 */
using System;
using UnityEngine;

public class InteractableEvent : MonoBehaviour
{
    static InteractableEvent _instance;

    public static InteractableEvent Instance
    {
        get
        {
            return _instance == null ? _instance = FindObjectOfType<InteractableEvent>() : _instance;
        }
    }

    //Event
    public Action interactableUpdateEvent;


    private void UpdateEvent()
    {
        if (interactableUpdateEvent != null)
        {
            interactableUpdateEvent();
        }
    }

    private void Update()
    {
        UpdateEvent();
    }
}
