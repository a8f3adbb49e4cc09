/*
 * Makes each shape a toggle: a press switches its highlight child, changes the manager's count
 * label by one, and plays a number voice-over and a press sound. When its fade tween finishes, the
 * shape is reset and put back under the manager's shape parent.
 */
using UnityEngine;

public class DatalienThemePark_Shape : MonoBehaviour
{
	public GameManager_DatalienThemePark_Proto1 manager;
	
	private GameObject highlight;
	private AudioSource audioSource;
	private TweenAlpha tweenAlpha;

	#region Unity_Events

	// Start is called before the first frame update
	void Start()
    {
		// The first child is taken as the highlight, and it starts hidden.
		highlight = transform.GetChild(0).gameObject;
		highlight.SetActive(false);

		audioSource = GetComponent<AudioSource>();
		tweenAlpha = GetComponent<TweenAlpha>();
		tweenAlpha.ResetToBeginning();
	}

	#endregion Unity_Events

	#region Shape_Methods

	public void Obj_OnPress()
	{
		Debug.Log("Shape Pressed");
		
		// Each press undoes or repeats the last change, so pressing twice leaves the label as it
		// was.
		if(highlight.activeSelf)
		{
			highlight.SetActive(false);
			manager.a_Label.text = (int.Parse(manager.a_Label.text) - 1).ToString();
		}
		else
		{
			highlight.SetActive(true);
			manager.a_Label.text = (int.Parse(manager.a_Label.text) + 1).ToString();
		}

		manager.Anim_Numbers();
		// A count of zero or less plays no voice-over; the press sound still plays.
		if(int.Parse(manager.a_Label.text) > 0)
		{
			manager.numberVoiceOverHandler.PlayVoiceOverByContext(manager.a_Label.text);
		}
		audioSource.PlayOneShot(manager.audio_ObjPress);
	}

	public void TweenAlpha_OnFinished()
	{
		// The tween is rewound so the shape can fade again the next time it is used.
		tweenAlpha.ResetToBeginning();
		transform.parent = manager.shape_Parent;
	}

	#endregion Shape_Methods
}
