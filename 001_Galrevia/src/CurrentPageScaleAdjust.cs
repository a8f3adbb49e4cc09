using UnityEngine;

/// <summary>
/// Scales an intro-page button from the intro manager's current page and closing state. Its
/// collider is enabled only when the button can be tapped.
/// </summary>
public class CurrentPageScaleAdjust : MonoBehaviour 
{
	public IntroManager introManager;

	public int pageNumber = 1;
	
	public InteractType buttonType;

	float currentScale;
	public float scaleChangeRate = 4f;

	BoxCollider mCol;

	void Awake()
	{
		mCol = GetComponent<BoxCollider>();
		// Starts at scale 0 so the button grows in from nothing.
		currentScale = 0f;
		transform.localScale = Vector3.one * currentScale;
	}

	void Update()
	{
		// Manage sprite scaling in terms of being the active page.
		switch(buttonType)
		{
		case InteractType.singleAndFixedPage:
		{
			// Increase the scale if the current page is this one.
			if(pageNumber == introManager.currentPage && !introManager.isClosing)
			{
				currentScale+= Time.deltaTime * scaleChangeRate;
				mCol.enabled = false;
				
				if(currentScale > 1f)
				{
					currentScale = 1f;
				}
			}
			// Decrease the scale if the intro is closing.
			else if(introManager.isClosing)
			{
				currentScale-= Time.deltaTime * scaleChangeRate;
				mCol.enabled = false;
				
				if(currentScale < 0f)
				{
					currentScale = 0f;
				}
			}
			// If the current page is another valid page, shrink scale down to default 50%.
			else
			{
				// Inactive page buttons shrink to 0.5 at most and stay tappable, which lets the
				// player jump to that page.
				currentScale-= Time.deltaTime * scaleChangeRate;
				mCol.enabled = true;
				
				// Make scale 50% for all unselected buttons.
				if(currentScale < 0.5f)
				{
					currentScale = 0.5f;
				}
			}
			
			break;
		}
			
		case InteractType.moveToNextPage:
		case InteractType.moveToPreviousPage:
		{
			// Decrease the scale if the current page is this one.
			if(pageNumber == introManager.currentPage && !introManager.isClosing)
			{
				currentScale-= Time.deltaTime * scaleChangeRate;
				mCol.enabled = false;
				
				if(currentScale < 0f)
				{
					currentScale = 0f;
				}
			}
			// Decrease the scale if the intro is closing.
			else if(introManager.isClosing)
			{
				currentScale-= Time.deltaTime * scaleChangeRate;
				mCol.enabled = false;
				
				if(currentScale < 0f)
				{
					currentScale = 0f;
				}
			}
			else
			{
				currentScale+= Time.deltaTime * scaleChangeRate;
				mCol.enabled = true;
				
				if(currentScale > 1f)
				{
					currentScale = 1f;
				}
			}
			
			break;
		}
		}
		
		transform.localScale = Vector3.one * currentScale;
	}
	
	public void TappedOn()
	{
		switch(buttonType)
		{
		case InteractType.singleAndFixedPage:
		{
			introManager.currentPage = pageNumber;
			break;
		}
			
		case InteractType.moveToNextPage:
		{
			// No bounds are checked here, so the page number can go past the first or last page.
			introManager.currentPage ++;
			break;
		}
			
		case InteractType.moveToPreviousPage:
		{
			introManager.currentPage --;
			break;
		}
		}
	}
	
	public enum InteractType
	{
		singleAndFixedPage,
		moveToNextPage,
		moveToPreviousPage
	}
}
