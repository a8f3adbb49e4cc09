/*
 * Shows one number or symbol on a label and records which NumberType it is. Exponent objects are
 * shown only for the Question type, and the highlight sprites switch between one highlight colour
 * and their own colours captured at Start.
 */
using UnityEngine;

public class Number_ChooChooDelivery : MonoBehaviour
{
    [SerializeField]
    private NumberType numberType;
    [SerializeField]
    private UILabel numberValue;
    [SerializeField]
    private GameObject[] exponentObjects;
    [SerializeField]
    private UI2DSprite[] highlightSprite;
    [SerializeField]
    private Color highlightColor;
    [SerializeField]
    private Color[] defaultColor;

    public bool isBody;

    public enum NumberType
    {
        Question = 0,
        Power = 1,
        Number = 2,
        Answer = 3,
        QuestionOrNumber = 4,
        Operator = 5
    }

    private void Start()
    {
        // The array is rebuilt from the sprites' current colours, so defaultColor holds one entry
        // per highlight sprite, index for index, for EnableHighlight(false) to restore.
        defaultColor = new Color[highlightSprite.Length];
        for (int i = 0; i < highlightSprite.Length; i++)
        {
            defaultColor[i] = highlightSprite[i].color;
        }
    }

    public void IsExponentNumberOrOther(NumberType type)
    {
        if (exponentObjects == null)
        {
            return;
        }
        // Only Question turns the exponent objects on; any other type hides them.
        SetExponentObject(type == NumberType.Question);
    }

    public void SetExponentObject(bool enable)
    {
        if (exponentObjects != null)
        {
            foreach (GameObject exponent in exponentObjects)
            {
                exponent.SetActive(enable);
            }
        }
    }

    public void SetNumberType(NumberType type)
    {
        numberType = type;
        // Setting the type also updates exponent visibility, so the two never disagree after this
        // call.
        SetExponentObject(type == NumberType.Question);

    }

    public NumberType GetNumberType()
    {
        return numberType;
    }

    public void SetValue(string value)
    {
        numberValue.text = value;
    }

    public string GetValue()
    {
        return numberValue.text;
    }

    public void EnableHighlight(bool enable)
    {
        // Turning the highlight on paints every sprite the same colour; turning it off gives each
        // sprite back the colour stored at its own index.
        if (enable)
        {
            for (int i = 0; i < highlightSprite.Length; i++)
            {
                highlightSprite[i].color = highlightColor;
            }
        }
        else
        {
            for (int i = 0; i < highlightSprite.Length; i++)
            {
                highlightSprite[i].color = defaultColor[i];
            }
        }

    }
}
