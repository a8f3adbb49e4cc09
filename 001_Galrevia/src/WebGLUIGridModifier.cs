/*
 * Pairs a private UIGrid reference with a cell width value set in the inspector.
 */
using UnityEngine;

public class WebGLUIGridModifier : MonoBehaviour
{
	private UIGrid uiGrid;
	[SerializeField]
	private float cellWidth;
}
