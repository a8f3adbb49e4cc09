/*
 * Plays short staged walks for a suspect and a police character between a door point and an
 * airship point, toggling which view sprite is visible. Start caches both points' local positions,
 * and every walk and reset method moves the object relative to them. Each Play method hides the
 * sprites, shows one view and starts a coroutine that chains TweenPosition and TweenScale with
 * waits. Walking in ends at the door with scale shrunk to zero, and walking out scales back to one
 * before moving to the airship.
 */
using UnityEngine;
using System.Collections;

/// 触发时播放供玩家看到的动画
/// 假装走动以及到出现的屏幕内的过场动画
public class P57_CharacterScript : MonoBehaviour
{
    public GameObject frontViewSpriteObject;
    public GameObject sideViewSpriteObject;
    public GameObject backViewSpriteObject;
    public GameObject wrongPersonSpriteObject;


    public GameObject doorPoint;
    public GameObject airshipPoint;

    /// <summary>
    /// These stay at Vector3.zero until Start runs, so a Play or Reset call made before Start moves
    /// toward the origin.
    /// </summary>
    private Vector3 doorPosition;
    private Vector3 airshipPosition;

    // Use this for initialization
    void Start ()
    {
        doorPosition = doorPoint.transform.localPosition;
        airshipPosition = airshipPoint.transform.localPosition;
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    /// <summary>
    /// Passing false leaves wrongPersonSpriteObject as it is; every police method passes false.
    /// </summary>
    public void OffAllSprites(bool in_isSuspect)
    {
        frontViewSpriteObject.SetActive(false);
        sideViewSpriteObject.SetActive(false);
        backViewSpriteObject.SetActive(false);

        if (in_isSuspect)
        {
            wrongPersonSpriteObject.SetActive(false);
        }
    }

    public void ResetSuspectOutScreen()
    {
        // The fixed x of -1100 keeps the door's y, so the tween to doorPosition has no vertical
        // drift when the door's z is 0.
        gameObject.transform.localPosition = new Vector3(-1100, doorPosition.y, 0);
        gameObject.transform.localScale = new Vector3(1, 1, 1);
    }

    public void PlaySuspectWalkIntoBuilding(float in_delay)
    {
        StartCoroutine(StartSuspectWalkInBuildingAnimation(in_delay));
    }

    public void PlaySuspectWalkOutBuilding(bool in_isCorrect, float in_delay)
    {
        OffAllSprites(true);
        gameObject.transform.localPosition = doorPosition;

        // When in_isCorrect is false, this method turns on no sprite, because OffAllSprites(true)
        // has hidden all four.
        if(in_isCorrect)
        {
            frontViewSpriteObject.SetActive(true);
        }

        StartCoroutine(StartSuspectCaptureAnimation(in_delay));
    }

    IEnumerator StartSuspectWalkInBuildingAnimation(float in_delay)
    {
        OffAllSprites(true);
        sideViewSpriteObject.SetActive(true);

        yield return new WaitForSeconds(in_delay);

        TweenPosition.Begin(gameObject, 1f, doorPosition);

        // This wait matches the 1-second position tween, so the back view appears only once the
        // character reaches the door.
        yield return new WaitForSeconds(1f);

        OffAllSprites(true);
        backViewSpriteObject.SetActive(true);
        TweenScale.Begin(gameObject, 0.5f, Vector3.zero);
    }

    IEnumerator StartSuspectCaptureAnimation(float in_delay)
    {
        yield return new WaitForSeconds(in_delay);

        TweenScale.Begin(gameObject, 0.5f, new Vector3(1, 1, 1));

        // The 0.8 seconds cover the 0.5-second scale-up plus a 0.3-second pause before the move to
        // the airship.
        yield return new WaitForSeconds(0.8f);

        TweenPosition.Begin(gameObject, 1, airshipPosition);
    }

    public void ResetPoliceOutScreen()
    {
        gameObject.transform.localPosition = airshipPosition;
        gameObject.transform.localScale = new Vector3(1, 1, 1);

        OffAllSprites(false);
    }

    public void PlayPoliceWalkIntoBuilding(float in_delay)
    {
        OffAllSprites(false);
        // The police walk in showing the back view for the whole walk, while the suspect uses the
        // side view until reaching the door.
        backViewSpriteObject.SetActive(true);
        StartCoroutine(StartPoliceWalkInBuildingAnimation(in_delay));
    }

    public void PlayPoliceWalkOutBuilding()
    {
        OffAllSprites(false);
        gameObject.transform.localPosition = doorPosition;
        frontViewSpriteObject.SetActive(true);
        StartCoroutine(StartPoliceCaptureAnimation());
    }

    IEnumerator StartPoliceWalkInBuildingAnimation(float in_delay)
    {
        yield return new WaitForSeconds(in_delay);
        TweenPosition.Begin(gameObject, 1f, doorPosition);
        yield return new WaitForSeconds(1f);
        // This ends at scale zero, and StartPoliceCaptureAnimation later grows it back to one.
        TweenScale.Begin(gameObject, 0.5f, Vector3.zero);
    }

    IEnumerator StartPoliceCaptureAnimation()
    {
        TweenScale.Begin(gameObject, 0.5f, new Vector3(1, 1, 1));
        yield return new WaitForSeconds(0.8f);
        TweenPosition.Begin(gameObject, 1, airshipPosition);
    }
}
