/*
 * Pooled, pressable point cells, each worth pointWorth and sharing one static registry. Awake
 * registers every instance, and Start hides it through Configure. Spawn later reuses the first
 * inactive cell of a given Type. Holding a press for longer than timeBreak either collects a
 * worth-1 cell or splits a bigger cell into ten cells of the next Type. A press released over the
 * cell collects it instead. Collected points are passed to GameManagerP10.collectedPoint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P10CellController : MonoBehaviour
{
	public enum Type
	{
		Thousand,
		Hundred,
		Ten,
		One
	}

	private enum states
	{
		Idle,
		Pressing
	}

	public int pointWorth;

	public GameObject eyesOpen;

	public GameObject eyesClose;

	public AudioClip[] s_splitArr;

	public AudioClip[] s_chargeArr;

	public AudioClip[] s_popArr;

	public GameObject splitParticle;

	public float timeBreak = 0.5f;

	public Type type;

	/// <summary>
	/// Shared by all instances and filled in Awake, so Spawn and Reset can search or reset the
	/// whole pool without scene lookups.
	/// </summary>
	private static List<P10CellController> cellControllers;

	private float pressTime;

	private states currentState;

	private GameManagerP10 gm;

	private bool isPlayingSound;

	private bool isSplited;

	public MusicManagerP10 musicManager;

	protected void Awake()
	{
		if (cellControllers == null)
		{
			cellControllers = new List<P10CellController>();
		}
		cellControllers.Add(this);
	}

	private void Start()
	{
		gm = GameObject.FindWithTag("GameManager").GetComponent<GameManagerP10>();
		Configure();
	}

	/// <summary>
	/// Runs only while a press is active. Hold time grows only in frames whose last UI hit is this
	/// collider. Past 0.2 s it starts the charge sound and closes the eyes once. Past timeBreak it
	/// resets the timer and acts on the cell.
	/// </summary>
	private void FixedUpdate()
	{
		if (currentState != states.Pressing)
		{
			return;
		}
		if (UICamera.lastHit.collider == base.GetComponent<Collider>())
		{
			pressTime += Time.deltaTime;
		}
		// isPlayingSound keeps the charge sound from being started again on every physics step of
		// the same press.
		if (pressTime > 0.2f && !isPlayingSound)
		{
			isPlayingSound = true;
			GetComponent<AudioSource>().PlayOneShot(s_chargeArr[Random.Range(0, s_chargeArr.Length)]);
			eyesOpen.SetActive(value: false);
			eyesClose.SetActive(value: true);
		}
		if (pressTime > timeBreak)
		{
			pressTime = 0f;
			// A worth-1 cell is collected right away and set back to Idle, so holding it cannot
			// trigger again.
			if (pointWorth == 1)
			{
				StartCoroutine(popAnim());
				gm.collectedPoint(pointWorth);
				currentState = states.Idle;
			}
			else if (base.gameObject.GetComponent<UISprite>().spriteName == "TTU_100_object")
			{
				TweenRotation.Begin(base.gameObject, 0.4f, Quaternion.Euler(0f, 0f, 360f));
			}
			else
			{
				StartCoroutine(animSplit());
			}
		}
	}

	/// <summary>
	/// Returns the first inactive pooled cell of the requested type, or null after logging when
	/// none is free. The cell is made non-kinematic with gravity and collider on, then grows from
	/// zero to full scale over 0.3 s with a bounce.
	/// </summary>
	public static P10CellController Spawn(Type type, Vector3 location)
	{
		foreach (P10CellController cellController in cellControllers)
		{
			if (!cellController.gameObject.activeSelf && cellController.type == type)
			{
				cellController.gameObject.SetActive(value: true);
				cellController.gameObject.GetComponent<Rigidbody>().isKinematic = false;
				cellController.transform.localPosition = location;
				cellController.transform.localScale = new Vector3(0f, 0f, 0f);
				UITweener tween = TweenScale.Begin(cellController.gameObject, 0.3f, new Vector3(1f, 1f, 1f));
				cellController.gameObject.GetComponent<Rigidbody>().useGravity = true;
				cellController.gameObject.GetComponent<SphereCollider>().enabled = true;
				tween.method = UITweener.Method.BounceIn;
				return cellController;
			}
		}
		Debug.Log("No " + type + " cell available to spawn. Add more to the scene.");
		return null;
	}

	/// <summary>
	/// Calls Configure on every registered cell, which returns the whole pool to its hidden,
	/// kinematic state.
	/// </summary>
	public static void Reset()
	{
		foreach (P10CellController cellController in cellControllers)
		{
			cellController.Configure();
		}
	}

	private void Configure()
	{
		base.gameObject.GetComponent<Rigidbody>().isKinematic = true;
		base.gameObject.SetActive(value: false);
	}

	/// <summary>
	/// The list is set to null once the last cell is removed, and the next Awake recreates it.
	/// </summary>
	protected void OnDestroy()
	{
		cellControllers.Remove(this);
		if (cellControllers.Count == 0)
		{
			cellControllers = null;
		}
	}

	/// <summary>
	/// The state is set to Pressing before the early return, so a press starts the FixedUpdate
	/// timer. On release the state drops to Idle. The cell is collected only if the press was still
	/// active and the pointer's last hit is this collider.
	/// </summary>
	private void OnPress(bool isPressed)
	{
		Debug.Log(isPressed);
		states previousState = currentState;
		currentState = states.Pressing;
		if (isPressed)
		{
			return;
		}
		GetComponent<AudioSource>().Stop();
		isPlayingSound = false;
		Debug.Log("Not Released On Object");
		currentState = states.Idle;
		pressTime = 0f;
		// After a split the eyes are left as animSplit set them.
		if (!isSplited)
		{
			eyesOpen.SetActive(value: true);
			eyesClose.SetActive(value: false);
		}
		if (previousState == states.Pressing && UICamera.lastHit.collider == base.GetComponent<Collider>())
		{
			Debug.Log("Released On " + base.gameObject.name);
			StartCoroutine(popAnim());
			gm.collectedPoint(pointWorth);
		}
	}

	private IEnumerator popAnim()
	{
		GetComponent<AudioSource>().Stop();
		GetComponent<AudioSource>().PlayOneShot(s_popArr[Random.Range(0, s_popArr.Length)]);
		UITweener tw1 = TweenScale.Begin(base.gameObject, 0.1f, Vector3.zero);
		tw1.method = UITweener.Method.EaseInOut;
		eyesOpen.SetActive(value: true);
		eyesClose.SetActive(value: false);
		yield return new WaitForSeconds(0.2f);
		base.gameObject.SetActive(value: false);
	}

	/// <summary>
	/// Shrinks and disables this cell, then spawns ten cells of the next enum value around its
	/// position. The particle stays visible for 2 s before both are hidden. Spawns return null once
	/// that type's pool is empty.
	/// </summary>
	private IEnumerator animSplit()
	{
		isSplited = true;
		GetComponent<AudioSource>().Stop();
		musicManager.PlayBreakAudio();
		UITweener tw1 = TweenScale.Begin(base.gameObject, 0.1f, Vector3.zero);
		tw1.method = UITweener.Method.EaseInOut;
		GetComponent<Rigidbody>().useGravity = false;
		base.gameObject.GetComponent<SphereCollider>().enabled = false;
		eyesOpen.SetActive(value: true);
		eyesClose.SetActive(value: false);
		yield return new WaitForSeconds(0.2f);
		splitParticle.SetActive(value: true);
		Type typeToSpawn = type + 1;
		print("typeToSpawn : " + typeToSpawn);
		Vector3 center = base.transform.localPosition;
		int i = 0;
		while (i < 10)
		{
			Spawn(typeToSpawn, RandomCircle(center, 10f));
			i++;
		}
		yield return new WaitForSeconds(2f);
		splitParticle.SetActive(value: false);
		base.gameObject.SetActive(value: false);
	}

	/// <summary>
	/// Picks a random angle as a fraction of 360 degrees. For example, a value of 0.25 gives 90
	/// degrees, so with radius 10 the point is center plus 10 on x and plus 0 on y. The z value is
	/// kept from the center.
	/// </summary>
	private Vector3 RandomCircle(Vector3 center, float radius)
	{
		float value = Random.value;
		Vector3 result = default(Vector3);
		result.x = center.x + radius * Mathf.Sin(value * 360f * Mathf.Deg2Rad);
		result.y = center.y + radius * Mathf.Cos(value * 360f * Mathf.Deg2Rad);
		result.z = center.z;
		return result;
	}
}
