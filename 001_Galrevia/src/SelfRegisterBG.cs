/*
 * Registers this transform as ObjectRecorder.BackgroundT in Awake and again in Start, so it stays
 * recorded even if another background registered in between.
 */
using UnityEngine;

public class SelfRegisterBG : MonoBehaviour
{
    public GameObject uIManager;

    public ObjectRecorder objr;

    private void Awake() {
        if(uIManager == null) {
            uIManager = GameObject.FindGameObjectWithTag(Tagger.uImanager);
        }

        objr = uIManager.GetComponent<ObjectRecorder>();

        objr.BackgroundT = transform;
    }
    // Start is called before the first frame update
    void Start()
    {
        objr.BackgroundT = transform;
    }

}
