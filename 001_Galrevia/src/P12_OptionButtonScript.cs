/*
 * Drives one shape-choice button. SetUpShapeButton reads a shape letter and two size digits from
 * an option string, works out the shape's area and icon, and fills the size and count labels.
 * Pressing the button hands the option string to one of two game managers, chosen by isAL, and
 * spends one from the count. OnOffButton hides and disables the button when it is turned off or
 * has no count left, and ResetAmount restores the starting count.
 */
using UnityEngine;
using TMPro;

public class P12_OptionButtonScript : MonoBehaviour
{
    [Header("Game Object")]
    public GameObject mainParent;
    public UI2DSprite shapeIconSpriteClass;
    public UILabel widthScaleLabelClass;
    public UILabel heightScaleLabelClass;
    public UILabel shapeAmountLabelClass;

    [Header("Sprite")]
    public Sprite squareSprite;
    public Sprite rightTriangleSprite;
    public Sprite isoTriangleSprite;
    public Sprite trapezoidSprite;
    public Sprite parallalogramSprite;

    [Header("Detail")]
    public string optionString;
    public float areaAmount;
    public int scaleX;
    public int scaleY;

    [Header("AmountNeeded")]
    public int initialAmount;
    public int currentAmount;

    [Header("Class")]
    public bool isAL = false;
    public P12_GameManager_165 gameManager165;
    public P12_GameManager_165_AL gameManager165AL;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void OnPressShapeButton()
    {
        // Any nonzero count lets the press through; the manager gets this button's GameObject and
        // option string before the count drops by one.
        if (currentAmount != 0)
        {
            if (isAL)
            {
                gameManager165AL.OnPressingShapeButton(gameObject, optionString);
            }
            else
            {
                gameManager165.OnPressingShapeButton(gameObject, optionString);
            }
            UpdateButtonAmount(-1);
        }   
    }

    /// <summary>
    /// Adds in_value, negative to spend, and rewrites the count label; passing 0 just refreshes the
    /// label.
    /// </summary>
    public void UpdateButtonAmount(int in_value)
    {
        currentAmount += in_value;
        shapeAmountLabelClass.text = currentAmount.ToString();
        Debug.Log("button current amount: " + currentAmount);
    }

    public void OnOffButton(bool in_isOn)
    {
        // Both branches act alike, but the AL variant sets alpha through UIWidget and the other
        // through UI2DSprite, so the parent must carry the matching component. Alpha 0 with a
        // disabled collider leaves the button invisible and unclickable.
        if (isAL)
        {
            if (in_isOn)
            {
                // Turning on is refused when no count is left, so an empty button stays hidden.
                if (currentAmount != 0)
                {
                    mainParent.GetComponent<BoxCollider2D>().enabled = true;
                    mainParent.GetComponent<UIWidget>().alpha = 1;
                }
                else
                {
                    mainParent.GetComponent<BoxCollider2D>().enabled = false;
                    mainParent.GetComponent<UIWidget>().alpha = 0;
                }
            }
            else
            {
                mainParent.GetComponent<BoxCollider2D>().enabled = false;
                mainParent.GetComponent<UIWidget>().alpha = 0;
            }
        }
        else
        {
            if (in_isOn)
            {
                if (currentAmount != 0)
                {
                    mainParent.GetComponent<BoxCollider2D>().enabled = true;
                    mainParent.GetComponent<UI2DSprite>().alpha = 1;
                }
                else
                {
                    mainParent.GetComponent<BoxCollider2D>().enabled = false;
                    mainParent.GetComponent<UI2DSprite>().alpha = 0;
                }
            }
            else
            {
                mainParent.GetComponent<BoxCollider2D>().enabled = false;
                mainParent.GetComponent<UI2DSprite>().alpha = 0;
            }
        }
    }

    public void SetUpShapeButton(string in_option, int in_initialAmount)
    {
        // op[tion string
        optionString = in_option;
        // x sisze
        scaleX = (int)char.GetNumericValue(optionString[1]);
        // y size
        scaleY = (int)char.GetNumericValue(optionString[2]);
        // initial amount
        initialAmount = in_initialAmount;
        // Both counts start equal; currentAmount is the one spent, and initialAmount is the one
        // ResetAmount returns to.
        currentAmount = in_initialAmount;

        SetUpButtonDetail();
    }

    public void ResetAmount()
    {
        // currentAmount is set directly, so UpdateButtonAmount(0) is what brings the label back in
        // line.
        currentAmount = initialAmount;
        UpdateButtonAmount(0);
    }

    private void SetUpButtonDetail()
    {
        bool isSquare = false;
        bool isXMoreThanY = false;
        bool isXLessThanY = false;
        areaAmount = 0;

        Debug.Log("set shape button with option: " + optionString + " and amount: " + initialAmount);
        // Exactly one flag is set from the two sizes; it picks the icon proportions below: 100 by
        // 100 for equal sizes, otherwise 100 by 70 or 70 by 100.
        if (scaleY == scaleX)
        {
            isSquare = true;
        }
        else if (scaleX > scaleY)
        {
            isXMoreThanY = true;
        }
        else if (scaleX < scaleY)
        {
            isXLessThanY = true;
        }

        // set sprite position
        shapeIconSpriteClass.gameObject.transform.localPosition = new Vector3(0, 20, 0);
        // The letter is found with Contains anywhere in the string and tested in order A to E, so
        // the first listed letter present wins; A takes the full rectangle, so 2 by 3 gives an
        // area of 6.
        if (optionString.Contains("A"))
        {
            areaAmount = scaleX * scaleY;

            shapeIconSpriteClass.sprite2D = squareSprite;
            if (isSquare)
            {
                shapeIconSpriteClass.width = 100;
                shapeIconSpriteClass.height = 100;
            }
            else if (isXMoreThanY)
            {
                shapeIconSpriteClass.width = 100;
                shapeIconSpriteClass.height = 70;
            }
            else if (isXLessThanY)
            {
                shapeIconSpriteClass.width = 70;
                shapeIconSpriteClass.height = 100;
            }
            Debug.Log("this is a quad with size: " + areaAmount);
        }
        else if (optionString.Contains("B"))
        {
            // Float division keeps the half: 3x3 gives 9/2 = 4.5.
            areaAmount = (scaleX * scaleY) / 2f;

            shapeIconSpriteClass.sprite2D = rightTriangleSprite;
            if (isSquare)
            {
                shapeIconSpriteClass.width = 100;
                shapeIconSpriteClass.height = 100;
            }
            else if (isXMoreThanY)
            {
                shapeIconSpriteClass.width = 100;
                shapeIconSpriteClass.height = 70;
            }
            else if (isXLessThanY)
            {
                shapeIconSpriteClass.width = 70;
                shapeIconSpriteClass.height = 100;
            }
            Debug.Log("this is a right-angle-triangle with size: " + areaAmount);
        }
        else if (optionString.Contains("C"))
        {
            // Same half-rectangle area as B, so a 2 by 4 option gives 4.
            areaAmount = (scaleX * scaleY) / 2f;

            shapeIconSpriteClass.sprite2D = isoTriangleSprite;
            if (isSquare)
            {
                shapeIconSpriteClass.width = 100;
                shapeIconSpriteClass.height = 100;
            }
            else if (isXMoreThanY)
            {
                shapeIconSpriteClass.width = 100;
                shapeIconSpriteClass.height = 70;
            }
            else if (isXLessThanY)
            {
                shapeIconSpriteClass.width = 70;
                shapeIconSpriteClass.height = 100;
            }
            Debug.Log("this is a isosceles triangle with size: " + areaAmount);
        }
        else if (optionString.Contains("D"))
        {
            // Float division, so 2x2 gives (4/4)*3 = 3 and 3x3 gives (9/4)*3 = 6.75.
            areaAmount = ((scaleX * scaleY) / 4f) * 3;

            shapeIconSpriteClass.sprite2D = trapezoidSprite;
            if (isSquare)
            {
                shapeIconSpriteClass.width = 100;
                shapeIconSpriteClass.height = 100;
            }
            else if (isXMoreThanY)
            {
                // Unlike the other shapes, the trapezoid icon is drawn 70 wide and 100 tall when X
                // exceeds Y, and the reverse when Y exceeds X.
                shapeIconSpriteClass.width = 70;
                shapeIconSpriteClass.height = 100;
            }
            else if (isXLessThanY)
            {
                shapeIconSpriteClass.width = 100;
                shapeIconSpriteClass.height = 70;
            }
            Debug.Log("this is a trapezoid with size: " + areaAmount);
        }
        else if (optionString.Contains("E"))
        {
            // Integer truncation: 2x3 gives (6/3)*2 = 4, 2x2 gives (4/3)*2 = 2.
            areaAmount = ((scaleX * scaleY) / 3) * 2;

            shapeIconSpriteClass.sprite2D = parallalogramSprite;
            if (isSquare)
            {
                shapeIconSpriteClass.width = 100;
                shapeIconSpriteClass.height = 100;
            }
            else if (isXMoreThanY)
            {
                shapeIconSpriteClass.width = 100;
                shapeIconSpriteClass.height = 70;
            }
            else if (isXLessThanY)
            {
                shapeIconSpriteClass.width = 70;
                shapeIconSpriteClass.height = 100;
            }
            Debug.Log("this is a parallalogram with size: " + areaAmount);
        }
        else
        {
            // No letter matched: areaAmount stays 0 and the icon keeps whatever sprite and size it
            // had, but the labels below are still filled.
            Debug.Log("undefined button icon shape");
        }

        widthScaleLabelClass.text = scaleX.ToString();
        heightScaleLabelClass.text = scaleY.ToString();
        // The count label shows initialAmount here; later changes go through UpdateButtonAmount.
        shapeAmountLabelClass.text = initialAmount.ToString();
    }
}
