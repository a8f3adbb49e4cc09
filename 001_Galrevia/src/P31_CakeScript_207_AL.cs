/*
 * Drives one piece of a cake-decorating screen: a parent cake, its slices, a dragged topping or a
 * topping button. A parent cake collects its child slices with InitializeCakeSlices, and each
 * slice finds its own collider widget and topping sprites. A slice is emptied with InitializeGrid
 * and filled with SetUpTopping, and clicks on it go to the game manager. A dragged topping
 * remembers the slice it overlaps through its trigger callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class P31_CakeScript_207_AL : MonoBehaviour
{
    public bool isCircle;
    public bool isRectangle;
    public P31_GameManager_207_AL gameManager207AL;

    [Header("Dragged Topping")]
    public bool isDraggedTopping;
    public GameObject collidedCakePieces;

    [Header("Cake Parent")]
    public bool isParentCake;

    [Header("Cake Slices")]
    public bool isCakeSlides;
    public bool isPanelClipping;
    public List<P31_CakeScript_207_AL> cakeSlicesScriptList = new List<P31_CakeScript_207_AL>();



    public bool isOccupied;
    public bool isBoxCollider;

    public GameObject toppingSpriteParent;
    public UI2DSprite[] toppingSpriteObjectArray;
    public GameObject colliderWidget;

    public P31_GameManager_207_AL.ToppingType currentToppyingType;

    [Header("Buttons")]
    public P31_GameManager_207_AL.ToppingType buttonToppyingType;

    void Start ()
    {
        
    }
    



    void OnTriggerEnter2D (Collider2D in_collider)
    {
        // Only colliders tagged "Ten" count. The parent of that collider object is stored, not the
        // collider itself.
        if(in_collider.gameObject.tag == "Ten")
        {
            collidedCakePieces = in_collider.gameObject.transform.parent.gameObject;
        }
    }

    void OnTriggerExit2D (Collider2D in_collider)
    {
        
    }

    /// <summary>
    /// Clearing this keeps a later drop from reusing a piece the topping no longer touches.
    /// </summary>
    public void ResetCollidedCakePieces ()
    {
        collidedCakePieces = null;
    }
    public List<P31_CakeScript_207_AL> InitializeCakeSlices (int in_slicesAmount)
    {
        // Clearing first keeps repeated calls from adding the same slices twice.
        cakeSlicesScriptList.Clear();

        P31_CakeScript_207_AL[] cakeSlicesScriptArray;
        cakeSlicesScriptArray = gameObject.GetComponentsInChildren<P31_CakeScript_207_AL>();

        foreach (P31_CakeScript_207_AL cakeSliceScript in cakeSlicesScriptArray)
        {
            // GetComponentsInChildren also returns this object's own script, so the tag check also
            // decides whether the parent itself is counted.
            if(cakeSliceScript.gameObject.tag == "Respawn")
            {
                cakeSlicesScriptList.Add(cakeSliceScript);

                cakeSliceScript.InitializeObjectReferences ();
            }


        }

        // A wrong count is only logged and the list is still returned. For example, 6 found
        // against 8 requested returns 6 slices.
        if(cakeSlicesScriptList.Count == in_slicesAmount)
        {
        }
        else
        {
            Debug.Log("error references, initializing cake slices: " + this.gameObject.name + ", detected amount: " + cakeSlicesScriptList.Count);
        }

        return cakeSlicesScriptList;

    }

    public void OnClickPieces ()
    {
        gameManager207AL.PutIngredientOnCake(this.gameObject);

    }

    /// <summary>
    /// InitializeObjectReferences must have run first, because toppingSpriteParent and
    /// colliderWidget are used here without a null check.
    /// </summary>
    public void InitializeGrid()
    {
        OnOffToppingParent (false);

        currentToppyingType = P31_GameManager_207_AL.ToppingType.NONE;
        isOccupied = false;



        OnOffCollider (true);


    }

    public void SetUpTopping(Sprite in_toppingSprite, P31_GameManager_207_AL.ToppingType in_currentToppingType)
    {
        foreach (UI2DSprite toppingSpriteObject in toppingSpriteObjectArray) 
        {
            toppingSpriteObject.sprite2D = in_toppingSprite;
            toppingSpriteObject.MakePixelPerfect ();

            // Setting the scale to zero before the parent is shown keeps the sprites from
            // appearing at full size for a frame.
            toppingSpriteObject.gameObject.transform.localScale = Vector3.zero;

        }

        OnOffToppingParent (true);

        foreach (UI2DSprite toppingSpriteObject in toppingSpriteObjectArray) 
        {
            // Each sprite then grows from zero to full scale over 0.2 seconds.
            TweenScale.Begin (toppingSpriteObject.gameObject, 0.2f, Vector3.one);
        }

        currentToppyingType = in_currentToppingType;
        isOccupied = true;
    }

    public void InitializeObjectReferences ()
    {
        Transform[] allChildTansformArray;
        allChildTansformArray = gameObject.GetComponentsInChildren<Transform>();

        // If several children have the same tag, the last one found in the hierarchy wins.
        foreach (Transform allChildTansform in allChildTansformArray) 
        {
            if (allChildTansform.gameObject.tag == "Ten") 
            {
                colliderWidget = allChildTansform.gameObject;
           
            } 
            else if (allChildTansform.gameObject.tag == "Three") 
            {
                toppingSpriteParent = allChildTansform.gameObject;
           
            }
        }

        // If no child is tagged "Three", toppingSpriteObjectArray keeps its old value.
        if (toppingSpriteParent != null)
        {
            UI2DSprite[] childUI2DSpriteArray;
            childUI2DSpriteArray = toppingSpriteParent.GetComponentsInChildren<UI2DSprite>();

            toppingSpriteObjectArray = new UI2DSprite [childUI2DSpriteArray.Length];

            toppingSpriteObjectArray = childUI2DSpriteArray;
        }
    }


    public void OnOffToppingParent (bool in_isOnOff)
    {
        toppingSpriteParent.SetActive (in_isOnOff);
    }

    /// <summary>
    /// A widget can have a box collider, a polygon collider or both, and each one present is
    /// switched.
    /// </summary>
    public void OnOffCollider(bool in_isOnOff)
    {
        if (colliderWidget.GetComponent<BoxCollider2D>() != null) 
        {
            colliderWidget.GetComponent<BoxCollider2D>().enabled = in_isOnOff;
        }

        if (colliderWidget.GetComponent<PolygonCollider2D>() != null) 
        {
            colliderWidget.GetComponent<PolygonCollider2D>().enabled = in_isOnOff;
        }

    }
}
