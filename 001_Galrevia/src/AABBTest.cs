/*
 * Each frame it sizes a zero-depth box to a sprite's width and height around anObject's position,
 * taken relative to this transform and passed through TransformBounds. It then tests the box
 * against main-camera frustum planes captured once in Start, turning the sprite red on a hit and
 * white otherwise.
 */
using UnityEngine;
using Galrevia.TransformExtensions;

public class AABBTest : MonoBehaviour
{
	public GameObject anObject;

	private Camera cam;
	private Plane[] planes;
	public Bounds bounds;
	public Bounds worldBounds;
	public UI2DSprite sprite;

	void Start ()
	{
		this.cam = Camera.main;
		this.planes = GeometryUtility.CalculateFrustumPlanes (this.cam);
		this.sprite = this.anObject.GetComponent<UI2DSprite> ();
	}

	void Update ()
	{
		this.bounds.center = transform.InverseTransformPoint (anObject.transform.position);
		this.bounds.size = new Vector3 (this.sprite.width, this.sprite.height, 0);
		worldBounds = transform.TransformBounds (bounds);

		if(GeometryUtility.TestPlanesAABB(planes, worldBounds)) {
			this.sprite.color = Color.red;
			Debug.Log (anObject.name + " has been detected!");
		} else {
			Debug.Log ("Nothing has been detected");
			this.sprite.color = Color.white;
		}
	}
}
