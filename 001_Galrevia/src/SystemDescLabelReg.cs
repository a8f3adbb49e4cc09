/*
 * Finds the UI manager by tag when none is assigned and caches its ObjectRecorder in orecorder.
 */
using UnityEngine;

public class SystemDescLabelReg : MonoBehaviour
{
    public Transform uIManager;
    public ObjectRecorder orecorder;

    void Awake() {

        if(uIManager == null) {
            uIManager = GameObject.FindGameObjectWithTag(Tagger.uImanager).transform;
        }

        orecorder = uIManager.GetComponent<ObjectRecorder>();

    }
}
