/*
 * Works like the plain hold-to-fly control, except that every press or release first resets the
 * manager's hand timer and hides its hand object. OnPress sets fly, and FixedUpdate applies upward
 * force on each physics step while fly holds.
 */
using UnityEngine;

public class ComparisonFlyButton_AL : MonoBehaviour
{
	public GameManager_P229_AL manager;
	public Rigidbody2D character;
	public Animator characteranim;
	public GameObject pressed;
	public AudioSource audiosource;
	public bool submit;
	bool fly;
	
    void Start()
    {
    	submit = false;
    }
    void OnPress (bool isPressed )
	{
		manager.handtimer = 0;
		manager.hand.SetActive(false);
		if ( isPressed && !pressed.activeInHierarchy) 
		{
		    submit = true;
			audiosource.enabled = true;
			character.WakeUp();
			fly = true;
			pressed.SetActive(true);
			return;
		}
		if ( !isPressed && submit) 
		{
		    submit = false;
			audiosource.enabled = false;
		    character.WakeUp();
			fly = false;
			pressed.SetActive(false);
			return;
		}
	}
	void FixedUpdate () {
		if(fly)
		{
			// Force is added on every physics step while fly holds, so upward speed keeps growing
			// for as long as the control is held.
			character.AddForce(new Vector2(0,0.8f));
			characteranim.Play("Mathling_JetPackMan_FlyUp");
			characteranim.SetBool("down",false);
		}
		else
		{
			characteranim.SetBool("down",true);
		}
	}
}
