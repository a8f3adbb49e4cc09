/*
 * Scrolls a row of background pieces as an endless strip. Start lays the pieces out from a start
 * position, each shifted by one more offset than the last. After that, the game manager moves them
 * by raising its update event, which runs UpdateMovement, and its speed event, which sets the
 * multiplier. Both handlers are added in OnEnable and removed in OnDisable, and only when a
 * manager instance exists. A piece that passes the reset x is placed one offset after the piece
 * before it in the list, so the strip wraps around without gaps.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackgroundScrolling_ChooChooDelivery : MonoBehaviour
{
    public List<GameObject> backgroundList;

    [SerializeField]
    private Vector3 backgroundStartPosition;
    [SerializeField]
    private Vector3 backgroundOffset;
    [SerializeField]
    private Vector3 scrollingSpeed;
    [SerializeField]
    private Vector3 positionToReset;

    public bool isScrolling;
    public float speedMultiplier = 1f;
    /// <summary>
    /// Divisor for the extra x nudge given to the first piece when it wraps. For example, a speed x
    /// of -100 gives a nudge of -2.
    /// </summary>
    private float resetOffsetFromSpeed = 50f;

    private void Start()
    {
        for (int i = 0; i < backgroundList.Count; i++)
        {
            // Example: a start of (0,0,0) and an offset of (20,0,0) put the pieces at x 0, 20 and
            // 40.
            backgroundList[i].transform.localPosition = backgroundStartPosition + (backgroundOffset * i);
        }
    }

    private void OnEnable()
    {
        if(GameManager_ChooChooDelivery_Old.Instance != null)
        {
            GameManager_ChooChooDelivery_Old.Instance.backgroundSpeedEvent += setSpeedMultipler;
            GameManager_ChooChooDelivery_Old.Instance.backgroundUpdateEvent += UpdateMovement;
        }
    }

    private void OnDisable()
    {
        if (GameManager_ChooChooDelivery_Old.Instance != null)
        {
            GameManager_ChooChooDelivery_Old.Instance.backgroundSpeedEvent -= setSpeedMultipler;
            GameManager_ChooChooDelivery_Old.Instance.backgroundUpdateEvent -= UpdateMovement;
        }
    }

    public void UpdateMovement()
    {
        if (isScrolling)
        {
            for (int i = 0; i < backgroundList.Count; i++)
            {
                Vector3 pos = backgroundList[i].transform.localPosition;
                pos += scrollingSpeed * Time.deltaTime * speedMultiplier;

                // Only x is compared, so pieces are recycled once they scroll past the reset point
                // toward lower x.
                if(pos.x < positionToReset.x)
                {
                    int offsetIndex = 0;
                    // Piece 0 is placed after the last piece, which has not moved yet this frame.
                    // The nudge of scrollingSpeed.x / 50 equals one frame's movement only at 50
                    // frames per second with a multiplier of 1.
                    if(i - 1 < 0)
                    {
                        offsetIndex = backgroundList.Count - 1;
                        pos = backgroundList[offsetIndex].transform.localPosition + backgroundOffset;
                        pos += new Vector3(scrollingSpeed.x / resetOffsetFromSpeed, 0f, 0f);
                    }
                    else
                    {
                        // Every other piece follows its predecessor, which was already moved
                        // earlier in this loop, so it needs no nudge.
                        offsetIndex = i - 1;
                        pos = backgroundList[offsetIndex].transform.localPosition + backgroundOffset;
                    }
                }

                backgroundList[i].transform.localPosition = pos;
            }
        }
    }

    public void setSpeedMultipler(float speed)
    {
        speedMultiplier = speed;
    }

    public void enableScrolling(bool enable)
    {
        isScrolling = enable;
    }
}
