/*
 * Registers this transform as ObjectRecorder.VideoDescBox in Awake, takes the slot back in Start
 * if another object replaced it, then hides itself until ScrollButtonUI2 shows it.
 */
using UnityEngine;

public class VidDescBoxSelfReg : MonoBehaviour
{
    public Transform uImanager;
    ObjectRecorder objr;
    // Start is called before the first frame update
    void Awake()
    {
        uImanager = GameObject.FindGameObjectWithTag(Tagger.uImanager).transform;
        objr = uImanager.GetComponent<ObjectRecorder>();
        objr.VideoDescBox = transform;

    }

    private void Start() {
        if(objr.VideoDescBox != transform) {
            objr.VideoDescBox = transform;
        }

        gameObject.SetActive(false);
    }
}
