using UnityEngine;

public class Fishproto : MonoBehaviour {
public GameManager_P279_Proto manager;
public UILabel fishlabel;
public TweenScale twscale;

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Acts on release only; the label text must parse as an integer or int.Parse throws.
	/// </summary>
	void OnPress(bool isPressed)
	{
		if(!isPressed)
		{
			manager.OnClickFish(int.Parse(fishlabel.text));
			twscale.ResetToBeginning();
			twscale.PlayForward();
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
