/*
 * Button holding one answer string, shown on its label and read back through character.
 */
using UnityEngine;

public class P337_SolutionButton : MonoBehaviour 
{
	public UILabel label;

	string _character;
	public string character
	{
		get
		{
			return _character;
		}
	}

	public void SetData (string s)
	{
		_character = s;
		label.text = s;
	}
}
