/*
 * Runs a fraction exercise on a food bar that spans local x -340 to 340. GenerateScale reads a
 * "numerator/denominator" question, spaces denominator-1 tick marks evenly, and sizes the cover
 * sprite and the collider. DivideFood places slideInput cut lines across the uncovered length and
 * stores the piece length. While the mouse button is held over the collider, Update widens the
 * highlight in whole pieces and shows the matching fraction from answer. DivideFood returns early
 * until scaleList has entries, and Update divides by foodPiecesLength, so GenerateScale and then
 * DivideFood must run first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FractionBuffetController : MonoBehaviour
{
    public Transform lineParent;
    public Transform scaleParent;
    public UI2DSprite foodCover;
    public UI2DSprite foodHighlight;
    public BoxCollider2D foodCollider;
    public string question;
    public string answer;
    public int slideInput;
    public Camera cam;
    public int foodPieces;
    public float foodPiecesLength;
    public UILabel numeratorLabel, denominatorLabel;

    public List<Transform> lineList;
    public List<Transform> scaleList;

    public int GetNumerator(string question)
    {
        // "3/4" gives 3, and an empty part such as "/4" gives -1. Non-numeric text makes int.Parse
        // throw. Input with no '/' makes q[1] in GetDenominator throw.
        var q = question.Split('/');
        if (string.IsNullOrEmpty(q[0]))
        {
            return -1;
        }

        var numerator = int.Parse(q[0]);
        return numerator;
    }

    public int GetDenominator(string question)
    {
        var q = question.Split('/');
        if (string.IsNullOrEmpty(q[1]))
        {
            return -1;
        }
        var denominator = int.Parse(q[1]);
        return denominator;
    }

    public void DivideFood()
    {
        if (scaleList.Count <= 0)
        {
            Debug.Log("Belum scale lagi bro");
            return;
        }

        // The cut count is capped at 8, and lineParent needs at least that many descendants.
        if (slideInput > 8)
        {
            Debug.Log("maximum liao");
            slideInput = 8;
        }

        lineList = new List<Transform>();
        // The parent itself is excluded and inactive descendants are included, in hierarchy order.
        // Every line is hidden before the early return, so a zero input also clears earlier cuts.
        lineList.AddRange(lineParent.GetComponentsInChildren<Transform>(true).Where(x => x.transform != lineParent));
        lineList.ToList().ForEach(x =>
        {
            x.gameObject.SetActive(false);
        });
        
        if (slideInput <= 0)
        {
            Debug.Log("ehh havent slice la");
            return;
        }


        // slideInput cuts make slideInput+1 pieces. With a cover width of 170 and slideInput 2:
        // width 510, t 170, and lines at -170 and 0.
        var tempPieces = slideInput + 1;
        foodPieces = tempPieces;
        float boundary = 340 * 2;
        float temp = -340;
        var width = boundary - foodCover.width;
        float t = width / tempPieces;
        foodPiecesLength = t;
        float mul = temp + t;;
        for (int i = 0; i < tempPieces-1; i++)
        {
            lineList[i].gameObject.SetActive(true);
            float newPos = mul + t * i;
            lineList[i].transform.localPosition = new Vector3(newPos,0,0);
        }
    }

    public void GenerateScale()
    {
        scaleList = new List<Transform>();
        scaleList.AddRange(scaleParent.GetComponentsInChildren<Transform>(true).Where(x => x.transform != scaleParent));
        scaleList.ToList().ForEach(x =>
        {
            x.gameObject.SetActive(false);
        });
        var numerator = GetNumerator(question);
        var denominator = GetDenominator(question);
        float boundary = 340 * 2;
        float temp = -340;
        // ttt truncates the tick spacing: a denominator of 3 gives t 226.67, ttt 226, and ticks at
        // about -113.3 and 113.3.
        var ttt = (int) (boundary / denominator);
        float t = boundary / denominator;
        float mul = temp + t;
        for (int i = 0; i < denominator-1; i++)
        {
            scaleList[i].gameObject.SetActive(true);
            float newPos = mul + t * i;
            scaleList[i].transform.localPosition = new Vector3(newPos,0,0);
        }

        // For a question of "1/3", the cover width is 2 * 226 = 452, which hides the part of the
        // bar beyond the numerator.
        var result = denominator - numerator;
        foodCover.width = result * ttt;
        var foodColWidth = 100;
        // The offset shifts the collider so it spans local x from -100 up to 680 minus the cover
        // width: the uncovered length plus a 100-unit strip to its left.
        foodCollider.size = new Vector2(boundary - foodCover.width + foodColWidth,121);
        foodCollider.offset = new Vector2(foodCollider.size.x/2 - foodColWidth,0);
        numeratorLabel.text ="0";
        denominatorLabel.text = denominator.ToString();
    }

    public void ClearList()
    {
        lineList.Clear();
        scaleList.Clear();
    }

    private void Update()
    {
        if (Input.GetMouseButton(0))
        {
            // A raycast with a zero direction acts as a point test at the cursor's world position.
            var hit = Physics2D.Raycast(cam.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit.collider == foodCollider)
            {
                Vector2 worldPoint = foodCollider.transform.InverseTransformPoint(hit.point);
                // A local x below 0 falls in the extra 100-unit strip, which resets the highlight
                // to 2 and the numerator to 0.
                if (worldPoint.x < 0)
                {
                    foodHighlight.width = 2;
                    numeratorLabel.text = "0";
                    denominatorLabel.text = GetDenominator(question).ToString();
                }
                else
                {
                    
                    // The piece count rounds up: with a piece length of 170, x 200 gives 1.18 and
                    // so 2 pieces and a highlight width of 340. An answer of "1/6" then shows 2/6.
                    float tempX = worldPoint.x / foodPiecesLength;
                    var newX = (int)tempX + 1;
                    Debug.Log(newX);
                    float tempTen = newX * foodPiecesLength;
                    foodHighlight.width = (int)tempTen;
                    var numeratorVar = GetNumerator(answer) * newX;
                    numeratorLabel.text = numeratorVar.ToString();
                    denominatorLabel.text = GetDenominator(answer).ToString();
                }
            }
        }
    }
}
