/*
 * Flies a physics character while a control is held: OnPress toggles fly, the pressed marker and
 * the audio, and FixedUpdate pushes the body up on each physics step or sets the animator's down
 * flag.
 */
using UnityEngine;

public class ComparisonFlyButton : MonoBehaviour
{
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
		// An active pressed marker makes a repeated press do nothing, and a release acts only
		// after a press has set submit.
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
