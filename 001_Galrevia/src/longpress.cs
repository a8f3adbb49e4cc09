/*
 * Steps an integer shown in a label up or down when its button is pressed, and repeats the step
 * while the press is held. OnPress takes one step at the start of a press and turns on
 * constantincrease or constantdecrease, and on release clears these flags, the timers and once.
 * Update moves the button and swaps its sprite while pressed, and runs the hold repeat, clamping
 * to targetmax or targetmin. The label text must parse as an integer.
 */
using UnityEngine;

public class longpress : MonoBehaviour {
	public UILabel target;
	public UI2DSprite self;
	public Sprite pressedsprite;
	public AudioSource source;
	public AudioClip audioclip;
	public bool increase;
	public bool sound;
	public float timer;
	public float timer1;
	public int targetmax;
	public int targetmin;
	public bool positionwhenpressed;
	/// <summary>
	/// Saved in Start so Update can restore the sprite once the press ends.
	/// </summary>
	private Sprite originalsprite;
	public bool changesprite;
	private bool constantincrease;
	private bool constantdecrease;
	/// <summary>
	/// Limits OnPress to one step per press; it is cleared only on release.
	/// </summary>
	private bool once;
	private bool pospress;
	public float x;
	public float y;
	public float z;

	private float ox;
	private float oy;
	private float oz;
	// Use this for initialization
	void Start () {
		once = false;
		ox = transform.localPosition.x;
		oy = transform.localPosition.y;
		oz = transform.localPosition.z;
		originalsprite = self.sprite2D;
	}
	void OnPress(bool isPressed){
		// Both branches run only while once is false, so a release, which follows a press that set
		// once, takes no step.
		if(increase && !once){
			once = true;
			pospress = true;
			constantincrease = true;
			target.text = (int.Parse(target.text)+1).ToString();;
			if(source != null){
				source.PlayOneShot(audioclip);
			}
		}
		else if(!increase && !once){
			once = true;
			pospress = true;
			constantdecrease = true;
			target.text = (int.Parse (target.text)-1).ToString();
			// This first step floors the value at 0, while the held repeat in Update clamps at
			// targetmin instead.
			if(int.Parse(target.text) <= 0){
				target.text = "0";
			}
			if(source != null){
				source.PlayOneShot(audioclip);
			}
		}
		if(!isPressed){
			constantincrease = false;
			constantdecrease = false;
			pospress = false;
			timer = 0;
			timer1 = 0;
			once = false;
		}
		// Plays the source on both press and release, so source must be assigned whenever sound is
		// set.
		if(sound){
			source.Play();
		}
	}
	// Update is called once per frame
	void Update () {
		if(positionwhenpressed && pospress){
			self.transform.localPosition = new Vector3(x,y,z);
		}else{
			// While not pressed the button is reset to the position saved in Start on every frame.
			self.transform.localPosition = new Vector3(ox,oy,oz);
		}

		if(changesprite && pospress){
			self.sprite2D = pressedsprite;
		}else{
			self.sprite2D = originalsprite;
		}

		if(constantincrease){
			timer += Time.deltaTime;
			timer1 += Time.deltaTime;
			// timer1 sets a 0.6 s delay and timer sets a 0.1 s spacing: with frames roughly at
			// each 0.1 s, a 1 s hold steps at 0.6, 0.7, 0.8, 0.9 and 1.0 s, five steps after the
			// one taken at press.
			if(timer >= 0.1f && timer1 >= 0.6f){
				target.text = (int.Parse(target.text)+1).ToString();
				timer = 0;
				if(source != null){
					source.PlayOneShot(audioclip);
				}
			}
			// The clamp runs on every held frame, so a value already at or above targetmax stays
			// at targetmax.
			if(int.Parse(target.text) >= targetmax){
				target.text = targetmax.ToString();
			}
		}
		if(constantdecrease){
			timer += Time.deltaTime;
			timer1 += Time.deltaTime;
			if(timer >= 0.1f && timer1 >= 0.6f){
				target.text = (int.Parse (target.text)-1).ToString();
				timer = 0;
				if(source != null){
					source.PlayOneShot(audioclip);
				}
			}
			if(int.Parse(target.text) <= targetmin ){
				target.text = targetmin.ToString();
			}
		}
	}
}
