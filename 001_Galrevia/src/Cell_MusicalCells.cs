using System;
using UnityEngine;

/// <summary>
/// One digit cell of a Musical Cells worksheet. A tap toggles its selection and reports the cell to
/// the worksheet, which swaps the values of two tapped cells.
/// </summary>
public class Cell_MusicalCells : MonoBehaviour
{
    public UILabel label;
    public BoxCollider2D boxCollider;

    public bool isSelected;

    // Scale of a selected cell; an unselected cell goes back to its own scale.
    public Vector3 selectedScale = new Vector3(1.2f, 1.2f, 1f);
    public float effectDuration = 0.1f;

    public event Action<Cell_MusicalCells> OnClickCellEvent;

    private string cellValue = string.Empty;
    private Vector3 normalScale = Vector3.one;

    /// <summary>
    /// The digit the cell holds; it is shown on the label as soon as it is set.
    /// </summary>
    public string currentValue
    {
        get { return cellValue; }
        set
        {
            cellValue = value;
            if (label != null)
            {
                label.text = value;
            }
        }
    }

    void Awake()
    {
        normalScale = transform.localScale;
    }

    /// <summary>
    /// Shows the cell's value and its unselected look before the question is played.
    /// </summary>
    public void Setup()
    {
        isSelected = false;
        currentValue = cellValue;
        transform.localScale = normalScale;
    }

    /// <summary>
    /// Scales the cell up while it is selected and back down once it is not.
    /// </summary>
    public void AnswerAnimationEffect()
    {
        TweenScale.Begin(gameObject, effectDuration, isSelected ? selectedScale : normalScale);
    }

    void OnClick()
    {
        isSelected = !isSelected;
        AnswerAnimationEffect();

        if (OnClickCellEvent != null)
        {
            OnClickCellEvent(this);
        }
    }
}
