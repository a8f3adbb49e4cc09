/*
 * Switches a topic button between normal and selected visuals and passes the selection to the
 * planet selection menu; a locked button plays an envelope animation instead.
 */
using UnityEngine;

public class TopicSelectionButton : MonoBehaviour
{
	public GameObject buttonInNormal;
	public GameObject buttonInSelected;
	public Animator animatorEnvelope;

	private PlanetSelectionMenuV4 planetSelectionMenuRef;

	private int systemNumber;

	private int subsystemNumber;

	private bool isLocked;

    /// <summary>
    /// Must run before OnSelected, which calls the stored menu reference.
    /// </summary>
    public void SetUp(PlanetSelectionMenuV4 planetSelectionMenuRef, int systemNumber, int subsystemNumber)
	{
		this.planetSelectionMenuRef = planetSelectionMenuRef;

		this.systemNumber = systemNumber;
		this.subsystemNumber = subsystemNumber;
	}

	public void OnSelected()
	{
		if (!isLocked)
		{
			buttonInNormal.SetActive(false);
			buttonInSelected.SetActive(true);

			planetSelectionMenuRef.OnTopicSelectionButtonSelected(systemNumber, subsystemNumber);
		}
		else
		{
			// The envelope object is activated before its Animator is told to play.
			this.animatorEnvelope.gameObject.SetActive(true);
			this.animatorEnvelope.Play("clip");
		}
	}

	/// <summary>
	/// Restores the normal visual without notifying the menu.
	/// </summary>
	public void OnDeselected()
	{
		buttonInNormal.SetActive(true);
		buttonInSelected.SetActive(false);
	}
}
