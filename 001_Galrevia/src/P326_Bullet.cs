/*
 * Flies a shot outward from its parent's origin while it is active and reports the outcome.
 * Entering any trigger collider hides the shot, then either passes the owning asteroid to
 * onHitAsteroid or raises onMiss. Activating it through SpawnBullet runs OnEnable, which restarts
 * the flight, and a flight that ends without touching anything also raises onMiss.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


public class P326_Bullet : MonoBehaviour
{
    [Serializable]
    public class HitAsteroidEvent : UnityEvent<P326_Asteroid> { }

    private IEnumerator moveRoutine;

    public HitAsteroidEvent onHitAsteroid = new HitAsteroidEvent();
    public UnityEvent onMiss = new UnityEvent();

    private void OnTriggerEnter(Collider other)
    {
        gameObject.SetActive(false);

        // The search runs up from the touched collider, so a hit on an asteroid's child collider
        // still counts.
        P326_Asteroid asteroid = other.GetComponentInParent<P326_Asteroid>();

        if (asteroid)
        {
            StopCoroutine(moveRoutine);
            gameObject.SetActive(false);

            Debug.Log("HIT SOMETHING");
            onHitAsteroid.Invoke(asteroid);
        }
        else
        {
            onMiss.Invoke();
        }
    }

    void OnEnable()
    {
        moveRoutine = Move();
        StartCoroutine(Move());
    }

    public void SpawnBullet()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// The loop runs for about one second, while time drops from 4 to 3, so the position fraction
    /// only reaches 0.25, about y = 500. At 0.5 s the fraction is 0.125 and y = 250, and the scale
    /// is 0.5 as it shrinks from 1 to 0.
    /// </summary>
    IEnumerator Move()
    {
        float baseTime = 4;
        float time = baseTime;
        float timeRan = 0;
        var endPoint = Vector3.up * 2000;
        while (timeRan < 1f)
        {
            time -= Time.deltaTime;
            timeRan += Time.deltaTime;
            transform.localPosition = Vector3.Lerp(Vector3.zero, endPoint, 1 - (time/baseTime));
            transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, 1 - timeRan);
            yield return 0;
        }
        gameObject.SetActive(false);
        onMiss.Invoke();
        Debug.Log("STILL ACTIVE AFTER 1 SEC, BYE!");
    }
}
