/*
 * Writes systemName into the label registered in ObjectRecorder.GetSystemNameLabel each time this
 * object is enabled; Awake caches that label first.
 */
using UnityEngine;

public class UpdateLabelWithSystemName : MonoBehaviour
{
    GameObject uIManager;
    UILabel uILable;
    GameObject label;
    ObjectRecorder oRecorder;


    public string systemName = "Enter System Name Here!";

    void Awake() {
        if (uIManager == null) {
            // Looks the manager up by object name, not tag, using the Tagger.uImanager string.
            uIManager = GameObject.Find(Tagger.uImanager);
        }

        oRecorder = uIManager.GetComponent<ObjectRecorder>();
        label = oRecorder.GetSystemNameLabel;
        uILable = label.GetComponent<UILabel>();

    }

    void OnEnable() {
        uILable.text = systemName;
    }


}
