/*
 * Runs a step-by-step menu tutorial that alternates between a highlight over one button and a
 * textbox with an arrow pointing at it. Awake caches three children and the textboxes, then
 * deactivates the object. Enabling it hides the menu content and starts at step 0 unless the
 * PlayerPrefs flag is already "true". Tutorial_ButtonHighlight and Tutorial_ButtonTextbox must be
 * called in turn, and only the latter advances the step. Running past either array ends the
 * tutorial and sets the flag.
 */
using UnityEngine;

public class Tutorial_ForMenu : MonoBehaviour
{
    /// <summary>
    /// Shared index into arr_Button and arr_Textbox, where element i of each belongs to the same
    /// step.
    /// </summary>
    private int int_TutorialStep;
    private GameObject highlight;
    private GameObject textbox_Arrow;
    private GameObject textbox_Parent;
    private GameObject[] arr_Textbox;

    public GameObject dragColliderObject;
    public GameObject planetRingObject;
    public GameObject solarSystemObject;
    public GameObject iconContainerObject;

    public GameObject[] arr_Button;

    void Awake()
    {
        Debug.Log("Tutorial_ForMenu Awake - Will disable self at end of awake. ("+PlayerPrefs.GetString("bool_Tutorial_ToMenu")+")");
        // Relies on child order: 0 is the highlight, 1 the arrow and 2 the textbox parent, whose
        // children become the per-step textboxes in hierarchy order.
        highlight = transform.GetChild(0).gameObject;
        textbox_Arrow = transform.GetChild(1).gameObject;
        textbox_Parent = transform.GetChild(2).gameObject;

        arr_Textbox = new GameObject[textbox_Parent.transform.childCount];

        for (int i = 0; i < textbox_Parent.transform.childCount; i++) {
            arr_Textbox[i] = textbox_Parent.transform.GetChild(i).gameObject;
        }

        highlight.SetActive(false);
        foreach (GameObject textbox in arr_Textbox) {
            textbox.SetActive(false);
        }

        gameObject.SetActive(false);
    }

    void OnEnable() {
        Debug.Log("Tutorial For Menu Enabled");
        // Skipped once the flag is set, so a finished tutorial leaves the menu untouched on later
        // enables.
        if (PlayerPrefs.GetString("bool_Tutorial_ToMenu") != "true") {
            int_TutorialStep = 0;

            textbox_Arrow.SetActive(false);
            dragColliderObject.SetActive(false);
            iconContainerObject.transform.localScale = Vector3.zero;
            planetRingObject.transform.localScale = Vector3.zero;
            solarSystemObject.GetComponent<UIPanel>().alpha = 0;

            Tutorial_ButtonHighlight();
        }
    }

    /// <summary>
    /// Restores everything OnEnable hid, including when the tutorial disables itself at its end.
    /// </summary>
    void OnDisable(){
        dragColliderObject.SetActive(true);
        iconContainerObject.transform.localScale = Vector3.one;
        planetRingObject.transform.localScale = Vector3.one;
        solarSystemObject.GetComponent<UIPanel>().alpha = 1;
    }

    public void Tutorial_ButtonHighlight(){
        Debug.Log("Tutorial_ForMenu - Enabling highlight "+int_TutorialStep);
        // Highlight button
        highlight.SetActive(true);
        foreach (GameObject textbox in arr_Textbox) {
            textbox.SetActive(false);
        }
         if (int_TutorialStep < arr_Button.Length) {
            // The highlight is 1.5 times the button's scaled size, so a 100-wide button at scale
            // 0.8 gives a 120-wide highlight.
            highlight.GetComponent<UIWidget>().width = (int)(arr_Button[int_TutorialStep].GetComponent<UIWidget>().width * arr_Button[int_TutorialStep].transform.localScale.x * 1.5f);
            highlight.GetComponent<UIWidget>().height = (int)(arr_Button[int_TutorialStep].GetComponent<UIWidget>().height * arr_Button[int_TutorialStep].transform.localScale.y * 1.5f);

            // Keeps the collider the same size as the highlight widget.
            highlight.GetComponent<BoxCollider>().size = new Vector2(highlight.GetComponent<UIWidget>().width, highlight.GetComponent<UIWidget>().height);

            highlight.transform.localPosition = new Vector3(arr_Button[int_TutorialStep].transform.localPosition.x, arr_Button[int_TutorialStep].transform.localPosition.y, -1);

        } else {
            Debug.Log("Reached the end of button array");
            gameObject.SetActive(false);
            PlayerPrefs.SetString("bool_Tutorial_ToMenu", "true");    
        }
        
    }

    public void Tutorial_ButtonTextbox(){
        Debug.Log("Tutorial_ForMenu - Enabling textbox "+int_TutorialStep);
        // Highlight textbox
        highlight.SetActive(false);
        textbox_Arrow.SetActive(true);
        textbox_Parent.SetActive(true);
        foreach (GameObject textbox in arr_Textbox) {
            textbox.SetActive(false);
        }

        if (int_TutorialStep < arr_Textbox.Length) {
            arr_Textbox[int_TutorialStep].SetActive(true);
            arr_Textbox[int_TutorialStep].GetComponent<UITweener>().ResetToBeginning();
            arr_Textbox[int_TutorialStep].GetComponent<UITweener>().PlayForward();

            if (int_TutorialStep < arr_Button.Length) {
                // The arrow starts at the button's top edge and its height spans up to the
                // textbox: a button at y -200 with height 80 and scale 1 has its edge at -160, and
                // a textbox at y 100 gives a height of 260.
                textbox_Arrow.transform.localPosition = new Vector2(arr_Button[int_TutorialStep].transform.localPosition.x, arr_Button[int_TutorialStep].transform.localPosition.y + arr_Button[int_TutorialStep].GetComponent<UIWidget>().height / 2 * arr_Button[int_TutorialStep].transform.localScale.y);
                textbox_Arrow.GetComponent<UIWidget>().height = (int)(arr_Textbox[int_TutorialStep].transform.localPosition.y - arr_Button[int_TutorialStep].transform.localPosition.y - arr_Button[int_TutorialStep].GetComponent<UIWidget>().height / 2 * arr_Button[int_TutorialStep].transform.localScale.y);
            }
            else{
                // Steps that have a textbox but no matching button show no arrow.
                textbox_Arrow.SetActive(false);
            }

            textbox_Arrow.GetComponent<UITweener>().ResetToBeginning();
            textbox_Arrow.GetComponent<UITweener>().PlayForward();
        } else {
            Debug.Log("Reached the end of textbox array");
            gameObject.SetActive(false);
            PlayerPrefs.SetString("bool_Tutorial_ToMenu", "true");  
        }

        // Advancing after the textbox makes the next highlight call target the next button, and
        // this also runs after the end branch.
        int_TutorialStep++;
    }
}
