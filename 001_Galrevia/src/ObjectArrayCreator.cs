/*
 * At Start, spawns copies of a prefab in a row along local X under this object, spaced
 * objectDistance apart and shifted by the alignment and positionOffset. It can then mark the whole
 * hierarchy static and static-batch it.
 */
using UnityEngine;

public class ObjectArrayCreator : MonoBehaviour {

    [SerializeField]
    private GameObject objectReference;

    [SerializeField]
    private int numberOfObjects;

    [SerializeField]
    private float objectDistance;

    [SerializeField]
    private AlignmentTypes alignmentType = AlignmentTypes.RIGHT;

    [SerializeField]
    private Vector3 positionOffset;

    [SerializeField]
    private bool isStatic = true;

    private Transform thisTransform;

    public enum AlignmentTypes { LEFT, MIDDLE, RIGHT }

    private void Awake () {
        thisTransform = transform;
    }

    private void Start () {
        Vector3 startingPosition = Vector3.zero;

        // With 4 objects 2 apart, LEFT places them at -8, -6, -4, -2, MIDDLE at -4, -2, 0, 2, and
        // RIGHT at 0, 2, 4, 6, before positionOffset is added.
        if (alignmentType == AlignmentTypes.LEFT) {
            startingPosition = new Vector3 (-(numberOfObjects * objectDistance), 0f, 0f);
        } else if (alignmentType == AlignmentTypes.MIDDLE) {
            startingPosition = new Vector3 (-(numberOfObjects * objectDistance) * 0.5f, 0f, 0f);
        }

        Vector3 offsetPosition = positionOffset + startingPosition;
        for (int i = 0; i < numberOfObjects; i++) {
            GameObject go = Instantiate (objectReference);
            go.name = objectReference.name + "_" + i;
            // Passing false keeps the copy's local values, so the localPosition set below is
            // measured from this object.
            go.transform.SetParent (thisTransform, false);
            go.transform.localPosition = offsetPosition + new Vector3 (objectDistance * i, 0f, 0f);
        }

        if (isStatic) {
            // GetComponentsInChildren also returns this object's own transform, so the root is
            // marked static as well; after batching, these objects are meant to stay in place.
            Transform[] objectsTransform = this.gameObject.GetComponentsInChildren<Transform> ();
            foreach (Transform objectTransform in objectsTransform) {
                objectTransform.gameObject.isStatic = true;
            }
            StaticBatchingUtility.Combine (this.gameObject);
        }
    }
}
