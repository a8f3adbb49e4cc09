/*
 * A wagon that hands itself to the game manager when clicked. If it is clickable and a manager
 * exists, it moves the manager's shared cargo group under its parent at cargoPosition. It also
 * passes its animator, registers itself as the current cargo, and asks the manager to spawn small
 * cargo. Its helpers toggle its direct children, one cargo object chosen by index, and a pulsing
 * scale tween.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class Cargo_ChooChooDelivery : MonoBehaviour
{
    public Vector3 cargoPosition;
    public Transform parent;
    public bool isClickable;

    public GameObject[] cargos;

    public Animator cargoAnimator;

    public void SetChildStatus(bool enable)
    {
        List<Transform> children = new List<Transform>();
        // GetComponentsInChildren with true also returns inactive objects, this object itself and
        // deeper descendants. The parent check keeps only the direct children.
        children.AddRange(GetComponentsInChildren<Transform>(true).Where(x => x.parent == transform).ToList());
        foreach (Transform child in children)
        {
            child.gameObject.SetActive(enable);
        }
    }

    public void SetCargoColorAndStatus(bool enable, int index)
    {
        cargos[index].SetActive(enable);
    }

    public void EnableTweenScale(bool enable)
    {
        TweenScale tweenScale = GetComponent<TweenScale>();
        // Disabling always stops the tween. Enabling is ignored unless the wagon is clickable.
        if (!enable)
        {
             tweenScale.enabled = false;
            return;
        }

        if (!isClickable)
        {
            return;
        }
        tweenScale.enabled = true;
        tweenScale.PlayForward();
    }

    public void OpenCargo()
    {
        if (isClickable && GameManager_ChooChooDelivery_Old.Instance != null)
        {
            // The group, animator and current cargo are all assigned before SpawnSmallCargo is
            // called.
            GameManager_ChooChooDelivery_Old.Instance.cargoGroup.transform.parent = parent;
            GameManager_ChooChooDelivery_Old.Instance.cargoGroup.transform.localPosition = cargoPosition;
            GameManager_ChooChooDelivery_Old.Instance.cargoGroupAnimator = cargoAnimator;
            GameManager_ChooChooDelivery_Old.Instance.currentCargo = this;

            GameManager_ChooChooDelivery_Old.Instance.SpawnSmallCargo();
        }
    }
}
