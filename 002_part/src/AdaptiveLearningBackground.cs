/*
 * Switches which set of background objects is visible, with one set for each of five levels. Awake
 * gathers every distinct object from the five arrays, attaches an AdaptiveLearningBackgroundObject
 * flag to each and deactivates them all. Each ShowLevel call passes one array to Show, which
 * activates and animates objects newly in that set. Show then hides objects from the previous set
 * that are not in the new one, and lastShowingBackgroundObjects records which set that was.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdaptiveLearningBackground : MonoBehaviour
{
	[SerializeField]
	private GameObject[] backgroundObjectsForLevelOne = null;
	[SerializeField]
	private GameObject[] backgroundObjectsForLevelTwo = null;
	[SerializeField]
	private GameObject[] backgroundObjectsForLevelThree = null;
	[SerializeField]
	private GameObject[] backgroundObjectsForLevelFour = null;
	[SerializeField]
	private GameObject[] backgroundObjectsForLevelFive = null;
	/// <summary>
	/// When true, an object and its descendants are activated and every flag component among them
	/// is marked showing; when false, only the object itself is.
	/// </summary>
	[SerializeField]
	private bool isShowingObjectIncludingChildren = true;

	private List<GameObject> allBackgroundObjectList;
	/// <summary>
	/// The array passed to the last Show call; it is empty until the first call, so that call hides
	/// nothing.
	/// </summary>
	private GameObject[] lastShowingBackgroundObjects;

	private const string APPEAR_STATE_NAME = "Appear";
	private const string DISAPPEAR_STATE_NAME = "Disappear";

	private void Awake()
	{
		allBackgroundObjectList = new List<GameObject>();
		AddBackgroundObjectsIntoList(backgroundObjectsForLevelOne);
		AddBackgroundObjectsIntoList(backgroundObjectsForLevelTwo);
		AddBackgroundObjectsIntoList(backgroundObjectsForLevelThree);
		AddBackgroundObjectsIntoList(backgroundObjectsForLevelFour);
		AddBackgroundObjectsIntoList(backgroundObjectsForLevelFive);
				
		int numberOfBackgroundObjects = allBackgroundObjectList.Count;
		for(int i = 0; i < numberOfBackgroundObjects; i++)
		{
			GameObject backgroundObject = allBackgroundObjectList[i];
			// Null slots are skipped here and in Show; each listed object gets here the flag that
			// Show later reads with GetComponent.
			if(backgroundObject != null)
			{
				AdaptiveLearningBackgroundObject backgroundObjectManager = backgroundObject.AddComponent<AdaptiveLearningBackgroundObject>();
				backgroundObjectManager.SetIsShowing(false);
				backgroundObject.SetActive(false);
			}
		}

		lastShowingBackgroundObjects = new GameObject[0];
	}

	/// <summary>
	/// Contains keeps an object listed under several levels from getting a second flag component.
	/// </summary>
	private void AddBackgroundObjectsIntoList(GameObject[] backgroundObjects)
	{
		int numberOfObjects = backgroundObjects.Length;
		for(int i = 0; i < numberOfObjects; i++)
		{
			GameObject backgroundObject = backgroundObjects[i];
			if(!allBackgroundObjectList.Contains(backgroundObject))
			{
				allBackgroundObjectList.Add(backgroundObject);
			}
		}
	}

	public void ShowLevelOne()
	{
		Show(backgroundObjectsForLevelOne);
	}

	public void ShowLevelTwo()
	{
		Show(backgroundObjectsForLevelTwo);
	}

	public void ShowLevelThree()
	{
		Show(backgroundObjectsForLevelThree);
	}

	public void ShowLevelFour()
	{
		Show(backgroundObjectsForLevelFour);
	}

	public void ShowLevelFive()
	{
		Show(backgroundObjectsForLevelFive);
	}		

	private void Show(GameObject[] showingObjects)
	{
		// Starts as every previously shown object, and objects in the new set are removed below.
		// Example: last [A,B], new [B,C] leaves [A], so A hides, B is untouched and C appears.
		List<GameObject> needToBeDeactivatedObjectList = new List<GameObject>(lastShowingBackgroundObjects);

		int numberOfObjectsToBeShown = showingObjects.Length;
		for(int i = 0; i < numberOfObjectsToBeShown; i++)
		{
			GameObject showingObject = showingObjects[i];
			if(showingObject != null)
			{
				AdaptiveLearningBackgroundObject backgroundObjectManager = showingObject.GetComponent<AdaptiveLearningBackgroundObject>();
				// Objects already showing keep their state, so Appear does not restart for them.
				if(!backgroundObjectManager.GetIsShowing())
				{
					if(isShowingObjectIncludingChildren)
					{
						GameObjectHelper.SetActiveRecursively(showingObject, true);
						AdaptiveLearningBackgroundObject[] backgroundObjectManagerArray = showingObject.GetComponentsInChildren<AdaptiveLearningBackgroundObject>();
						foreach(AdaptiveLearningBackgroundObject backgroundObjectManagerInList in backgroundObjectManagerArray)
						{
							backgroundObjectManagerInList.SetIsShowing(true);
						}
					}
					else
					{
						showingObject.SetActive(true);
						backgroundObjectManager.SetIsShowing(true);
					}

					Animator showingObjectAnimator = showingObject.GetComponent<Animator>();
					if(showingObjectAnimator != null)
					{
						// Appear restarts from time 0 on layer 0 whenever an object is newly
						// shown.
						showingObjectAnimator.Play(APPEAR_STATE_NAME, 0, 0f);
					}
				}
				needToBeDeactivatedObjectList.Remove(showingObject);
			}			
		}

		int numberOfObjectsNeedToBeDeactivated = needToBeDeactivatedObjectList.Count;
		for(int i = 0; i < numberOfObjectsNeedToBeDeactivated; i++)
		{
			GameObject needToBeDeactivatedObject = needToBeDeactivatedObjectList[i];
			if(needToBeDeactivatedObject != null)
			{				
				AdaptiveLearningBackgroundObject backgroundObjectManager = needToBeDeactivatedObject.GetComponent<AdaptiveLearningBackgroundObject>();
				if(backgroundObjectManager.GetIsShowing())
				{
					backgroundObjectManager.SetIsShowing(false);

					Animator showingObjectAnimator = needToBeDeactivatedObject.GetComponent<Animator>();
					if(showingObjectAnimator != null)
					{
						// With a Disappear state the object stays active while that animation
						// plays, and this class does not deactivate it afterwards; without one it
						// is deactivated at once.
						if(showingObjectAnimator.HasState(0, Animator.StringToHash(DISAPPEAR_STATE_NAME)))
						{
							showingObjectAnimator.Play(DISAPPEAR_STATE_NAME, 0, 0f);
						}
						else
						{
							needToBeDeactivatedObject.SetActive(false);
						}
					}
					else
					{
						needToBeDeactivatedObject.SetActive(false);
					}
				}
			}
		}

		lastShowingBackgroundObjects = showingObjects;
	}
}
