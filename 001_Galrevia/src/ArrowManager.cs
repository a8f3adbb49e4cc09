using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArrowManager : MonoBehaviour
{
    /// <summary>
    /// Alternates every direct child's UI2DSprite between white and green, holding each colour one
    /// second, so a full cycle takes two seconds.
    /// </summary>
    private IEnumerator UI_ArrowAnim()
    {
        while (this.isActiveAndEnabled)
        {
            foreach (Transform child in this.transform)
            {
                // Every direct child needs a UI2DSprite, since GetComponent is called without a
                // null check.
                child.gameObject.GetComponent<UI2DSprite>().color = Color.white;
            }
            yield return new WaitForSeconds(1f);
            foreach (Transform child in this.transform)
            {
                child.gameObject.GetComponent<UI2DSprite>().color = new Color(0.20392157f, 0.8901961f, 0.17254902f);
                
            }
            yield return new WaitForSeconds(1f);
        }
        Debug.Log("Ans Stop Spawning");

    }
    private void OnEnable()
    {
        // Runs on each enable, starting a fresh blink cycle.
        this.StartCoroutine(this.UI_ArrowAnim());

    }

    void Update()
    {

    }
}
