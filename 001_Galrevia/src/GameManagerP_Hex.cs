/*
 * Checks equations that the player builds from hex tiles. hexComingIn keeps selectedHexArr as the
 * ordered list of chosen tiles, lets the player step back one tile, and rebuilds the label from
 * each tile's myName. submit reads that label, evaluates both sides of the '=' with Evaluate,
 * plays the correct or wrong animation, and clears the selection.
 */
using UnityEngine;
using System.Collections;
using System.Xml.XPath;
using System.IO;

public class GameManagerP_Hex : MonoBehaviour {
    public GameObject lblSumStr, imgCorrect, imgWrong;

    private string sumString;

    /// <summary>
    /// The order of this list is the order of characters in the equation label.
    /// </summary>
    private System.Collections.Generic.List<GameObject> selectedHexArr = new System.Collections.Generic.List<GameObject>();

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void hexComingIn(GameObject hexObj)
    {
        if (hexObj.GetComponent<HexScript>().currentState == HexScript.state.DEFAULT)
        {
            selectedHexArr.Add(hexObj);
            print("selectedHexArr.Count : " + selectedHexArr.Count);
            hexObj.GetComponent<HexScript>().setSelected(true);
        }
        else if (hexObj.GetComponent<HexScript>().currentState == HexScript.state.SELECTED)
        {            
            // Returning to the tile before the last one undoes the last pick; this only works one
            // step at a time, and tiles are matched by name.
            if (selectedHexArr.Count > 1 && hexObj.name == selectedHexArr[selectedHexArr.Count-2].name)
            {
                selectedHexArr[selectedHexArr.Count - 1].GetComponent<HexScript>().setSelected(false);
                selectedHexArr.Remove(selectedHexArr[selectedHexArr.Count - 1]);
            }
        }
        // The label is rebuilt from scratch on every call, so it always matches the list.
        lblSumStr.GetComponent<UILabel>().text = string.Empty;

        for (int i = 0; i < selectedHexArr.Count; i++)
        {
            lblSumStr.GetComponent<UILabel>().text += selectedHexArr[i].GetComponent<HexScript>().myName;
        }
    }

    public void hexGoingOut(GameObject hexObj)
    {

    }

    public void submit()
    {
        sumString = lblSumStr.GetComponent<UILabel>().text;

        double leftSide, rightSide;
        string[] splited = sumString.Split('='); //항상 '=' 으로 split했을 때 0번째가 leftside, 1번째가 rightside이기 때문에 이렇게 처리함.
        leftSide = Evaluate(splited[0]);
        // With no '=' the right side is NaN, and NaN equals nothing, so the answer counts as
        // wrong.
        rightSide = splited.Length > 1 ? Evaluate(splited[1]) : double.NaN;

        print("leftSide : " + leftSide);
        print("rightSide : " + rightSide);


        if (leftSide == rightSide)
        {
            StartCoroutine(animCorrect());
        }
        else
        {
            StartCoroutine(animWrong());
        }
        
        // The selection is cleared on both outcomes, so the next equation starts empty.
        foreach (GameObject hex in selectedHexArr)
        {
            hex.GetComponent<HexScript>().setSelected(false);
        }
        selectedHexArr.Clear();
        sumString = string.Empty;
        lblSumStr.GetComponent<UILabel>().text = string.Empty;
    }


    IEnumerator animCorrect()
    {
        imgWrong.SetActive(false);
        imgCorrect.SetActive(true);
        imgCorrect.transform.localScale = Vector3.zero;
        // Scales in from zero and turns over 0.2 seconds, holds, then plays both tweens in reverse
        // to hide the image again.
        UITweener ts = TweenScale.Begin(imgCorrect, 0.2f, Vector3.one);
        UITweener tr = TweenRotation.Begin(imgCorrect, 0.2f, Quaternion.Euler(0, 0, 358));
        yield return new WaitForSeconds(0.5f);        
        ts.PlayReverse();
        tr.PlayReverse();
    }
    IEnumerator animWrong()
    {
        imgCorrect.SetActive(false);
        imgWrong.SetActive(true);
        imgWrong.transform.localScale = Vector3.zero;

        UITweener ts = TweenScale.Begin(imgWrong, 0.2f, Vector3.one);
        UITweener tr = TweenRotation.Begin(imgWrong, 0.2f, Quaternion.Euler(0, 0, 358));
        yield return new WaitForSeconds(0.5f);
        ts.PlayReverse();
        tr.PlayReverse();
    }


    /// <summary>
    /// Evaluates arithmetic through XPath's number(). Example: "3+4*2" becomes "number(3 + 4 * 2)",
    /// which gives 11 because XPath puts * before +.
    /// </summary>
    public static double Evaluate(string expression)
    {
        var loDataTable = new XPathDocument(new StringReader("<r/>"));
        var loNavigator = loDataTable.CreateNavigator();
        string loJson = expression;

        // Spaces are put around +, - and * so that each operator stands as a token of its own in
        // the XPath expression.
        loJson = new System.Text.RegularExpressions.Regex(@"([\+\-\*])").Replace(loJson, " ${1} ");
        // XPath uses '/' for paths, so division and remainder must be written as its div and mod
        // operators.
        loJson = loJson.Replace("/", " div ").Replace("%", " mod ");

        string loValue = "number(" + loJson + ")";
        return (double)loNavigator.Evaluate(loValue);

    }
}
