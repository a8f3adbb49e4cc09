/*
 * Grows the enemy laser by adding speed to its scale each frame, starting from ResetLaser's scale,
 * until a trigger contact with an object named "Player Spaceship" hides the beam, plays the
 * explosion and raises lasertHitEvent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Laser_SpaceInvader : MonoBehaviour
{
    public GameObject laserObject;
    public ParticleSystem explosionEffect;
    /// <summary>
    /// The zero y scale gives the beam no length along that axis when reset.
    /// </summary>
    public Vector3 resetScale = new Vector3(1f, 0f, 1f);
    public Vector3 speed;

    public bool isHit;

    public System.Action lasertHitEvent;

    public void ResetLaser()
    {
        isHit = false;
        transform.localScale= resetScale;
        laserObject.SetActive(true);
    }

    private IEnumerator RunShoot()
    {
        while (!isHit)
        {
            transform.localScale += speed * Time.deltaTime;
            yield return null;
        }
    }

    public void ShootLaser()
    {
        StartCoroutine(RunShoot());
    }

    private void PlayExplosion()
    {
        isHit = true;
        laserObject.SetActive(false);
        explosionEffect.Play();

        if (lasertHitEvent !=null)
        {
            lasertHitEvent();
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.name== "Player Spaceship")
        {
            PlayExplosion();
        }
    }
}
