/*
 * Declares fields only: scene references, tuning values and runtime state for a paged
 * table-of-contents panel and its topic-details view, with topic-detail items built from a prefab.
 */
using System.Collections.Generic;
using UnityEngine;

public class TableOfContents : MonoBehaviour
{
	public GameObject panelTableOfContents;
	public GameObject panelTableOfContentsButton;
	public UIScrollView panelTableOfContentsScrollView;
	public bool displayTableOfContents = false;
	public Vector3 panelTableOfContentsHidePosition;


	/// <summary>
	/// Page counts are kept per entry in this Inspector-set array.
	/// </summary>
	public int[] panelTableOfContentsPageQuantity;


	public UIPanel panelTableOfContentsTopicDetails;
	public UILabel labelTableOfContentsTopicDetailsHeader;
	public UILabel labelTableOfContentsTopicDetailsBody;
	public TableOfContents_TopicChangeOnTap prefabTopicDetailItem;
	public Transform parentTopicDetailItem;
	public UIScrollView scrollViewTopicDetailItem;

	public GameObject[] objectTableOfContentsTypeCurrentIndicator;
	List<string> listTableOfContentsShortcut = new List<string>();
	List<TableOfContents_TopicChangeOnTap> listTopicDetailItem = new List<TableOfContents_TopicChangeOnTap>();
	/// <summary>
	/// The topic-detail scroll view's starting position is (-15, -140, 0).
	/// </summary>
	Vector3 scrollViewTopicDetailItemInitPos = new Vector3(-15f, -140f, 0f);



	public float panelTableOfContentsLerpRate = 12f;
	public float panelTableOfContentsPageWidth = 800f;
	public float panelTableOfContentsPageSwitchThreshold = 20f;
	/// <summary>
	/// The topic-details scale starts at 0.
	/// </summary>
	float panelTableOfContentsTopicDetailsScale = 0f;

	bool panelTableOfContentsTopicDetailsDisplay;
    bool panelTableOfContentsIsDragging;
    bool panelTableOfContentsIsSwitchingPage;
    /// <summary>
    /// The page counter starts at 1, not 0.
    /// </summary>
    int panelTableOfContentsCurrentPage = 1;
    int panelTableOfContentsCurrentPageDelta;
    int panelTableOfContentsType = 0;

	/// <summary>
	/// Fallback text for a topic whose description is empty; being public, it can be changed in the
	/// Inspector.
	/// </summary>
	public string labelTableOfContentsTopicDetailsBodyEmptyDescReplace = "No description available.";
	/// <summary>
	/// Vector3.down * 100 gives (0, -100, 0).
	/// </summary>
	public Vector3 topicDetailItemOtherPos = Vector3.down * 100f;
}
