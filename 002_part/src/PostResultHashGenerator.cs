/*
 * When submit is clicked, this logs a random value from GameUtilZap and the hash GameUtilZap
 * computes from the input text with that same value.
 */
using UnityEngine;
using UnityEngine.UI;

public class PostResultHashGenerator : MonoBehaviour {
	[SerializeField] InputField gameResultInput;

	public void ClickToSubmit () {
		string random = GameUtilZap.GetPostResultRandom();
		Debug.Log("Random = " + random);
		Debug.Log("Hash = " + GameUtilZap.GetPostResultHash(this.gameResultInput.text, random));
	}
}
