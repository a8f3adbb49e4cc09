/*
 * Holds an inspector-set flag telling whether a form creates a new profile.
 */
using UnityEngine;

public class SubmissionFormSettings : MonoBehaviour
{
	[SerializeField]
	private bool isCreatingNewProfile;

	public bool GetIsCreatingNewProfile()
	{
		return isCreatingNewProfile;
	}
}
