/*
 * Drives a one-of-five choice: each of five hidden buttons reveals only its matching amber sprite
 * and then locks all the buttons. The return button shows every sprite again and unlocks the
 * buttons. Start calls the return handler, so the scene opens with all five sprites showing and
 * clickable.
 */
using UnityEngine;

public class AnimalGameScript : MonoBehaviour 
{

	public GameObject returnButton;
	/// <summary>
	/// Parallel to hiddenButtonObject: index i in each array belongs to the same choice. Loops run
	/// over this array's length, so the button array must be at least as long.
	/// </summary>
	public GameObject[] amberSpriteObject = new GameObject[5];
	public GameObject[] hiddenButtonObject = new GameObject[5];

	// Use this for initialization
	void Start () 
	{
		OnClickReturnButton();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	public void OnClickReturnButton()
	{
		for(int i = 0; i < amberSpriteObject.Length; i ++)
		{
			amberSpriteObject[i].SetActive(true);
			hiddenButtonObject[i].GetComponent<BoxCollider2D>().enabled = true;
		}
	}

	public void OnClickButton1()
	{
		for(int i = 0; i < amberSpriteObject.Length; i ++)
		{
			Debug.Log("Click button 1");
			if(i == 0)
			{
				amberSpriteObject[i].SetActive(true);
			}
			else
			{
				amberSpriteObject[i].SetActive(false);
			}
			// Disabling every collider, including the chosen one, blocks further choices until
			// OnClickReturnButton enables them again.
			hiddenButtonObject[i].GetComponent<BoxCollider2D>().enabled = false;
		}
	}

	public void OnClickButton2()
	{
		for(int i = 0; i < amberSpriteObject.Length; i ++)
		{
			Debug.Log("Click button 2");
			if(i == 1)
			{
				amberSpriteObject[i].SetActive(true);
			}
			else
			{
				amberSpriteObject[i].SetActive(false);
			}
			hiddenButtonObject[i].GetComponent<BoxCollider2D>().enabled = false;
		}
	}

	public void OnClickButton3()
	{
		for(int i = 0; i < amberSpriteObject.Length; i ++)
		{
			Debug.Log("Click button 3");
			if(i == 2)
			{
				amberSpriteObject[i].SetActive(true);
			}
			else
			{
				amberSpriteObject[i].SetActive(false);
			}
			hiddenButtonObject[i].GetComponent<BoxCollider2D>().enabled = false;
		}
	}

	public void OnClickButton4()
	{
		for(int i = 0; i < amberSpriteObject.Length; i ++)
		{
			Debug.Log("Click button 4");
			if(i == 3)
			{
				amberSpriteObject[i].SetActive(true);
			}
			else
			{
				amberSpriteObject[i].SetActive(false);
			}
			hiddenButtonObject[i].GetComponent<BoxCollider2D>().enabled = false;
		}
	}

	public void OnClickButton5()
	{
		for(int i = 0; i < amberSpriteObject.Length; i ++)
		{
			Debug.Log("Click button 5");
			if(i == 4)
			{
				amberSpriteObject[i].SetActive(true);
			}
			else
			{
				amberSpriteObject[i].SetActive(false);
			}
			hiddenButtonObject[i].GetComponent<BoxCollider2D>().enabled = false;
		}
	}
}
