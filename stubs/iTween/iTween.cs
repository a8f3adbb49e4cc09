// Stand-in for the iTween plug-in (tweening library, global namespace): ValueTo tweens a number on the engine's frames and reports through SendMessage; PutOnPath places an object on a smooth path through points; DrawPath draws no gizmos (no renderer).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	// Defaults of the library when a tween's arguments leave them out.
	private const float DefaultTime = 1f;
	private const string DefaultEaseType = "easeoutexpo";

	private Hashtable tweenArguments;
	private float from;
	private float to;
	private float time;
	private float delay;
	private string easeType;
	private string onUpdate;
	private string onComplete;

	private float delayElapsed;
	private float runningTime;
	private bool isRunning;
	private bool isDone;

	/// <summary>
	/// Pairs the arguments into a table: name, value, name, value... An odd last argument is
	/// dropped.
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable hashTable = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0)
		{
			Debug.LogError("iTween Error: Hash needs an even number of arguments (name, value pairs).");
		}
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hashTable[args[i]] = args[i + 1];
		}
		return hashTable;
	}

	/// <summary>
	/// Tweens a number from "from" to "to" over "time" seconds (after "delay"), easing by
	/// "easetype", and sends the value to the target's "onupdate" method every frame and finally
	/// calls its "oncomplete" method. Argument names are not case-sensitive.
	/// </summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		args = CleanArgs(args);
		if (target == null)
		{
			return;
		}
		if (!args.Contains("onupdate") || !args.Contains("from") || !args.Contains("to"))
		{
			Debug.LogError("iTween Error: ValueTo needs 'from', 'to' and an 'onupdate' method that takes the tweened value.");
			return;
		}
		if (!(args["from"] is float) || !(args["to"] is float))
		{
			Debug.LogError("iTween Error: this ValueTo tweens numbers only.");
			return;
		}

		iTween tween = target.AddComponent<iTween>();
		tween.tweenArguments = args;
		tween.from = (float)args["from"];
		tween.to = (float)args["to"];
		tween.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : DefaultTime;
		tween.delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		tween.easeType = args.Contains("easetype") ? args["easetype"].ToString().ToLowerInvariant() : DefaultEaseType;
		tween.onUpdate = args["onupdate"] as string;
		tween.onComplete = args.Contains("oncomplete") ? args["oncomplete"] as string : null;
	}

	/// <summary>
	/// Puts the target at percent (0 = first point, 1 = last) along the smooth curve through the
	/// path's points.
	/// </summary>
	public static void PutOnPath(GameObject target, Transform[] path, float percent)
	{
		target.transform.position = Interp(PathControlPointGenerator(PathPoints(path)), percent);
	}

	/// <summary>
	/// Draws the path in the editor's scene view; there is no scene view here.
	/// </summary>
	public static void DrawPath(Transform[] path)
	{
	}

	void Update()
	{
		if (isDone)
		{
			return;
		}
		if (!isRunning)
		{
			delayElapsed += Time.deltaTime;
			if (delayElapsed < delay)
			{
				return;
			}
			TweenStart();
			if (isDone)
			{
				return;
			}
		}

		runningTime += Time.deltaTime;
		if (time > 0f && runningTime < time)
		{
			SendUpdate(Ease(easeType, from, to, runningTime / time));
		}
		else
		{
			// The last frame lands exactly on "to" before oncomplete.
			isDone = true;
			SendUpdate(to);
			if (!string.IsNullOrEmpty(onComplete))
			{
				gameObject.SendMessage(onComplete, null, SendMessageOptions.DontRequireReceiver);
			}
			Destroy(this);
		}
	}

	/// <summary>
	/// Two tweens may not run on one object at once: a running tween with other arguments is
	/// stopped, and a new tween identical to a running one is dropped.
	/// </summary>
	private void TweenStart()
	{
		foreach (iTween other in GetComponents<iTween>())
		{
			if (other == this || !other.isRunning || other.isDone)
			{
				continue;
			}
			if (SameArguments(other.tweenArguments, tweenArguments))
			{
				isDone = true;
				Destroy(this);
				return;
			}
			other.isDone = true;
			Destroy(other);
		}
		isRunning = true;
	}

	private void SendUpdate(float value)
	{
		gameObject.SendMessage(onUpdate, value, SendMessageOptions.DontRequireReceiver);
	}

	private static bool SameArguments(Hashtable a, Hashtable b)
	{
		if (a.Count != b.Count)
		{
			return false;
		}
		foreach (DictionaryEntry entry in b)
		{
			if (!a.Contains(entry.Key) || !Equals(a[entry.Key], entry.Value))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Names go to lower case, and whole and double numbers become floats.
	/// </summary>
	private static Hashtable CleanArgs(Hashtable args)
	{
		Hashtable cleaned = new Hashtable(args.Count);
		foreach (DictionaryEntry entry in args)
		{
			object value = entry.Value;
			if (value is int || value is double || value is long)
			{
				value = Convert.ToSingle(value);
			}
			cleaned[entry.Key.ToString().ToLowerInvariant()] = value;
		}
		return cleaned;
	}

	private static float Ease(string easeType, float start, float end, float value)
	{
		float change = end - start;
		switch (easeType)
		{
			case "linear":
				return start + change * value;
			case "easeinquart":
				return start + change * value * value * value * value;
			case "easeoutquart":
				value -= 1f;
				return start - change * (value * value * value * value - 1f);
			case "easeoutexpo":
				return start + change * (1f - Mathf.Pow(2f, -10f * value));
			default:
				Debug.LogWarning("iTween: ease type '" + easeType + "' is not known here; linear is used.");
				return start + change * value;
		}
	}

	private static Vector3[] PathPoints(Transform[] path)
	{
		Vector3[] points = new Vector3[path.Length];
		for (int i = 0; i < path.Length; i++)
		{
			points[i] = path[i].position;
		}
		return points;
	}

	/// <summary>
	/// Adds a mirrored point before the first and after the last, so the curve passes through
	/// both ends.
	/// </summary>
	private static Vector3[] PathControlPointGenerator(Vector3[] path)
	{
		Vector3[] points = new Vector3[path.Length + 2];
		Array.Copy(path, 0, points, 1, path.Length);
		points[0] = points[1] + (points[1] - points[2]);
		points[points.Length - 1] = points[points.Length - 2] + (points[points.Length - 2] - points[points.Length - 3]);
		// A closed path joins its ends smoothly.
		if (points[1] == points[points.Length - 2])
		{
			points[0] = points[points.Length - 3];
			points[points.Length - 1] = points[2];
		}
		return points;
	}

	/// <summary>
	/// Catmull-Rom interpolation over the sections between the control points; t runs 0 to 1 over
	/// all sections.
	/// </summary>
	private static Vector3 Interp(Vector3[] pts, float t)
	{
		int numSections = pts.Length - 3;
		int currPt = Mathf.Clamp(Mathf.FloorToInt(t * numSections), 0, numSections - 1);
		float u = t * numSections - currPt;

		Vector3 a = pts[currPt];
		Vector3 b = pts[currPt + 1];
		Vector3 c = pts[currPt + 2];
		Vector3 d = pts[currPt + 3];

		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u)
			+ (2f * a - 5f * b + 4f * c - d) * (u * u)
			+ (-a + c) * u
			+ 2f * b);
	}
}
