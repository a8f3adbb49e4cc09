/*
 * Lays a list of sprites end to end along local x and scrolls them as one looping strip. Setting
 * position lays them out again, shifts each by the position modulo the strip's total width, and
 * moves any sprite that leaves the strip to its other end. Awake and inspector edits reset the
 * position to zero.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class SpriteCycle : MonoBehaviour {
    public List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();

    private float totalWidth = 1f;

    [Range(0f, 1f)]
    public float offset = 0f;

    private float mPosition = 0f;
    public float position
    {
        get
        {
            return mPosition;
        }

        set
        {
            float sx = transform.localScale.x;

            mPosition = value;

            // Dividing by a positive x scale turns the value into local units; a zero or negative
            // scale leaves it as given.
            if (sx > 0f)
            {
                mPosition /= sx;
            }

            Vector3 newLocalPos = Vector3.zero;
            totalWidth = 0f;

            for (int i = 0; i < spriteRenderers.Count; ++i)
            {
                SpriteRenderer sr = spriteRenderers[i];

                if (sr && sr.sprite)
                {

                    sr.transform.localPosition = newLocalPos;
                    newLocalPos.x += sr.sprite.bounds.size.x;
                    totalWidth += sr.sprite.bounds.size.x;
                }
            }

            // The remainder keeps the sign of mPosition. For example, sprites 2 and 3 wide give
            // totalWidth 5, so position 7 gives wrap 2 and position -3 gives wrap -3.
            float wrap = mPosition % totalWidth;

            for (int i = 0; i < spriteRenderers.Count; ++i)
            {
                SpriteRenderer sr = spriteRenderers[i];

                if (sr && sr.sprite)
                {
                    Vector3 p = sr.transform.localPosition;

                    p += Vector3.right * wrap;

                    // Trace with wrap -3: the first sprite moves from 0 to -3, which is at or past
                    // its own width of 2, so it jumps to 2. The second sprite moves from 2 to -1
                    // and stays. The strip still spans -1 to 4 without gaps.
                    if (p.x <= -sr.sprite.bounds.size.x)
                    {
                        p.x += totalWidth;
                    }
                    else if (p.x > totalWidth)
                    {
                        p.x -= totalWidth;
                    }

                    // Offset slides the whole strip left by that fraction of its width.
                    p.x -= offset * totalWidth;

                    sr.transform.localPosition = p;
                }
            }
        }
    }

    void Awake()
    {
        position = 0f;
    }

    void OnValidate()
    {
        position = 0f;
    }
}
