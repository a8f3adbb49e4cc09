/*
 * Scatters numberOfObj copies of a prefab under a container at random positions, rotations and
 * uniform scales, then moves each one every frame by its own vertical speed and respawns it once
 * it falls below a border. Start builds the set through Initialize, and Update advances it through
 * UpdateMovement; the two share gameObjectList, speeds and sizes, read by the same index i.
 */
using System.Collections.Generic;
using UnityEngine;

public class AsteroidSpawner_SpaceInvader : MonoBehaviour
{
    public GameObject container;
    public GameObject obj;

    public int numberOfObj;
    public List<GameObject> gameObjectList;

    public float minRandomX;
    public float maxRandomX;

    public float minRandomY;
    public float maxRandomY;

    public float minSize;
    public float maxSize;

    public float speedMin;
    public float speedMax;
    public List<Vector3> speeds;
    public List<Vector3> sizes;

    public Vector3 resetBorder;

    public void Initialize()
    {
        // Only the object list is rebuilt here; speeds and sizes are appended to, so entry i of
        // each list belongs to the same spawned object.
        gameObjectList = new List<GameObject>();
        for (int i = 0; i < numberOfObj; i++)
        {
            GameObject newObject = NGUITools.AddChild(container, obj);

            float posRandomX = Random.Range(minRandomX, maxRandomX);
            float posRandomY = Random.Range(minRandomY, maxRandomY);

            newObject.transform.localPosition = new Vector3(posRandomX, posRandomY, 0);

            // Only the y component is random, so objects move straight along the container's
            // vertical axis.
            Vector3 speed = new Vector3(0, Random.Range(speedMin, speedMax), 0);

            float sizeRandom = Random.Range(minSize, maxSize);
            // One random value goes on all three axes; 0.8 gives scale (0.8, 0.8, 0.8), so the
            // shape is never stretched.
            Vector3 size = new Vector3(sizeRandom, sizeRandom, sizeRandom);

            Vector3 rotation = new Vector3(0, 0, Random.Range(0f, 360f));
            newObject.transform.localRotation = Quaternion.Euler(rotation);
            newObject.transform.localScale = size;

            sizes.Add(size);
            speeds.Add(speed);

            gameObjectList.Add(newObject);
        }
    }

    public void UpdateMovement()
    {
        for (int i = 0; i < gameObjectList.Count; i++)
        {
            var currentObj = gameObjectList[i];
            // Movement is scaled by frame time: a speed of (0, -120, 0) at 0.02 s per frame moves
            // the object 2.4 units that frame.
            currentObj.transform.localPosition += speeds[i] * Time.deltaTime;

            // Only the y of resetBorder is compared; the object is reused with fresh values rather
            // than destroyed, so the count stays fixed.
            if (currentObj.transform.localPosition.y < resetBorder.y)
            {
                float posRandomX = Random.Range(minRandomX, maxRandomX);
                float posRandomY = Random.Range(minRandomY, maxRandomY);

                currentObj.transform.localPosition = new Vector3(posRandomX, posRandomY, 0);

                speeds[i] = new Vector3(0, Random.Range(speedMin, speedMax), 0);

                float sizeRandom = Random.Range(minSize, maxSize);
                sizes[i] = new Vector3(sizeRandom, sizeRandom, sizeRandom);

                Vector3 rotation = new Vector3(0, 0, Random.Range(0f, 360f));
                currentObj.transform.localRotation = Quaternion.Euler(rotation);

                currentObj.transform.localScale = sizes[i];
            }
        }
    }

    void Start()
    {
        Initialize();
    }

    // Update is called once per frame
    void Update()
    {
        UpdateMovement();
    }
}
