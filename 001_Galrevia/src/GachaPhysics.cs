/*
 * Bounces a capsule body around a play area by zeroing its velocity and applying a force whenever
 * it enters one of three corner zones while play is set. Start gives the top and bottom caps
 * random sprites and picks a random timelimit and starting time. Update adds frame time to time,
 * then checks a lower-left zone (random force), a lower-right zone (fixed leftforce/downforce) and
 * an upper-left zone (fixed rightforce/upforce), in that order.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaPhysics : MonoBehaviour {
	public Rigidbody2D rigidbody;
	public float time;

	public float timelimitrange1;
	public float timelimitrange2;
	public float timelimit;

	public float x1;
	public float x2;

	public float y1;
	public float y2; 

	public UI2DSprite topcap;
	public UI2DSprite botcap;


	public List<Sprite> topcaplist = new List<Sprite>();
	public List<Sprite> botcaplist = new List<Sprite>();
	public bool play;

	public bool right;
	public int rightforce;
	public int upforce;
	public int downforce;
	public int leftforce;
	// Use this for initialization
	void Start () {
		timelimit = Random.Range(timelimitrange1,timelimitrange2);
		// The integer Random.Range excludes its upper bound, so temp falls in 0..Count-1; each cap
		// list needs at least one sprite or the index fails.
		int temp = Random.Range(0,topcaplist.Count);
		topcap.sprite2D = topcaplist[temp];
		temp = Random.Range(0,botcaplist.Count);
		botcap.sprite2D = botcaplist[temp];

		time = Random.Range(timelimitrange1-0.2f,timelimitrange2- 0.1f);
		right = false;

	}
	
	// Update is called once per frame
	void Update () {
		time+=Time.deltaTime;
		// Set by the lower-left push so the lower-right push cannot also fire in the same frame.
		bool pushedright = false;
		if(play){
			if(gameObject.transform.localPosition.y < 250f){
				if(gameObject.transform.localPosition.x < -80f){
					time = 0;	
					// Clearing velocity first makes the new force act from rest instead of adding
					// to the capsule's current motion.
					rigidbody.velocity =  new Vector2(0f,0f);
					rigidbody.AddForce(new Vector3(Random.Range(x1,x2),Random.Range(y1,y2)));
					timelimit = Random.Range(timelimitrange1,timelimitrange2);
					right = true;
					pushedright = true;
				}
			}
		}
		// The lower-right zone is x > 135 and y < 150, narrower vertically than the lower-left
		// zone's y < 250.
		if(play && !pushedright){
			if(gameObject.transform.localPosition.y < 150f){
				if(gameObject.transform.localPosition.x > 135f){
					time = 0;
					rigidbody.velocity =  new Vector2(0f,0f);
					rigidbody.AddForce(new Vector3(leftforce,downforce));
					timelimit = Random.Range(timelimitrange1,timelimitrange2);
					
				}
			}
		}
		if(play){
			// The upper-left zone (x < -135, y > 370) sends the body right and up and clears
			// right.
			if(gameObject.transform.localPosition.x < -135f){
				if(gameObject.transform.localPosition.y > 370f){
					rigidbody.velocity =  new Vector2(0f,0f);
					rigidbody.AddForce(new Vector3(rightforce,upforce));
					right = false;
				}
			}
		}
	}
}
