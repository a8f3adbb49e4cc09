/*
 * Attaches the first fish named Fish1 to Fish5 that touches this hook. It stops that fish's
 * position tween, parents the fish to the hook at a fixed local pose, turns the matching manager
 * label and sets that fish's hooked flag on the manager. It also disables manager input. The local
 * hooked flag, cleared in Start, makes every later collision do nothing until it is cleared again.
 */
using UnityEngine;

public class fishinghook_proto : MonoBehaviour {
	public GameManager_P279_Proto manager;
	/// <summary>
	/// Public, so it can be changed from outside; while it is true, every collision is ignored.
	/// </summary>
	public bool hooked;
	void Start(){
		hooked = false;
	}
	void OnCollisionEnter2D(Collision2D coll){
		if (coll.gameObject.name == "Fish1" && hooked == false) {
			manager.fish1hooked = true;
			coll.gameObject.GetComponent<TweenPosition> ().enabled = false;
			// Parenting makes the fish follow the hook, and the local position and rotation set
			// next are measured relative to the hook.
			coll.gameObject.transform.parent = this.gameObject.transform;
			coll.gameObject.transform.localPosition = new Vector3(10,-263,0);
			coll.gameObject.transform.localRotation = Quaternion.Euler(0,0,-90);
			manager.label1.transform.localRotation = Quaternion.Euler (0, 0, 90);
			manager.input = false;
			hooked = true;
		}
		if (coll.gameObject.name == "Fish2" && hooked == false) {
			manager.fish2hooked = true;
			coll.gameObject.GetComponent<TweenPosition> ().enabled = false;
			coll.gameObject.transform.parent = this.gameObject.transform;
			// Even-numbered fish use this mirrored pose, offset (-18,-239) at +90 degrees, while
			// odd-numbered fish use (10,-263) at -90 degrees.
			coll.gameObject.transform.localPosition = new Vector3(-18,-239,0);
			coll.gameObject.transform.localRotation = Quaternion.Euler(0,0,90);
			manager.label2.transform.localRotation = Quaternion.Euler (0, 0, -90);
			manager.input = false;
			hooked = true;
		}
		if (coll.gameObject.name == "Fish3" && hooked == false) {
			manager.fish3hooked = true;
			coll.gameObject.GetComponent<TweenPosition> ().enabled = false;
			coll.gameObject.transform.parent = this.gameObject.transform;
			coll.gameObject.transform.localPosition = new Vector3(10,-263,0);
			coll.gameObject.transform.localRotation = Quaternion.Euler(0,0,-90);
			manager.label3.transform.localRotation = Quaternion.Euler (0, 0, 90);
			manager.input = false;
			hooked = true;
		}
		if (coll.gameObject.name == "Fish4" && hooked == false) {
			manager.fish4hooked = true;
			coll.gameObject.GetComponent<TweenPosition> ().enabled = false;
			coll.gameObject.transform.parent = this.gameObject.transform;
			coll.gameObject.transform.localPosition = new Vector3(-18,-239,0);
			coll.gameObject.transform.localRotation = Quaternion.Euler(0,0,90);
			manager.label4.transform.localRotation = Quaternion.Euler (0, 0, -90);
			manager.input = false;
			hooked = true;
		}
		if (coll.gameObject.name == "Fish5" && hooked == false) {
			manager.fish5hooked = true;
			coll.gameObject.GetComponent<TweenPosition> ().enabled = false;
			coll.gameObject.transform.parent = this.gameObject.transform;
			coll.gameObject.transform.localPosition = new Vector3(10,-263,0);
			coll.gameObject.transform.localRotation = Quaternion.Euler(0,0,-90);
			manager.label5.transform.localRotation = Quaternion.Euler (0, 0, 90);
			manager.input = false;
			hooked = true;
		}
	}

	void Update(){
	}
}
