using UnityEngine;

public class UseMaxEnergyBooster : MonoBehaviour {

	public UILabel ItemCountlabel;
	public TweenScale selfscale;

	// Use this for initialization
	void Start () {
		// Booster count is stored per game code, e.g. code "ab" reads key "abmaxenergybooster".
		string code = PlayerPrefs.GetString("X-game-code");
		code += "maxenergybooster";
		ItemCountlabel.text = "x" + PlayerPrefs.GetInt(code);
	}

	public void openboosterpanel(){
		selfscale.PlayForward ();
	}

	public void usebooster(){
		string code = PlayerPrefs.GetString("X-game-code");
		code += "maxenergybooster";

		// The count never drops below zero; a missing key reads as 0, so there is nothing to use.
		if (PlayerPrefs.GetInt(code) <= 0) {
			return;
		}
		PlayerPrefs.SetInt(code , PlayerPrefs.GetInt(code) - 1);

		ItemCountlabel.text = "x" + PlayerPrefs.GetInt(code);
		PlayerPrefs.SetInt ("energyCurrent", 15);
	}

	public void cancel(){
		selfscale.PlayReverse ();
	}
	// Update is called once per frame
	void Update () {
	
	}
}
