/*
 * Renders TEXDraw labels from inspector strings: a localized text label, a fraction built from
 * whole number, numerator, denominator and a line flag, and a root built from radicand and index.
 * Init runs at start and again on each left mouse click, so edited values show without restarting.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class DemoManager : MonoBehaviour
{
    public string input;
    public TEXDrawNGUI label;
    public TEXDrawNGUI fractionLabel;
    public string wholeNumber;
    public string numerator;
    public string denomenator;
    public bool hasLine;
    public TEXDrawNGUI squareRootLabel;
    public string radicand;
    public string index;

    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    void Init() {
        TEXDrawHelper.SetLocalizedTextWithLabelFont(label, input);
        fractionLabel.text = TEXDrawHelper.GetFraction(wholeNumber, numerator, denomenator, hasLine);
        squareRootLabel.text = TEXDrawHelper.GetSquareRoot(radicand, index);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0)) {
            Init();
        }
    }
}
