/*
 * Turns a button's horizontal drag into scrolling through userManager.ScrollAlpha, snapping the
 * button back to its start whenever it is not being dragged.
 */
using UnityEngine;

public class GradeButtonDragging : MonoBehaviour 
{
	private float draggableBoxLastPosX;
	private Vector3 initialPosition;
	public UserInformationWindow userManager;
	public float scrollBarModifyMultiplier = 0.15f;
	public float scrollViewModifyMultiplier = 16;	
	private bool isDragging;
	public UIScrollBar scrollBarSystem;
    

	void Awake()
	{
		initialPosition = transform.localPosition;
    }
    
	public void StartDrag()
	{
		isDragging = true;
    }
	
	public void StopDrag()
	{
		isDragging = false;
    }
	
	void Update()
	{
		if(isDragging == true)
		{
			float differenceX = transform.localPosition.x - draggableBoxLastPosX;
			// Movement since the previous frame is inverted and scaled: moving 2 units right with
			// a multiplier of 16 scrolls by -32.
			userManager.ScrollAlpha(-differenceX * scrollViewModifyMultiplier);
        }
        else
        {
            transform.localPosition = new Vector3(initialPosition.x, initialPosition.y, initialPosition.z);
		}
		draggableBoxLastPosX = transform.localPosition.x;
    }
}
