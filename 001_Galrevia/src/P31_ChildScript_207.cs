/*
 * Shows a child character as idle, happy or sad by switching state objects, and can hide the whole
 * child through its parent object.
 */
using UnityEngine;

public class P31_ChildScript_207 : MonoBehaviour
{
	public GameObject mainParent;
	public GameObject idleState;
	public GameObject happyState;
	public GameObject sadState;

	// Use this for initialization
	void Start ()
	{
	
	}

	public void OffChild()
	{
		mainParent.SetActive(false);
	}

	/// <summary>
	/// Turns the parent back on, so a child hidden by OffChild appears again in its idle state.
	/// </summary>
	public void ResetChild()
	{
		mainParent.SetActive(true);
		idleState.SetActive(true);
		happyState.SetActive(false);
		sadState.SetActive(false);
	}

	public void OnHappyState()
	{
		Debug.Log("on happy "+mainParent.name);
		happyState.SetActive(true);		
		idleState.SetActive(false);
	}

	public void OnSadState()
	{
		Debug.Log("on sad "+mainParent.name);
		sadState.SetActive(true);		
		idleState.SetActive(false);
	}
}
