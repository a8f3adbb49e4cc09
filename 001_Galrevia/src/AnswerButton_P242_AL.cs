/*
 * Forwards a press to the P242 manager by starting its Button_Anim coroutine with this transform.
 */
using UnityEngine;

public class AnswerButton_P242_AL : MonoBehaviour
{
	public GameManager_P242_AL gameManager;


	void Start()
	{

	}

	public void Button_Pressed ()
	{
		gameManager.StartCoroutine(gameManager.Button_Anim(this.transform));
	}

}
