using UnityEngine;

/// <summary>
/// Moves a highlight sprite onto the current topic button and hides it when there is none.
/// </summary>
public class T2Highlighter : MonoBehaviour
{

    public Transform uiManager;
    ObjectRecorder objr;
    // Start is called before the first frame update
    void Start()
    {
        uiManager = GameObject.FindGameObjectWithTag(Tagger.uImanager).transform;
        objr = uiManager.GetComponent<ObjectRecorder>();
    }

    // Update is called once per frame
    void Update()
    {
        if(objr.CurrentT2Btn != null) {
            transform.GetComponent<UI2DSprite>().enabled = true;
            transform.position = objr.CurrentT2Btn.position;
        }
        else {
            transform.GetComponent<UI2DSprite>().enabled = false;
        }

    }
}
