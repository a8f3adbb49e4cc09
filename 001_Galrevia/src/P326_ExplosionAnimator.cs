/*
 * Moves the explosion object to a world point and fires its Animator's Boom trigger; PlayParticle
 * starts the attached particle system.
 */
using UnityEngine;

public class P326_ExplosionAnimator : MonoBehaviour
{
    private Animator anim;
    private Transform mTrans;
    [SerializeField] private ParticleSystem explosionParticle;

    void Awake()
    {
        anim = GetComponent<Animator>();
        mTrans = transform;
    }

    private void PlayParticle()
    {
        explosionParticle.Play();
    }

    public void PlayExplosionAt(Vector3 worldPosition)
    {
        mTrans.position = worldPosition;
        anim.SetTrigger("Boom");
    }
}
