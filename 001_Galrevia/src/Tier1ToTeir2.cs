/*
 * Switches the visible tier-2 panel through ActivationManageTier1. Awake records tier2Object as
 * the current item, and a click hides the manager's current item before showing and recording this
 * one, so clicking the already current item still leaves it shown.
 */
using UnityEngine;

public class Tier1ToTeir2 : MonoBehaviour {

    public GameObject tier2Object;
    public GameObject uIManager;

    public ActivationManageTier1 activMgr;    

    void Awake() {
        if (uIManager == null) {
            uIManager = GameObject.FindGameObjectWithTag(Tagger.uImanager);
        }

        activMgr = uIManager.GetComponent<ActivationManageTier1>();
        activMgr.SelfRegisteration = tier2Object;

    }

    void OnClick() {

        //Deactivate the current item
        activMgr.DeactivateCurrentItem();

        //Activate the current item
        tier2Object.SetActive(true);

        //Set self
        activMgr.SelfRegisteration = tier2Object;

    }
}
