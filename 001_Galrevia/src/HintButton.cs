/*
 * Opens and closes a tutorial hint panel through its animator, then puts the hint objects back to
 * the first hint after closing. Also passes hint requests to the UI manager singleton.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HintButton : MonoBehaviour
{
    public GameObject tutorialpanel;
    public GameObject hint1;
    public GameObject hint2;
    public Animator tutorialanim;
	
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void openhint()
    {
	    
	    // If the panel is already showing, the loop flag is set before the appear animation
	    // replays from its start.
	    if (tutorialpanel.activeInHierarchy)
	    {
		    tutorialanim.SetBool("loop",true);
	    }
	    tutorialpanel.SetActive(true);
	    tutorialanim.Play("Tutorial_Appear",0, 0f);
	    
	    
    }

    public void closehint()
    {
	    
	   
		tutorialanim.Play("Tutorial_Disappear",0, 0f);
		StartCoroutine(hintclose());
	    
    }

    IEnumerator hintclose()
    {
	    
	    // Gives the disappear animation 0.25 seconds to play before the state is reset.
	    yield return new WaitForSeconds(0.25f);
	    
	    
	    tutorialanim.SetBool("loop",true);
	    
	    // Shows the first hint and hides the second, so the next opening starts from hint one.
	    hint1.SetActive(true);
	    hint2.SetActive(false);
	    
    }

    public void ClickToShowHint()
    {
	    UiManager_ZapZapMath.Instance.ShowHintAnimation();
    }
}
