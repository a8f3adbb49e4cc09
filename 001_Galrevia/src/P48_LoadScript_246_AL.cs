/*
 * Holds a load's mass and shows it as a gram label. On setup the object grows in. When it is
 * clicked (which first notifies the manager) or touches a "Ten"-tagged collider, it shrinks and is
 * destroyed.
 */
using UnityEngine;
using System.Collections;

public class P48_LoadScript_246_AL : MonoBehaviour {
		public int loadMass;
		public GameObject massLabelObject;
		public P48_GameManager_246_AL scriptManagerAL;

		void Start() {
		}
    void OnTriggerEnter2D(Collider2D in_collider) {
        if (in_collider.gameObject.tag == "Ten") {
            DestroyLoadObject();
        }
    }
    public void OnClickLoadObject() {
        scriptManagerAL.OnClickLoadObject(gameObject);
        DestroyLoadObject();
    }

    public void SetUpLoadObject(int in_mass, bool in_isBig) {
        loadMass = in_mass;
        massLabelObject.GetComponent<UILabel>().text = loadMass.ToString() + "g";
        // Starting at 0.1 makes the tween grow the object in: big loads reach full size, others
        // 0.7.
        gameObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f); 

        if (in_isBig) {
            TweenScale.Begin(gameObject, 0.2f, new Vector3(1f, 1f, 1f));
        }
        else {
            TweenScale.Begin(gameObject, 0.2f, new Vector3(0.7f, 0.7f, 1f));
        }
    }
    public void DestroyLoadObject() {
        StartCoroutine(StartDestroyLoad());
    }

    IEnumerator StartDestroyLoad() {
        TweenScale.Begin(this.gameObject, 0.3f, new Vector3(0.1f, 0.1f, 0.1f));
        // The 0.4 s wait outlasts the 0.3 s shrink tween, so the object is destroyed only after it
        // has finished shrinking.
        yield return new WaitForSeconds(0.4f);

        Destroy(this.gameObject);
    }
}
