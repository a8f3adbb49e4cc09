/*
 * Per-object culling driver called by DynamicOcclusionCullingManager: onCameraSetup, then onStart
 * once, then onUpdate repeatedly. onStart builds a zero-depth box from the serialized offset,
 * width and height, prepares the rule list and Initializes each rule. When no rules are assigned
 * it falls back to the rules on this object. onUpdate rebuilds the box unless isStatic, asks the
 * camera whether it sees the box, and calls BecomeVisible or BecomeInvisible on every rule.
 */
using Galrevia.CameraExtensions;
using Galrevia.TransformExtensions;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class DynamicOcclusionCulling : MonoBehaviour
{
	[Header("Editor view only")]
	[SerializeField]
	private Color gizmoColor = Color.red;

	private Bounds bounds;

	[SerializeField]
	private Camera mainCamera;

	[SerializeField]
	private Vector3 position;
	[SerializeField]
	private float width;
	[SerializeField]
	private float height;

	[SerializeField]
	private List<OcllusionCullingRule> rules;
	[SerializeField]
	private bool isStatic;

	//Hidden value.
	protected Transform parent;

	/// <summary>
	/// A camera assigned in the Inspector takes priority; the supplied camera only fills an empty
	/// slot.
	/// </summary>
	public void onCameraSetup(Camera cam)
	{
		if (this.mainCamera == null) {
			this.mainCamera = cam;
		}
	}

	public void onStart()
	{
		this.parent = transform;
		this.bounds = GetBoundsData (transform,  this.position, this.width, this.height);
		
		if (rules.Count > 0) {
			// Null slots are dropped first, so a list holding only nulls counts as empty and
			// triggers the fallback below.
			rules.RemoveAll (rule => rule == null);
		}

		if(rules.Count <= 0) {
			var rs = parent.GetComponents<OcllusionCullingRule> ();
			var length = rs.Length;

			if (length > 0) {
				rules = new List<OcllusionCullingRule> ();

				for (int i = 0; i < length; i++) {
					rules.Add(rs[i]);
				}
			}
			else {
				// With no rules anywhere, nothing is Initialized and onUpdate loops over an empty
				// list.
				return;
			}
		}

		for (int i = 0; i < this.rules.Count; i++) {
			this.rules [i].Initialize (this.parent);
		}
	}

	private Bounds GetBoundsData(Transform trans, Vector3 position, float w, float h)
	{
		// The box has zero depth. Offset (1,0,0) from (0,0,5) with w 4 and h 2 gives world centre
		// (1,0,5), taken into local space before TransformBounds, and size (4,2,0).
		Bounds bounds = new Bounds(trans.InverseTransformPoint(trans.position + position), new Vector3(w, h, 0));
		return trans.TransformBounds (bounds);
	}

	public void onUpdate()
	{
		// When isStatic, the box from onStart is reused, so moving the object later does not move
		// the test area.
		if (!this.isStatic) {
			this.bounds = GetBoundsData (transform, this.position, this.width, this.height);
		}

		for (int i = 0; i < rules.Count; i++) {
			if(this.mainCamera.IsVisibleByCamera (this.bounds)) {
				this.rules [i].BecomeVisible ();
			} else {
				this.rules [i].BecomeInvisible ();
			}
		}
	}

	void OnDrawGizmos()
	{
		Bounds bounds = GetBoundsData (transform,  this.position, this.width, this.height);
		Gizmos.color = gizmoColor;
		Gizmos.DrawWireCube (bounds.center, bounds.size);
	}
}
