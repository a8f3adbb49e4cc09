/*
 * Sits over a row of ice blocks, collects the blocks inside its trigger child in highlight order,
 * and shows numeric solution buttons that scale in.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

public class P337_Highlighter : MonoBehaviour 
{
	[Serializable]
	public class IceBlockEndHighlightEvent : UnityEvent<List<P337_IceBlock>>
	{}

	private UIWidget widget;
	private P337_HighlightCollider highlightCollider;

	[SerializeField]
	private TweenScale solutionChoiceTweenScale;

	private Transform solutionChoiceTransform;

	[SerializeField]
	private P337_SolutionButton[] solutionButtons;

	public int width
	{
		get
		{
			return widget.width;
		}
		set
		{
			widget.width = value;
		}
	}

	public IceBlockEndHighlightEvent onEndHighlight =  new IceBlockEndHighlightEvent();

	public List<P337_IceBlock> lastSelection;

	private void Awake ()
	{
		widget = GetComponent<UIWidget> ();
		highlightCollider = GetComponentInChildren<P337_HighlightCollider> ();
		solutionChoiceTransform = solutionChoiceTweenScale.transform;
	}

	public List<P337_IceBlock> GetHighlighted ()
	{
		// lastSelection is reused, so a list returned by an earlier call is emptied and refilled
		// here.
		lastSelection.Clear ();

		var colliders = highlightCollider.GetContent();

		foreach (var collider in colliders) 
		{
			lastSelection.Add(collider.GetComponent<P337_IceBlock> ());
		}

		// Copying into lastSelection first matters, because GetContent returns the collider's own
		// list, which Clear empties.
		highlightCollider.Clear ();

		return lastSelection;
	}

	public void ShowSolutionChoice (List<int> possibleAnswers)
	{	
		solutionChoiceTransform.localScale = Vector3.zero;

		solutionChoiceTweenScale.ResetToBeginning ();

		// possibleAnswers needs at least as many entries as there are buttons; extra entries are
		// ignored.
		for (int i = 0; i < solutionButtons.Length; i++) 
		{
			solutionButtons [i].SetData( possibleAnswers[i].ToString() );
		}

		solutionChoiceTweenScale.PlayForward ();
	}

	public void HideSolutionChoice ()
	{
		// Deactivates the whole highlighter, not only the choice panel.
		solutionChoiceTransform.localScale = Vector3.zero;

		gameObject.SetActive (false);
	}
}
