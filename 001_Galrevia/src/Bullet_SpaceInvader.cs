/*
 * Drives one missile: Fly moves it by speed each frame until it is hit, a trigger contact with an
 * object named "Enemy Spaceship" swaps the missile for an explosion and raises bulletHitEvent, and
 * ResetBullet returns it to its start position ready to fly again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bullet_SpaceInvader : MonoBehaviour
{
    public ParticleSystem explosionEffect;
    public GameObject missileObject;
    public GameObject flameObject;
    public Vector3 resetPosition;
    public Vector3 speed;

    public bool isHit;

    public System.Action bulletHitEvent;

    public void ResetBullet()
    {
        explosionEffect.gameObject.SetActive(false);
        isHit = false;
        transform.localPosition = resetPosition;
        flameObject.SetActive(false);
        missileObject.SetActive(true);
    }

    public void Fly()
    {
        flameObject.SetActive(true);
        StartCoroutine(RunFly());
    }

    private IEnumerator RunFly()
    {
        while (!isHit)
        {
            transform.localPosition += speed * Time.deltaTime;
            yield return null;
        }
    }

    public void PlayExplosion()
    {
        // Setting isHit ends the RunFly loop at its next frame check.
        isHit = true;
        missileObject.SetActive(false);
        explosionEffect.gameObject.SetActive(true);
        explosionEffect.Play();

        if (bulletHitEvent != null)
        {
            bulletHitEvent();
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.name == "Enemy Spaceship")
        {
            PlayExplosion();
        }
    }
}
