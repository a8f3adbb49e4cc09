/*
 * Runs a slingshot projectile in a 2D UI scene: the player picks a topping sprite, drags the ball
 * within a limited radius, and lets go so a SpringJoint2D flings it toward pizza targets. OnPress
 * switches between dragging, where the spring is off and Update calls Dragging every frame, and
 * launch, where the spring is on and the rigidbodies are dynamic. Update detaches the spring once
 * the ball starts slowing, draws or hides the bands, and resets the ball to the slingshot after
 * three seconds. OnCollisionEnter2D swaps the hit pizza's sprite by topping, spawns a tinted splat
 * and does the same reset. The fields clickon, release, timer and prevvel carry state between
 * these handlers and Update.
 */
using TMPro;
using UnityEngine;

public class projectile_AL : MonoBehaviour
{
	public GameManager_P263_AL manager;
	public LineRenderer slingshotfront;
	public LineRenderer slingshotback;
	public AudioSource splatplayer;
	public Rigidbody2D ball;
	public Rigidbody2D ballhandlerrigid;
	public Rigidbody2D releasepoint;

	/// <summary>
	/// Ball velocity from the previous frame while the spring pulls; Update compares it with the
	/// current velocity to find the moment the ball starts to slow.
	/// </summary>
	public Vector2 prevvel;
	public Camera cam;

	public CircleCollider2D selfcollider;
	public UI2DSprite selfsprite;

	public SpringJoint2D spring;
	/// <summary>
	/// Farthest distance, in world units, the ball may be dragged from releasepoint; Start squares
	/// it into maxstretchsqr.
	/// </summary>
	public float maxstretch = 2f;

	public Sprite mushroom;
	public Sprite pickle;
	public Sprite pepperoni;
	public Sprite filled1pizzafrac2;
	public Sprite filled2pizzafrac2;
	public Sprite filled3pizzafrac2;

	public Sprite filled1pizzafrac3;
	public Sprite filled2pizzafrac3;
	public Sprite filled3pizzafrac3;

	public Sprite filled1pizzafrac4;
	public Sprite filled2pizzafrac4;
	public Sprite filled3pizzafrac4;

	public Sprite filled1pizzafrac6;
	public Sprite filled2pizzafrac6;
	public Sprite filled3pizzafrac6;

	public Sprite filled1pizzafrac8;
	public Sprite filled2pizzafrac8;
	public Sprite filled3pizzafrac8;

	public GameObject splatprefab;
	public GameObject parent;

	public GameObject ballhandler;

	public GameObject panelgame;
	public GameObject slingshot;
	public GameObject springsound;

	/// <summary>
	/// RGBA tints for the splat instance, chosen in OnCollisionEnter2D by the topping sprite's
	/// name.
	/// </summary>
	private Vector4 pepperonisplat = new Vector4(0.502f, 0.098f, 0.11f, 1f);
	private Vector4 picklesplat = new Vector4(0.153f, 0.616f, 0.255f, 1f);
	private Vector4 mushroomsplat = new Vector4(0.933f, 0.612f, 0.298f, 1f);

	public Animator pizzaanim;

	public UILabel targ1lbl;
	public UILabel targ2lbl;
	public UILabel targ3lbl;

	/// <summary>
	/// Most recently spawned splat, tinted right after it is created in the same collision.
	/// </summary>
	private GameObject ss;

	/// <summary>
	/// True while the ball is held; it makes Update call Dragging and stops prevvel and band
	/// updates.
	/// </summary>
	private bool clickon;
	/// <summary>
	/// Set whenever the spring is off; while true, Update advances timer toward the three-second
	/// reset.
	/// </summary>
	private bool release;

	/// <summary>
	/// Cached once in Start, so later changes Update makes to selfcollider.radius do not change the
	/// band endpoint.
	/// </summary>
	private float circleradius;
	private float timer;

	/// <summary>
	/// Origin is fixed at releasepoint's position when Start runs; Dragging only changes its
	/// direction.
	/// </summary>
	private Ray raytomouse;
	private Ray slingtoballray;
	private float maxstretchsqr;



	void Awake()
	{
		
	}
	// Start is called before the first frame update
	void Start()
	{
		release = false;
		timer = 0f;

		linerenderersetup();

		raytomouse = new Ray(releasepoint.transform.position, Vector3.zero);

		// Squared so Dragging can compare against sqrMagnitude without a square root.
		maxstretchsqr = maxstretch*maxstretch;

		var collidercircle = GetComponent<Collider2D>() as CircleCollider2D;
		circleradius = collidercircle.radius;
	}
	void linerenderersetup()
	{
		// Point 0 of each band stays at its own anchor; linerenderupdate moves point 1 to the
		// ball.
		slingshotfront.SetPosition(0, slingshotfront.transform.position);
		slingshotback.SetPosition(0, slingshotback.transform.position);
	}


	/// <summary>
	/// On release, re-enabling the spring lets the joint pull the ball back toward its anchor, and
	/// reparenting ball handler and this object to panelgame lets them move apart from their old
	/// parents. On press, the spring is turned off so Dragging can set the position directly.
	/// </summary>
	void OnPress(bool isPressed)
	{
		manager.handpanel.enabled = false;
		manager.handtimer = 0;
		if(!isPressed)
		{
			spring.enabled = true;
			ball.isKinematic = false;
			clickon = false;

			ballhandlerrigid.isKinematic = false;

			ballhandler.transform.SetParent(panelgame.transform);
			transform.SetParent(panelgame.transform);

			manager.handpanel.enabled = false;
			manager.handtimer = 0;
		}
		else
		{
			spring.enabled = false;
			clickon = true;
		}
	}

	void Dragging()
	{
		// Only x and y of the world point are used; z is forced to 0 before the position is
		// applied.
		Vector3 worldpos = cam.ScreenToWorldPoint(Input.mousePosition);
		Vector2 pos;
		pos.x = worldpos.x;
		pos.y = worldpos.y;

		var diff = pos - releasepoint.position;


		// Example: with maxstretch 2, maxstretchsqr is 4; a pointer offset of (3,0) gives 9 > 4,
		// so the point is taken 2 units along that direction, because Ray normalizes its
		// direction.
		if(diff.sqrMagnitude > maxstretchsqr)
		{
			raytomouse.direction = diff;
			worldpos = raytomouse.GetPoint(maxstretch);
		}

		worldpos.z = 0;
		transform.position = worldpos;
	}
	void linerenderupdate()
	{
		// Extends the band end past the ball centre by circleradius so the bands wrap behind it.
		// Example: anchor (0,0), ball (3,4), radius 0.5 gives distance 5.5 and endpoint (3.3,4.4),
		// shared by both bands.
		Vector2 slingtoball = (Vector2)transform.position - (Vector2)slingshotfront.transform.position;
		slingtoballray.origin = slingshotfront.transform.position;
		slingtoballray.direction = slingtoball;

		var ballpoint = slingtoballray.GetPoint(slingtoball.magnitude + circleradius);

		slingshotfront.SetPosition(1, ballpoint);
		slingshotback.SetPosition(1, ballpoint);
	}

	/// <summary>
	/// Shows the ball with the chosen topping, makes ball handler follow this object, and moves the
	/// hand hint to step 2; the two methods after it differ only in the sprite.
	/// </summary>
	public void SwitchToMushroom()
	{
		manager.GetSoundManager().PlaySoundEffect(manager.clicksound, 1f);
		selfsprite.sprite2D = mushroom;

		selfsprite.gameObject.SetActive(true);
		ballhandler.transform.SetParent(transform);

		manager.handpanel.enabled = false;
		manager.handtimer = 0;
		manager.hand.SetBool("step1", false);
		manager.hand.SetBool("step2", true);
		manager.hand.Play("Step2");
	}

	public void SwitchToPickle()
	{
		manager.GetSoundManager().PlaySoundEffect(manager.clicksound, 1f);
		selfsprite.sprite2D = pickle;

		selfsprite.gameObject.SetActive(true);
		ballhandler.transform.SetParent(transform);

		manager.handpanel.enabled = false;
		manager.handtimer = 0;
		manager.hand.SetBool("step1", false);
		manager.hand.SetBool("step2", true);
		manager.hand.Play("Step2");
	}
	public void SwitchToPepperoni()
	{
		manager.GetSoundManager().PlaySoundEffect(manager.clicksound, 1f);
		selfsprite.sprite2D = pepperoni;

		selfsprite.gameObject.SetActive(true);
		ballhandler.transform.SetParent(transform);

		manager.handpanel.enabled = false;
		manager.handtimer = 0;
		manager.hand.SetBool("step1", false);
		manager.hand.SetBool("step2", true);
		manager.hand.Play("Step2");
	}



	/// <summary>
	/// Target names only reveal their labels; each pizza name runs the same steps and differs only
	/// in which filled sprite set it uses.
	/// </summary>
	void OnCollisionEnter2D(Collision2D coll)
	{
		if(coll.gameObject.name == "target1")
        {
			targ1lbl.enabled = true;
		}
		if(coll.gameObject.name == "target2")
        {
			targ2lbl.enabled = true;
        }
		if(coll.gameObject.name == "target3")
        {
			targ3lbl.enabled = true;
        }

		if(coll.gameObject.name == "Pizza2")
		{

			if(selfsprite.sprite2D != null){
				// Removes the GameObject of the first TweenAlpha found under parent before a new
				// splat is spawned.
				Destroy(parent.gameObject.GetComponentInChildren<TweenAlpha>().gameObject);
				timer = 0;
				ss = Instantiate(splatprefab);
				ss.gameObject.transform.parent = parent.transform;
				// Local scale is reset after parenting so the splat takes parent's scale; position
				// is then set in world space at the ball.
				ss.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
				ss.gameObject.transform.position = ball.transform.position;
			}
			
			// Sprite name picks both the pizza's new sprite and the splat tint: PizzaMaker-23 gets
			// the filled1 sprite and pepperonisplat, 24 gets filled2 and picklesplat, 25 gets
			// filled3 and mushroomsplat.
			if(selfsprite.sprite2D.name == "PizzaMaker-23")
			{
				coll.gameObject.GetComponent<UI2DSprite>().sprite2D = filled1pizzafrac2;
				ss.GetComponent<UI2DSprite>().color = pepperonisplat;
			}
			if(selfsprite.sprite2D.name == "PizzaMaker-24")
			{
				coll.gameObject.GetComponent<UI2DSprite>().sprite2D = filled2pizzafrac2;
				ss.GetComponent<UI2DSprite>().color = picklesplat;
			}
			if(selfsprite.sprite2D.name == "PizzaMaker-25")
			{
				coll.gameObject.GetComponent<UI2DSprite>().sprite2D = filled3pizzafrac2;
				ss.GetComponent<UI2DSprite>().color = mushroomsplat;
			}

			// Restarts the hit animation from time 0 on layer 0, even if it is already playing.
			pizzaanim.Play("PizzaHit", 0, 0f);
			// Puts the ball back in the slingshot, kinematic and motionless, with ball handler at
			// its fixed offset and 12 degree tilt; clearing release and timer stops the Update
			// timeout from running the same reset again.
			spring.enabled = true;
			ball.isKinematic = true;
			ballhandlerrigid.isKinematic = true;
			ball.velocity = new Vector2(0,0);
			ball.transform.SetParent(slingshot.transform);
			ball.transform.localPosition = new Vector3 (0,-1, 0);

			ballhandler.transform.SetParent(transform);
			ballhandler.transform.localPosition = new Vector3(-0.8f, 0.3f, 0f);
			ballhandler.transform.localRotation = Quaternion.Euler(0f, 0f, 12f);
			

			release = false;
			timer = 0f;
		}

		if(coll.gameObject.name == "Pizza3")
		{

			if(selfsprite.sprite2D != null){
				Destroy(parent.gameObject.GetComponentInChildren<TweenAlpha>().gameObject);
				timer = 0;
				ss = Instantiate(splatprefab);
				ss.gameObject.transform.parent = parent.transform;
				ss.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
				ss.gameObject.transform.position = ball.transform.position;
			}
			
			if(selfsprite.sprite2D.name == "PizzaMaker-23")
			{
				coll.gameObject.GetComponent<UI2DSprite>().sprite2D = filled1pizzafrac3;
				ss.GetComponent<UI2DSprite>().color = pepperonisplat;
			}
			if(selfsprite.sprite2D.name == "PizzaMaker-24")
			{
				coll.gameObject.GetComponent<UI2DSprite>().sprite2D = filled2pizzafrac3;
				ss.GetComponent<UI2DSprite>().color = picklesplat;
			}
			if(selfsprite.sprite2D.name == "PizzaMaker-25")
			{
				coll.gameObject.GetComponent<UI2DSprite>().sprite2D = filled3pizzafrac3;
				ss.GetComponent<UI2DSprite>().color = mushroomsplat;
			}

			pizzaanim.Play("PizzaHit", 0, 0f);
			spring.enabled = true;
			ball.isKinematic = true;
			ballhandlerrigid.isKinematic = true;
			ball.velocity = new Vector2(0,0);
			ball.transform.SetParent(slingshot.transform);
			ball.transform.localPosition = new Vector3 (0,-1, 0);

			ballhandler.transform.SetParent(transform);
			ballhandler.transform.localPosition = new Vector3(-0.8f, 0.3f, 0f);
			ballhandler.transform.localRotation = Quaternion.Euler(0f, 0f, 12f);

			release = false;
			timer = 0f;
		}


		if(coll.gameObject.name == "Pizza4")
		{

			if(selfsprite.sprite2D != null){
				Destroy(parent.gameObject.GetComponentInChildren<TweenAlpha>().gameObject);
				timer = 0;
				ss = Instantiate(splatprefab);
				ss.gameObject.transform.parent = parent.transform;
				ss.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
				ss.gameObject.transform.position = ball.transform.position;
			}
			
			if(selfsprite.sprite2D.name == "PizzaMaker-23")
			{
				coll.gameObject.GetComponent<UI2DSprite>().sprite2D = filled1pizzafrac4;
				ss.GetComponent<UI2DSprite>().color = pepperonisplat;
			}
			if(selfsprite.sprite2D.name == "PizzaMaker-24")
			{
				coll.gameObject.GetComponent<UI2DSprite>().sprite2D = filled2pizzafrac4;
				ss.GetComponent<UI2DSprite>().color = picklesplat;
			}
			if(selfsprite.sprite2D.name == "PizzaMaker-25")
			{
				coll.gameObject.GetComponent<UI2DSprite>().sprite2D = filled3pizzafrac4;
				ss.GetComponent<UI2DSprite>().color = mushroomsplat;
			}

			pizzaanim.Play("PizzaHit", 0, 0f);
			spring.enabled = true;
			ball.isKinematic = true;
			ballhandlerrigid.isKinematic = true;
			ball.velocity = new Vector2(0,0);
			ball.transform.SetParent(slingshot.transform);
			ball.transform.localPosition = new Vector3 (0,-1, 0);

			ballhandler.transform.SetParent(transform);
			ballhandler.transform.localPosition = new Vector3(-0.8f, 0.3f, 0f);
			ballhandler.transform.localRotation = Quaternion.Euler(0f, 0f, 12f);

			release = false;
			timer = 0f;
		}

		if(coll.gameObject.name == "Pizza6")
		{

			if(selfsprite.sprite2D != null){
				Destroy(parent.gameObject.GetComponentInChildren<TweenAlpha>().gameObject);
				timer = 0;
				ss = Instantiate(splatprefab);
				ss.gameObject.transform.parent = parent.transform;
				ss.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
				ss.gameObject.transform.position = ball.transform.position;
			}
			
			if(selfsprite.sprite2D.name == "PizzaMaker-23")
			{
				coll.gameObject.GetComponent<UI2DSprite>().sprite2D = filled1pizzafrac6;
				ss.GetComponent<UI2DSprite>().color = pepperonisplat;
			}
			if(selfsprite.sprite2D.name == "PizzaMaker-24")
			{
				coll.gameObject.GetComponent<UI2DSprite>().sprite2D = filled2pizzafrac6;
				ss.GetComponent<UI2DSprite>().color = picklesplat;
			}
			if(selfsprite.sprite2D.name == "PizzaMaker-25")
			{
				coll.gameObject.GetComponent<UI2DSprite>().sprite2D = filled3pizzafrac6;
				ss.GetComponent<UI2DSprite>().color = mushroomsplat;
			}

			pizzaanim.Play("PizzaHit", 0, 0f);
			spring.enabled = true;
			ball.isKinematic = true;
			ballhandlerrigid.isKinematic = true;
			ball.velocity = new Vector2(0,0);
			ball.transform.SetParent(slingshot.transform);
			ball.transform.localPosition = new Vector3 (0,-1, 0);

			ballhandler.transform.SetParent(transform);
			ballhandler.transform.localPosition = new Vector3(-0.8f, 0.3f, 0f);
			ballhandler.transform.localRotation = Quaternion.Euler(0f, 0f, 12f);

			release = false;
			timer = 0f;
		}

		if(coll.gameObject.name == "Pizza8")
		{

			if(selfsprite.sprite2D != null){
				Destroy(parent.gameObject.GetComponentInChildren<TweenAlpha>().gameObject);
				timer = 0;
				ss = Instantiate(splatprefab);
				ss.gameObject.transform.parent = parent.transform;
				ss.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
				ss.gameObject.transform.position = ball.transform.position;
			}
			
			if(selfsprite.sprite2D.name == "PizzaMaker-23")
			{
				coll.gameObject.GetComponent<UI2DSprite>().sprite2D = filled1pizzafrac8;
				ss.GetComponent<UI2DSprite>().color = pepperonisplat;
			}
			if(selfsprite.sprite2D.name == "PizzaMaker-24")
			{
				coll.gameObject.GetComponent<UI2DSprite>().sprite2D = filled2pizzafrac8;
				ss.GetComponent<UI2DSprite>().color = picklesplat;
			}
			if(selfsprite.sprite2D.name == "PizzaMaker-25")
			{
				coll.gameObject.GetComponent<UI2DSprite>().sprite2D = filled3pizzafrac8;
				ss.GetComponent<UI2DSprite>().color = mushroomsplat;
			}

			pizzaanim.Play("PizzaHit", 0, 0f);
			spring.enabled = true;
			ball.isKinematic = true;
			ballhandlerrigid.isKinematic = true;
			ball.velocity = new Vector2(0,0);
			ball.transform.SetParent(slingshot.transform);
			ball.transform.localPosition = new Vector3 (0,-1, 0);

			ballhandler.transform.SetParent(transform);
			ballhandler.transform.localPosition = new Vector3(-0.8f, 0.3f, 0f);
			ballhandler.transform.localRotation = Quaternion.Euler(0f, 0f, 12f);

			release = false;
			timer = 0f;
		}

		// Plays on every collision, including target hits and names that match no branch.
		splatplayer.Play();
	}

	// Update is called once per frame
	void Update()
	{
		if(clickon)
		{
			Dragging();
		}

		// Collider radius is 200 while the ball rests kinematic and 30 once it is dynamic.
		if(ball.isKinematic == true)
			selfcollider.radius = 200;
		else
			selfcollider.radius = 30;

		if(spring.enabled == true)
		{
			slingshotfront.enabled = true;
			slingshotback.enabled = true;

			if(ball.isKinematic == false)
			{
				// A drop in speed means the spring has passed its peak pull, so the joint is
				// released and the faster previous velocity is restored. Example: prevvel
				// magnitude 10, current 9, so the spring turns off and the ball keeps 10.
				if(prevvel.sqrMagnitude > ball.velocity.sqrMagnitude)
				{
					spring.enabled = false;
					ball.velocity = prevvel;
					// Turning springsound off then on in one frame re-runs its on-enable behaviour
					// each launch.
					springsound.SetActive(false);
					springsound.SetActive(true);
				}
			}

			// prevvel is recorded only after release, so pointer movement during a drag never
			// counts as launch speed.
			if(clickon == false)
			{
				prevvel = ball.velocity;
				linerenderupdate();
			}
		}
		else
		{
			// This branch also runs while the ball is held, since pressing disables the spring, so
			// timer counts from the press as well as from launch.
			slingshotfront.enabled = false;
			slingshotback.enabled = false;

			release = true;
		}


		if(release == true)
		{
			timer += Time.deltaTime;

			// Three seconds after release started with no pizza hit, the ball is reset the same
			// way as after a pizza collision.
			if(timer >= 3)
			{
				ball.isKinematic = true;
				ballhandlerrigid.isKinematic = true;
				spring.enabled = true;
				ball.velocity = new Vector2(0,0);
				ball.transform.SetParent(slingshot.transform);
				ball.transform.localPosition = new Vector3 (0,-1, 0);

				ballhandler.transform.SetParent(transform);
				ballhandler.transform.localPosition = new Vector3(-0.8f, 0.3f, 0f);
				ballhandler.transform.localRotation = Quaternion.Euler(0f, 0f, 12f);

				release = false;
				timer = 0;
			}
		}
	}
}
