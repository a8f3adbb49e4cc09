/*
 * Records this GameObject in ObjectRecorder.GetSystemNameLabel during Awake;
 * UpdateLabelWithSystemName reads its UILabel from there.
 */
using UnityEngine;

public class SelfRegistrar : MonoBehaviour {

    public GameObject uIManager;
    public ObjectRecorder orecorder;

    void Awake() {
        if (uIManager == null) {
            uIManager = GameObject.FindGameObjectWithTag(Tagger.uImanager);
        }

        orecorder = uIManager.GetComponent<ObjectRecorder>();
        orecorder.GetSystemNameLabel = gameObject;

    }

}
