/*
 * Runs coroutines for code without a MonoBehaviour: each call makes its own DontDestroyOnLoad
 * GameObject, so the work survives scene loads, and destroys that object once the coroutine ends.
 */
using UnityEngine;
using System.Collections;

public class Coroutiner
{
    public static Coroutine StartCoroutine(IEnumerator iterationResult)
    {
        GameObject coroutinerGameObject = new GameObject("Coroutiner");
        var coroutinerInstance = coroutinerGameObject.AddComponent(typeof(CoroutinerInstance)) as CoroutinerInstance;
        return coroutinerInstance.ProcessWork(iterationResult);
    }
}

public class CoroutinerInstance : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    public Coroutine ProcessWork(IEnumerator iterationResult)
    {
        return StartCoroutine(DestroyWhenComplete(iterationResult));
    }

    public IEnumerator DestroyWhenComplete(IEnumerator iterationResult)
    {
        // Waits for the wrapped routine to finish before the host object is destroyed.
        yield return StartCoroutine(iterationResult);
        Destroy(gameObject);
    }
}
