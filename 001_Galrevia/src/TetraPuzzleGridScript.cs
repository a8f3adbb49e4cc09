/*
 * Models one board cell: its ID, numeric value and occupied status, shown through a label and a
 * tinted sprite. ResetGrid frees the cell. SetAsPrefix or SetPlacedPuzzleData occupy it and switch
 * its collider off. When isNew or isAL is set, an occupied cell also shows an airship sprite that
 * the game manager picks from the cell's value. DisplayAirship reveals that sprite, and
 * AirshipFlying or AirshipDropping animate it away.
 */
using UnityEngine;

public class TetraPuzzleGridScript : MonoBehaviour
{
    /// <summary>
    /// isNew or isAL turns on airship sprite handling; isAL alone also turns on the placement
    /// particles.
    /// </summary>
    public bool isOld;
    public bool isNew;
    public bool isAL;

    public enum GridStatus
    {
        IS_OCCUPIED,       // in use
        NOT_OCCUPIED            // Not in use
    }
    public GridStatus currentGridStatus;
    
    public GameObject gridValueLabel;
    /// <summary>
    /// This holds the latest object tagged Three to enter, so a later entrant replaces an earlier
    /// one. It is cleared only when that same object leaves.
    /// </summary>
    public GameObject collidedObject;
    public int gridID;
    public int gridValue;

    public GameObject airshipSpriteObject;
    public ParticleSystem slotInParticle;
    public P22_GameManager_195 gameManager195;
    public P22_GameManager_195_AL gameManager195AL;
    UI2DSprite airshipSpriteClass = new UI2DSprite();

    // Start is called before the first frame update
    void Start()
    {
        if(isNew || isAL)
        {
            airshipSpriteClass = airshipSpriteObject.GetComponent<UI2DSprite>();
        }
        
        if (isAL)
        {
            // The particles are stopped at start so they do not run until SetPlacedPuzzleData
            // plays them.
            slotInParticle.Stop();
        }
            
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D in_collider)
    {
        if (in_collider.gameObject.tag == "Three")
        {
            collidedObject = in_collider.gameObject;
        }
    }

    private void OnTriggerExit2D(Collider2D in_collider)
    {
        if (in_collider.gameObject.tag == "Three" && in_collider.gameObject == collidedObject)
        {
            collidedObject = null;
        }
    }

    public void ResetGrid(int in_gridID)
    {
        currentGridStatus = GridStatus.NOT_OCCUPIED;
        gridID = in_gridID;
        gridValue = -1;
        ClearValueLabel();
        OnOffGridSprite(false);
        // The collider is back on, so pieces can detect this free cell again.
        OnOffCollider(true);

        if (isNew || isAL)
        {
            ResetAirshipSprite();
        }
    }

    public void SetAsPrefix(string in_value, Color in_prefixColor)
    {
        // int.Parse throws on text that is not a whole number. The label shows the string as
        // passed, so "07" stores 7 but displays 07.
        gridValue = int.Parse(in_value);
        gridValueLabel.GetComponent<UILabel>().text = in_value;
        currentGridStatus = GridStatus.IS_OCCUPIED;
        this.gameObject.GetComponent<UI2DSprite>().color = in_prefixColor;
        OnOffGridSprite(true);
        // With its collider disabled, an occupied cell raises no trigger events, so a dragged
        // piece cannot count it.
        OnOffCollider(false);

        if (isNew || isAL)
        {
            // This must follow the gridValue assignment, because the sprite is chosen from that
            // value.
            SetUpAirshipSprite();
        }
    }

    public void SetPlacedPuzzleData(int in_value, Color in_puzzleColor)
    {
        gridValue = in_value;
        gridValueLabel.GetComponent<UILabel>().text = in_value.ToString();
        currentGridStatus = GridStatus.IS_OCCUPIED;
        this.gameObject.GetComponent<UI2DSprite>().color = in_puzzleColor;
        OnOffGridSprite(true);
        OnOffCollider(false);

        if (isNew || isAL)
        {
            SetUpAirshipSprite();
        }

        if (isAL)
        {
            slotInParticle.Play();
        }
    }

    public void OnOffCollider(bool in_isOnOff)
    {
        this.gameObject.GetComponent<BoxCollider2D>().enabled = in_isOnOff;
    }

    public void OnOffGridSprite(bool in_isOn)
    {
        this.gameObject.GetComponent<UI2DSprite>().enabled = in_isOn;
    }

    public void ClearValueLabel()
    {
        // Alpha is restored here because DisplayAirship fades the label to 0.
        gridValueLabel.GetComponent<UILabel>().alpha = 1;
        gridValueLabel.GetComponent<UILabel>().text = string.Empty;
    }

    private void ResetAirshipSprite()
    {
        airshipSpriteClass.alpha = 0;
        airshipSpriteObject.transform.localPosition = Vector3.zero;
    }

    private void SetUpAirshipSprite()
    {
        if (isNew)
        {
            airshipSpriteClass.sprite2D = gameManager195.ReturnAirshipSprite(gridValue);
        }
        else if (isAL)
        {
            airshipSpriteClass.sprite2D = gameManager195AL.ReturnAirshipSprite(gridValue);
        }
        airshipSpriteClass.MakePixelPerfect();
        // The sprite stays at half alpha until DisplayAirship tweens it to full.
        airshipSpriteClass.alpha = 0.5f;
    }

    public void DisplayAirship()
    {
        TweenAlpha.Begin(gridValueLabel, 0.2f, 0, 0);
        TweenAlpha.Begin(airshipSpriteObject, 0.5f, 1, 0).method = UITweener.Method.BounceIn;
    }

    public void AirshipFlying()
    {
        float timing = Random.Range(2f, 4f);
        float randomHorizontal = Random.Range(-1300f, 1300f);
        float randomVertical = Random.Range(-1500f, 1500f);

        // With ints, Random.Range excludes the upper bound, so randInt is 0 to 3 and picks the
        // top, bottom, left or right edge at ±2000. For example, 2 sends the airship to (-2000,
        // randomVertical) over 2 to 4 seconds.
        int randInt = Random.Range(0, 4);

        if (randInt == 0)
        {
            TweenPosition.Begin(airshipSpriteObject, timing, new Vector3(randomHorizontal, 2000, 0)).method = UITweener.Method.EaseInOut;
        }
        else if (randInt == 1)
        {
            TweenPosition.Begin(airshipSpriteObject, timing, new Vector3(randomHorizontal, -2000, 0)).method = UITweener.Method.EaseInOut;
        }
        else if (randInt == 2)
        {
            TweenPosition.Begin(airshipSpriteObject, timing, new Vector3(-2000, randomVertical, 0)).method = UITweener.Method.EaseInOut;
        }
        else if (randInt == 3)
        {
            TweenPosition.Begin(airshipSpriteObject, timing, new Vector3(2000, randomVertical, 0)).method = UITweener.Method.EaseInOut;
        }
    }

    public void AirshipDropping()
    {
        // The airship falls to y -800 over one second, drifting up to 100 units sideways.
        TweenPosition.Begin(airshipSpriteObject, 1, new Vector3(Random.Range(-100f, 100f), -800, 0)).method = UITweener.Method.BounceIn;
    }
}
