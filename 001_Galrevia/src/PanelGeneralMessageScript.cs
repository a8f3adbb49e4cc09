/*
 * Shows and hides a modal message panel. show activates the object, tweens panelBase up to full
 * scale, fills both labels and turns on only the icon for the given category. close shrinks
 * panelBase, then deactivates the object after a wait that outlasts the tween. Start sets
 * panelBase to zero scale so the first show grows it from nothing.
 */
using UnityEngine;
using System.Collections;

public class PanelGeneralMessageScript : MonoBehaviour
{
    /// <summary>
    /// Indexed by the Category value, so entries must follow the enum order and there must be at
    /// least three.
    /// </summary>
    [SerializeField] private GameObject[] iconTypes;
    [SerializeField] private UILabel lblTitle;
    [SerializeField] private UILabel lblMessage;

    [SerializeField] private Category category;
    [SerializeField] private GameObject panelBase;



    public enum Category
    {
        GOOD,
        WARNING,
        NOCONNECTION
    }

    public void close()
    {
        // Unity cannot start a coroutine on an inactive object, so closing a panel that is already
        // hidden does nothing.
        if (gameObject.activeInHierarchy==true)
            StartCoroutine(animClose());
    }
    IEnumerator animClose()
    {
        if (panelBase != null)
        {
            UITweener t = TweenScale.Begin(panelBase, 0.25f, new Vector3(0, 0, 0));
            t.method = UITweener.Method.EaseInOut;
        }

        
        yield return new WaitForSeconds(0.33f); // wait for the panel to finish hiding.
        
        gameObject.SetActive(false);


    }

    public void show(string title, string message, Category catType)
    {
        gameObject.SetActive(true);

        transform.localPosition = Vector3.zero;


        if (panelBase != null)
        {
            UITweener t = TweenScale.Begin(panelBase, 0.25f, new Vector3(1, 1, 1));
            t.method = UITweener.Method.EaseInOut;
        }

        lblTitle.text = title;
        lblMessage.text = message;

        for (int i = 0; i < iconTypes.Length; i++)
        {
            iconTypes[i].SetActive(false);
        }

        // For example, WARNING casts to 1 and enables iconTypes[1].
        int int_cat=(int)catType;
        print("enumToInteger : " + int_cat);

        iconTypes[int_cat].SetActive(true);
    }

    // Use this for initialization
    void Start()
    {
        if (panelBase != null)
        {

            panelBase.transform.localScale = Vector3.zero;

            panelBase.transform.localPosition = Vector3.zero;
        }
    }
}
