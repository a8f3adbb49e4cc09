/*
 * Runs one dig-site tile: a sand sprite over a randomly chosen rock sprite, uncovered when the
 * player touches or clicks it. SetUpSandGridData arms the tile, and OnClickSandGrid then plays
 * smoke, lets Update shrink the sand fill and reports a fossil to the game manager.
 * ChangeGridToBlack refills the sand while tinting it black.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P35_SandGrid_210_AL : MonoBehaviour
{
    public int gridID;
    public int gridXID;
    public int gridYID;
    public bool isFossilUnderneth;   // this grid got fossil underneeth
    public bool isOpenSand;          // sand grid player clicked
    public bool isCleaningSand;      // sand is cleaning down process
    public bool isReturningSand;
    /// <summary>
    /// Shared by both Update animations and copied into the sand sprite's fill each frame; 1 means
    /// fully covered and 0 means cleared.
    /// </summary>
    public float sandFillAmount;
    public GameObject sandTopSpriteObject;
    public GameObject rockBottomSpriteObject;
    public GameObject smokeParticleObject;
    public P35_GameManager_210_AL gameManager210AL;
    /// <summary>
    /// Needs at least three entries, because SetUpSandGridData picks an index from 0 to 2.
    /// </summary>
    public Sprite[] rockSpriteArray = new Sprite[3];

    void Start()
    {
       
    }

    void Update()
    {
        if (isCleaningSand == true)
        {
            // At 3 units per second a full tile (1) clears in about a third of a second; the value
            // is not clamped, so the last frame can leave it slightly below 0.
            sandFillAmount -= Time.deltaTime * 3;
            sandTopSpriteObject.GetComponent<UI2DSprite>().fillAmount = sandFillAmount;
            if (sandFillAmount <= 0)
                isCleaningSand = false;
        }
        if (isReturningSand == true)
        {
            // At 5 units per second, refilling from 0 to 1 takes about 0.2 seconds.
            sandFillAmount += Time.deltaTime * 5;
            sandTopSpriteObject.GetComponent<UI2DSprite>().fillAmount = sandFillAmount;
            if (sandFillAmount >= 1)
                isReturningSand = false;
        }
    }

    void OnTriggerEnter2D(Collider2D in_collider)
    {
        if (in_collider.gameObject.tag == "Player")
        {
            OnClickSandGrid();
        }
    }

    public void OnClickSandGrid()
    {
        // Only the first touch or click after setup does anything, so the fossil is reported at
        // most once per setup.
        if (isOpenSand == false)
        {
            OnOffSmokeParticleObject(true);
            isOpenSand = true;
            isCleaningSand = true;
            if (isFossilUnderneth == true && gameManager210AL != null)
            {
                gameManager210AL.Found1FossilSandGrid();
            }
            // Disabling the collider stops further trigger events until SetUpSandGridData turns it
            // back on.
            OnOffBoxCollider(false);
        }
    }

    public void SetUpSandGridData(bool in_isFossilUnderneth)
    {
        // The integer overload excludes the upper bound, so the index is 0, 1 or 2.
        int rockIndex = UnityEngine.Random.Range(0, 3);
        rockBottomSpriteObject.GetComponent<UI2DSprite>().sprite2D = rockSpriteArray[rockIndex];
        rockBottomSpriteObject.GetComponent<UI2DSprite>().color = Color.white;
        sandTopSpriteObject.GetComponent<UI2DSprite>().color = Color.white;
        sandTopSpriteObject.GetComponent<UI2DSprite>().fillAmount = 1;
        sandFillAmount = 1;
        isFossilUnderneth = in_isFossilUnderneth;
        isCleaningSand = false;
        isReturningSand = false;
        isOpenSand = false;                                 //to make player know this grid can clicked again.
        OnOffBoxCollider(true);
    }

    public void OnOffBoxCollider(bool in_isOnOff)
    {
        gameObject.GetComponent<BoxCollider2D>().enabled = in_isOnOff;
    }

    public void ChangeGridToBlack()
    {
        // The sand refills from its current amount while the tween darkens it over one second.
        isReturningSand = true;
        TweenColor.Begin(sandTopSpriteObject, 1, Color.black);
    }

    public void OnOffSmokeParticleObject(bool in_isOnOff)
    {       
        if(in_isOnOff==true)
        StartCoroutine(StartSmokeParticleAnimation());
        else
        {
            smokeParticleObject.SetActive(false);
        }
    }

    IEnumerator StartSmokeParticleAnimation()
    {
        smokeParticleObject.SetActive(true);
        smokeParticleObject.GetComponent<ParticleSystem>().Play();
        // The smoke plays for five seconds before it is stopped and hidden.
        yield return new WaitForSeconds(5);
        smokeParticleObject.GetComponent<ParticleSystem>().Stop();
        smokeParticleObject.SetActive(false);
    }
}
