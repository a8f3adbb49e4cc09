/*
 * Stores RectTransform layout values, namely anchor minimum and maximum, pivot, local position and
 * size delta, as inspector fields beside a private RectTransform reference.
 */
using UnityEngine;

public class WebGLSetRectTransfromPivot : MonoBehaviour
{
	private RectTransform rectT;

	[SerializeField]
	private Vector2 anchorsMin;
	[SerializeField]
	private Vector2 anchorsMax;
	[SerializeField]
	private Vector2 pivot;
	[SerializeField]
	private Vector2 localPosition;
	[SerializeField]
	private Vector2 sizeDelta;

}
