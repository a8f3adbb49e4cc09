/*
 * Plays the planets ring's TweenScale forward from the from value. The ring and description
 * container are taken from ObjectRecorder in Start, so they must be registered before then.
 */
using UnityEngine;

public class TweenPlanetsRing : MonoBehaviour
{
    public Transform planetsRing;

    public Transform dBox;
    Transform uiManager;
    ObjectRecorder objr;

    TweenScale ts;

    public bool flag;
    public Vector3 from = new Vector3(1,1,1);
    public Vector3 toBig= new Vector3(1.1f,1.1f,1.1f);
    public Vector3 toZero = new Vector3(0, 0, 0);

    // Start is called before the first frame update
    void Start()
    {
        flag = false;
        uiManager = GameObject.FindGameObjectWithTag(Tagger.uImanager).transform;
        objr = uiManager.GetComponent<ObjectRecorder>();
        planetsRing = objr.PlanetsRing;
        dBox = objr.PlanetDescContainer;
        ts = planetsRing.GetComponent<TweenScale>();
    }

    public void PlayPlanetsTweener() {
        // flag is cleared in Start, so the first call after Start only sets it and each later call
        // plays the tween.
        if (flag) {
            ts.from = from;
            ts.PlayForward();
        }
        else {
            flag = true;
        }
    }
}
