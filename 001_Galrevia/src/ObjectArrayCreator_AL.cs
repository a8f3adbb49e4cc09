/*
 * Spawns a row of copies of a prefab under this object at start, spaced evenly along local X, then
 * optionally marks the whole hierarchy static and static-batches it.
 */
using UnityEngine;

public class ObjectArrayCreator_AL : MonoBehaviour
{

    public enum AlignmentTypes
    {
        LEFT,
        MIDDLE,
        RIGHT
    }

    [SerializeField]
    AlignmentTypes alignmentType = AlignmentTypes.RIGHT;

    [SerializeField]
    GameObject objectReference;

    [SerializeField]
    int numberOfObjects;

    [SerializeField]
    float objectDistance;

    [SerializeField]
    Vector3 positionOffset;

    [SerializeField]
    bool isStatic = true;

    Transform thisTransform;

    void Awake()
    {
        thisTransform = transform;
    }

    // Use this for initialization
    void Start()
    {
        Vector3 baseOffset = Vector3.zero;

        if (alignmentType == AlignmentTypes.LEFT)
        {
            // LEFT shifts the row back by its full length: with 4 objects 2 apart the offset is
            // -8, giving X positions -8, -6, -4, -2 before positionOffset is added.
            baseOffset = new Vector3(-numberOfObjects * objectDistance, 0, 0);
        }
        else if (alignmentType == AlignmentTypes.MIDDLE)
        {
            // MIDDLE shifts by half the length, so 4 objects 2 apart sit at -4, -2, 0, 2; RIGHT
            // keeps a zero offset, so the row starts at the origin and runs along +X.
            baseOffset = new Vector3(-numberOfObjects * objectDistance * 0.5f, 0, 0);
        }

        Vector3 posOffset = positionOffset + baseOffset;

        for (int i = 0; i < numberOfObjects; i++)
        {
            GameObject go = Instantiate<GameObject>(objectReference);
            go.name = objectReference.name + "_" + i;
            go.transform.SetParent(thisTransform, false);
            go.transform.localPosition = posOffset + new Vector3(objectDistance * i, 0, 0);
        }

        if (isStatic)
        {
            Transform[] allChildren = gameObject.GetComponentsInChildren<Transform>();
            foreach (var c in allChildren)
            {
                c.gameObject.isStatic = true;
            }

            StaticBatchingUtility.Combine(gameObject);
        }
    }

}
