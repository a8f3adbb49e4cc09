/*
 * Fades a digit label by its vertical distance from an anchor, measured as a fraction of the
 * anchor's world y.
 */
using UnityEngine;

public class recomposerscrollnumber : MonoBehaviour
{
	private UILabel selflabel;
	public float alpha;
	public bool test = false;
	public GameObject anchor;

	void Start ()
	{
		selflabel = this.GetComponent<UILabel> ();
		Debug.Log(this.transform.position.y);
	}
	
	void Update () 
	{
		alpha = Mathf.Abs((this.transform.position.y - anchor.transform.position.y)/ anchor.transform.position.y);
		
		alpha = 1-alpha;

		// Four cubings raise the value to the 81st power, so a 1% offset leaves alpha near 0.44
		// and the fade is steep.
		alpha = Mathf.Pow(alpha,3);
		alpha = Mathf.Pow(alpha,3);
		alpha = Mathf.Pow(alpha,3);
		alpha = Mathf.Pow(alpha,3);

		if(test)
		{
		
			alpha -= 1;
			alpha = Mathf.Pow(alpha,3);
			alpha += 1;

			alpha -= 1;
			alpha = Mathf.Pow(alpha,3);
			alpha += 1;

			alpha -= 1;
			alpha = Mathf.Pow(alpha,3);
			alpha += 1;

			alpha -= 1;
			alpha = Mathf.Pow(alpha,3);
			alpha += 1;

			alpha -= 1;
			alpha = Mathf.Pow(alpha,3);
			alpha += 1;
		}
		selflabel.alpha = alpha;
		 
	}
}
