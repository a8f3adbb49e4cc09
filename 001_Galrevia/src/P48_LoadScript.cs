/*
 * Drives one spawned load: its label shows its mass, it grows in when set up, and it shrinks and
 * destroys itself when clicked, when reset by the manager, or when it touches an object tagged
 * "Ten".
 */
using UnityEngine;
using System.Collections;

public class P48_LoadScript : MonoBehaviour {

	public int loadMass;
	public GameObject massLabelObject;

	public P48_GameManager_246 scriptManager;

	void Start () {
		
	}

	void OnTriggerEnter2D (Collider2D in_collider){
		if (in_collider.gameObject.tag == "Ten") {
			DestroyLoadObject ();
		}
	}

	public void OnClickLoadObject (){
		scriptManager.OnClickLoadObject (this.gameObject);
		DestroyLoadObject ();

	}



	public void SetUpLoadObject  (int in_mass, bool in_isBig){
		loadMass = in_mass;
		// Always suffixed with g, so a 2kg tap shows as 2000g.
		massLabelObject.GetComponent<UILabel> ().text = loadMass.ToString () + "g";
		this.gameObject.transform.localScale = new Vector3 (0.1f, 0.1f, 0.1f);

		if (in_isBig) {
			TweenScale.Begin (this.gameObject, 0.2f, new Vector3 (1.0f, 1.0f, 1.0f));
		} else {
			TweenScale.Begin (this.gameObject, 0.2f, new Vector3 (0.7f, 0.7f, 1.0f));
		}

	}

	public void DestroyLoadObject (){
		StartCoroutine (StartDestroyLoad ());
	}

	/// <summary>
	/// The 0.4 second wait lets the 0.3 second shrink finish before the object is destroyed.
	/// </summary>
	IEnumerator StartDestroyLoad (){
		TweenScale.Begin (this.gameObject, 0.3f, new Vector3 (0.1f, 0.1f, 0.1f));
		yield return new WaitForSeconds (0.4f);
		Destroy (this.gameObject);
	}

}
