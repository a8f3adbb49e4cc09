/*
 * RotateLoad sets a target y angle and raises the shared RotateOnLoadBool on ObjectRecorder. While
 * that flag is set, each Update eases the y angle toward the target and keeps x and z. The flag is
 * never cleared here.
 */
using UnityEngine;

public class OnLoadPlanetsRotaion : MonoBehaviour {

    /// <summary>
    /// rotY starts at 0 until RotateLoad sets it.
    /// </summary>
    private float rotY;
    public float rotationalVelocity = 0.0002f;

    private Transform uIManager;
    private ObjectRecorder objr;


    private void Awake()
    {
        uIManager = GameObject.FindGameObjectWithTag(Tagger.uImanager).transform;
        objr = uIManager.GetComponent<ObjectRecorder>();
    }

    // Update is called once per frame
    void Update () {

        if (objr.RotateOnLoadBool)
        {

            float angle;
            // LerpAngle takes the shorter way around 360 degrees. With the default velocity at 60
            // fps, t is about 0.0000033, so each frame covers a very small fraction of the
            // remaining angle.
            angle = Mathf.LerpAngle(transform.rotation.eulerAngles.y, rotY, rotationalVelocity * Time.deltaTime);

            transform.eulerAngles =
                new Vector3(transform.rotation.eulerAngles.x,
                                    angle,
                                    transform.rotation.eulerAngles.z);


        }

	}

    public void RotateLoad(float rotYVal)
    {

        objr.RotateOnLoadBool = true;
        rotY = rotYVal;

    }
}
