/*
 * When pressed, starts the P245 manager's Button_Anim coroutine for this node, unless its
 * bool_Submitting flag is set.
 */
using UnityEngine;

public class AnswerNode_P245_AL : MonoBehaviour
{
  public GameManager_P245_AL gameManager;


	void Start()
  {

  }


  void OnPress()
  {
		if (!gameManager.bool_Submitting)
    {
			gameManager.StartCoroutine(gameManager.Button_Anim(this.transform));
		}
  }


}
