/*
 * setCorrect turns on the first positive object when feedBackNum is 1 and the second otherwise.
 * setWrong shows the negative object, and setDisable hides all three.
 */
using UnityEngine;
using UnityEngine.UI;

public class P11_PanelFeedbackScript : MonoBehaviour {

	public GameObject pFeedback01;
	public GameObject pFeedback02;
	public GameObject mFeedback;
	public GameObject nFeedback;
	public int feedBackNum;

	public void setCorrect()
	{
		if(feedBackNum == 1)
		{
			pFeedback01.SetActive(true);
		}else{
			pFeedback02.SetActive(true);
		}
	}

	public void setWrong()
	{
		nFeedback.SetActive(true);
	}

	public void setDisable()
	{
		pFeedback01.SetActive(false);
		pFeedback02.SetActive(false);
		nFeedback.SetActive(false);
	}
}
