/*
 * Moves one background layer by speed times frame time times speedModifier on each UpdateMovement.
 * Once its x drops below resetPos, the layer jumps right by horizontalLength times
 * backgroundNumber, so the layers loop.
 */
using UnityEngine;

public class BackgroundScroller_ChooChooDelivery : MonoBehaviour {
	[SerializeField]
	float horizontalLength;
	[SerializeField]
	Vector3 speed;
	[SerializeField]
	int backgroundNumber;
	[SerializeField]
	float resetPos;
	public float speedModifier;

	public void UpdateMovement(){
		transform.localPosition += speed * Time.deltaTime * speedModifier;
		if (transform.localPosition.x < resetPos){
			RepositionBackground();
		}
	}

	void RepositionBackground(){
		var offsetPosition = new Vector2(horizontalLength * backgroundNumber, 0);
		transform.localPosition = (Vector2) transform.localPosition + offsetPosition;
	}
}
