/*
 * Tracks one shape's overlap with another shape tagged Three, works out on which side of that
 * shape it sits, and decides from both shapes' types whether that side can link. Unity's 2D
 * trigger callbacks drive the state: entering records the overlapped object, staying recomputes
 * the side flags and isAbleLinkSide through SetAllIsOverlap and CheckIsLinkable, and exiting
 * clears them. Update reads the same flags each frame to tint sprites. SetShapeData puts a shape
 * into the active state, and SetLocatedFarmGrid records a grid cell, makes the shape inactive and
 * clears its overlap state.
 */
using UnityEngine;

public class P12_ShapeObjectScript : MonoBehaviour {

	public enum ShapeType
	{
		DYNAMIC_QUAD=0,
		RIGHT_TRIANGLE,
		ISOSCELES_TRIANGLE,
		SINGLE_TRANPEZOID,
		DYNAMIC_PARALLALOGRAM
	}
	
	/// <summary>
	/// Read on the overlapped shape by CheckIsLinkable to pick a helper, and on this shape inside
	/// each helper.
	/// </summary>
	public ShapeType currentShapeType;

	public float shapeArea;

	public string optionString;
	
	public int scaleX;

	public int scaleY;

	/// <summary>
	/// True after SetShapeData and false after SetLocatedFarmGrid; it selects the branch taken in
	/// Update, OnTriggerStay2D and OnTriggerExit2D.
	/// </summary>
	public bool isActive;

	/// <summary>
	/// The side flags are written together by SetAllIsOverlap or CloseAllIsOverlap, so after
	/// OnTriggerStay2D exactly one side flag is true alongside isOverlap.
	/// </summary>
	public bool isOverlap;

	public bool isOverlapTop;

	public bool isOverlapBottom;

	public bool isOverlapLeft;

	public bool isOverlapRight;

	public Vector2 objectSize;

	public GameObject locatedFarmGrid;

	/// <summary>
	/// Grid indices handed to SetLocatedFarmGrid.
	/// </summary>
	public int locatePosX;

	public int locatePosY;

	public bool isGaming;

	public GameObject topCollider;

	public GameObject bottomCollider;

	public GameObject leftCollider;

	public GameObject rightCollider;

	/// <summary>
	/// Set on entering a Three-tagged trigger, and cleared on exit only while the shape is active.
	/// </summary>
	public GameObject overlappedObject;

	public GameObject overlappedCollider;

	/// <summary>
	/// Result of the last CheckIsLinkable run; reset to false on exit and on placement.
	/// </summary>
	public bool isAbleLinkSide;

	void Start () {
		isOverlap = false;
		isOverlapBottom = false;
		isOverlapLeft = false;
		isOverlapRight = false;
		isOverlapTop = false;
	}

	void Update () {

		// An active shape highlights the inactive Three-tagged shape it overlaps in blue at half
		// alpha; OnTriggerExit2D turns that shape grey again.
		if (isActive)
		{
			if (isOverlap)
			{
				if (overlappedObject != null)
				{
					if(overlappedObject.tag=="Three")
					{
						if(!overlappedObject.GetComponent<P12_ShapeObjectScript>().isActive)
						{
							overlappedObject.GetComponent<UI2DSprite>().color = Color.blue;
							overlappedObject.GetComponent<UI2DSprite>().alpha = 0.5f;
						}
					}
				}
			}
		}
		else
		{
			// A placed, inactive shape with no overlap takes a fixed tint at alpha 0.7 every frame
			// once isGaming is set.
			if(!isOverlap)
			{
				if(isGaming)
				{
					this.gameObject.GetComponent<UI2DSprite>().color = new Color(135/255f,140/255f,105/255f,0.7f);
					this.gameObject.GetComponent<UI2DSprite>().alpha = 0.7f;
				}
			}
		}
	}

	void OnTriggerEnter2D( Collider2D in_collider )
	{
		// Only Three-tagged colliders count, whatever isActive is; a second such collider replaces
		// the first in overlappedObject.
		if (in_collider.gameObject.tag == "Three")
		{
			isOverlap = true;
			overlappedObject = in_collider.gameObject;
		}
	}

	void OnTriggerStay2D( Collider2D in_collider )
	{
		// Runs for any collider still touching, but always measures against overlappedObject, not
		// in_collider.
		if(overlappedObject!=null)
		{
			if(isActive)
			{
				float posX = this.gameObject.transform.localPosition.x;
				float posY = this.gameObject.transform.localPosition.y;
				
				// Both reference points are local positions shifted by half the BoxCollider2D
				// size, rightward in x and downward in y.
				float targetX = overlappedObject.transform.localPosition.x+(overlappedObject.GetComponent<BoxCollider2D>().size.x/2);
				float targetY = overlappedObject.transform.localPosition.y-(overlappedObject.GetComponent<BoxCollider2D>().size.y/2);
				
				float centerX = this.gameObject.transform.localPosition.x+(this.gameObject.GetComponent<BoxCollider2D>().size.x/2);
				float centerY = this.gameObject.transform.localPosition.y-(this.gameObject.GetComponent<BoxCollider2D>().size.y/2);
				
				float distanceX = Mathf.Abs(centerX-targetX);
				float distanceY = Mathf.Abs(centerY-targetY);
				
				int overlappedScaleX = overlappedObject.GetComponent<P12_ShapeObjectScript>().scaleX;
				int overlappedScaleY = overlappedObject.GetComponent<P12_ShapeObjectScript>().scaleY;
				
				// Dividing by the overlapped shape's integer scales compares the gaps in its own
				// units; a scale of zero gives an infinite or NaN float distance.
				distanceX = distanceX/overlappedScaleX;
				distanceY = distanceY/overlappedScaleY;
				
				Debug.Log("distanceX: "+distanceX+", distanceY: "+distanceY);
				
				// A larger scaled horizontal gap means side contact. Example: centre (10,-5),
				// target (4,-8), overlapped scales 2 and 1 give distanceX 6/2 = 3 and distanceY
				// 3/1 = 3; the tie goes to the vertical branch, and posY against -8 then picks top
				// or down.
				if(distanceX>distanceY)
				{
					// The side test compares this shape's unshifted position with the overlapped
					// shape's shifted point, not the two shifted points.
					if(posX > targetX)
					{
						Debug.Log(this.gameObject.name+"at right side");
						SetAllIsOverlap(true,false,false,false,true);
					}
					else
					{
						Debug.Log(this.gameObject.name+"at left side");
						SetAllIsOverlap(true,false,false,true,false);
					}
				}
				else
				{
					if(posY > targetY)
					{
						Debug.Log(this.gameObject.name+"at top side");
						SetAllIsOverlap(true,true,false,false,false);
					}
					else
					{
						Debug.Log(this.gameObject.name+"at down side");
						SetAllIsOverlap(true,false,true,false,false);
					}
				}
				
				// Must run after the flags are set, because every helper reads them; if no helper
				// branch matches, isAbleLinkSide keeps its previous value.
				CheckIsLinkable(overlappedObject);
				if(isAbleLinkSide)
				{
					Debug.Log("is linkable");
				}
			}
		}
	}

	void OnTriggerExit2D( Collider2D in_collider )
	{
		if(isActive)
		{
			// Exits from other colliders are ignored, so they do not drop the tracked overlap.
			if(in_collider.gameObject == overlappedObject)
			{
				isAbleLinkSide = false;
				CloseAllIsOverlap();
				if(overlappedObject.tag=="Three")
				{
					if(!overlappedObject.GetComponent<P12_ShapeObjectScript>().isActive)
					{
						overlappedObject.GetComponent<UI2DSprite>().color = Color.grey;
						overlappedObject.GetComponent<UI2DSprite>().alpha = 0.5f;
					}
				}
				
				// With the reference cleared, OnTriggerStay2D does nothing until a new
				// Three-tagged collider enters.
				overlappedObject = null;
			}
		}
		else if(in_collider.gameObject == overlappedObject)
		{
			// While inactive, the reference is kept and the overlapped object is greyed without
			// checking its tag or its isActive.
			CloseAllIsOverlap();
			overlappedObject.GetComponent<UI2DSprite>().color = Color.grey;
			overlappedObject.GetComponent<UI2DSprite>().alpha = 0.5f;
		}
	}

	/// <summary>
	/// Makes the shape active and in play with its area, option and grid scales; scaleX and scaleY
	/// later divide distances in the OnTriggerStay2D of any shape that overlaps this one.
	/// </summary>
	public void SetShapeData(float in_size, string in_option, int in_scaleX, int in_scaleY)
	{
		isOverlap = false;
		isActive = true;
		shapeArea = in_size;
		optionString = in_option;
		scaleX = in_scaleX;
		scaleY = in_scaleY;
		isGaming = true;
	}

	/// <summary>
	/// Fixes the shape to grid cell (in_XID, in_YID) and leaves the active state, clearing link and
	/// overlap so Update switches to the placed-shape tint.
	/// </summary>
	public void SetLocatedFarmGrid( int in_XID, int in_YID, GameObject in_farmGrid )
	{
		locatedFarmGrid = in_farmGrid;
		locatePosX = in_XID;
		locatePosY = in_YID;
		isActive = false;
		isAbleLinkSide = false;
		CloseAllIsOverlap();
	}

	public void CloseAllIsOverlap()
	{
		isOverlap = false;
		isOverlapTop = false;
		isOverlapBottom = false;
		isOverlapLeft = false;
		isOverlapRight = false;
	}

	public void SetAllIsOverlap(bool in_isOverlap, bool in_isTop, bool in_isDown, bool in_isLeft, bool in_isRight)
	{
		isOverlap = in_isOverlap;
		isOverlapTop = in_isTop;
		isOverlapBottom = in_isDown;
		isOverlapLeft = in_isLeft;
		isOverlapRight = in_isRight;
	}

	/// <summary>
	/// Dispatches on the overlapped shape's type; each helper then checks which side flag is set
	/// and this shape's own type.
	/// </summary>
	void CheckIsLinkable( GameObject in_overlappedObject )
	{
		switch (in_overlappedObject.GetComponent<P12_ShapeObjectScript>().currentShapeType)
		{
		case ShapeType.DYNAMIC_QUAD:

			CheckIsLinkableBaseAsQuad();
				break;

		case ShapeType.DYNAMIC_PARALLALOGRAM:
			CheckIsLinkableBaseAsParallalogram();
			break;
		case ShapeType.ISOSCELES_TRIANGLE:
			CheckIsLinkableBaseAsIsoscelesTriangle();
			break;
		case ShapeType.RIGHT_TRIANGLE:
			CheckIsLinkableBaseAsRightTriangle();
			break;
		case ShapeType.SINGLE_TRANPEZOID:
			CheckIsLinkableBaseAsTranpezoid();
			break;
		// Reached only for a value outside the five ShapeType members.
		default:
			Debug.Log("undefined shape");
			break;
		}


	}

	/// <summary>
	/// Quad base: top accepts every ShapeType; bottom accepts quad, parallelogram or trapezoid;
	/// left accepts only quad; right accepts quad, trapezoid or right triangle.
	/// </summary>
	void CheckIsLinkableBaseAsQuad()
	{
		if (isOverlap && isOverlapTop)
		{
			if(this.currentShapeType == ShapeType.DYNAMIC_QUAD
			   || this.currentShapeType == ShapeType.DYNAMIC_PARALLALOGRAM
			   || this.currentShapeType == ShapeType.SINGLE_TRANPEZOID
			   || this.currentShapeType == ShapeType.ISOSCELES_TRIANGLE
			   || this.currentShapeType == ShapeType.RIGHT_TRIANGLE)
			{
				isAbleLinkSide = true;
			}
			else
			{
				isAbleLinkSide = false;
			}
		}
		else if (isOverlap && isOverlapBottom)
		{
			if(this.currentShapeType==ShapeType.DYNAMIC_QUAD
			   || this.currentShapeType == ShapeType.DYNAMIC_PARALLALOGRAM
			   || this.currentShapeType == ShapeType.SINGLE_TRANPEZOID)
			{
				isAbleLinkSide = true;
			}
			else
			{
				isAbleLinkSide = false;
			}
		}
		else if (isOverlap && isOverlapLeft)
		{
			if(this.currentShapeType==ShapeType.DYNAMIC_QUAD)
			{
				isAbleLinkSide = true;
			}
			else
			{
				isAbleLinkSide = false;
			}
		}
		else if (isOverlap && isOverlapRight)
		{
			if(this.currentShapeType== ShapeType.DYNAMIC_QUAD
			   || this.currentShapeType==ShapeType.SINGLE_TRANPEZOID
			   || this.currentShapeType==ShapeType.RIGHT_TRIANGLE)
			{
				isAbleLinkSide = true;
			}
			else
			{
				isAbleLinkSide = false;
			}
		}
	}

	/// <summary>
	/// Parallelogram base: top accepts every type and bottom accepts quad, parallelogram or
	/// trapezoid, while left or right contact always yields false, since both inner arms assign
	/// false.
	/// </summary>
	void CheckIsLinkableBaseAsParallalogram()
	{
		if (isOverlap && isOverlapTop)
		{	
			if(this.currentShapeType==ShapeType.DYNAMIC_QUAD
			   || this.currentShapeType==ShapeType.DYNAMIC_PARALLALOGRAM
			   ||this.currentShapeType == ShapeType.SINGLE_TRANPEZOID
			   || this.currentShapeType == ShapeType.ISOSCELES_TRIANGLE
			   || this.currentShapeType == ShapeType.RIGHT_TRIANGLE)
			{
				isAbleLinkSide = true;
			}
			else
			{
				isAbleLinkSide = false;
			}
		}
		else if (isOverlap && isOverlapBottom)
		{
			if(this.currentShapeType==ShapeType.DYNAMIC_QUAD
			   || this.currentShapeType == ShapeType.DYNAMIC_PARALLALOGRAM
			   || this.currentShapeType == ShapeType.SINGLE_TRANPEZOID)
			{
				isAbleLinkSide = true;
			}
			else
			{
				isAbleLinkSide = false;
			}
		}
		else if (isOverlap)
		{
			if (isOverlapLeft || isOverlapRight)
			{
				if(this.currentShapeType==ShapeType.DYNAMIC_QUAD
				   || this.currentShapeType==ShapeType.DYNAMIC_PARALLALOGRAM
				   || this.currentShapeType == ShapeType.SINGLE_TRANPEZOID
				   || this.currentShapeType == ShapeType.ISOSCELES_TRIANGLE
				   || this.currentShapeType == ShapeType.RIGHT_TRIANGLE)
				{
					isAbleLinkSide = false;
				}
				else
				{
					isAbleLinkSide = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Trapezoid base: top accepts every type, bottom accepts quad, parallelogram or trapezoid,
	/// left accepts only quad, and right always yields false.
	/// </summary>
	void CheckIsLinkableBaseAsTranpezoid()
	{
		if (isOverlap && isOverlapTop)
		{
			if(this.currentShapeType==ShapeType.DYNAMIC_QUAD
			   || this.currentShapeType==ShapeType.DYNAMIC_PARALLALOGRAM
			   || this.currentShapeType == ShapeType.SINGLE_TRANPEZOID
			   || this.currentShapeType == ShapeType.ISOSCELES_TRIANGLE
			   || this.currentShapeType == ShapeType.RIGHT_TRIANGLE)
			{
				isAbleLinkSide = true;
			}
			else
			{
				isAbleLinkSide = false;
			}
		}
		else if (isOverlap && isOverlapBottom)
		{
			if(this.currentShapeType==ShapeType.DYNAMIC_QUAD
			   ||this.currentShapeType == ShapeType.DYNAMIC_PARALLALOGRAM
			   ||this.currentShapeType == ShapeType.SINGLE_TRANPEZOID)
			{
				isAbleLinkSide = true;
			}
			else
			{
				isAbleLinkSide = false;
			}
		}
		else if (isOverlap && isOverlapLeft)
		{
			if(this.currentShapeType==ShapeType.DYNAMIC_QUAD)
			{
				isAbleLinkSide = true;
			}
			else
			{
				isAbleLinkSide = false;
			}
		}
		else if (isOverlap && isOverlapRight)
		{
			if(this.currentShapeType == ShapeType.DYNAMIC_QUAD
			   || this.currentShapeType == ShapeType.DYNAMIC_PARALLALOGRAM
			   || this.currentShapeType == ShapeType.SINGLE_TRANPEZOID
			   ||this.currentShapeType == ShapeType.ISOSCELES_TRIANGLE
			   || this.currentShapeType == ShapeType.RIGHT_TRIANGLE)
			{
				isAbleLinkSide = false;
			}
			else
			{
				isAbleLinkSide = false;
			}
		}
	}

	/// <summary>
	/// Right-triangle base: top and right always yield false, bottom accepts quad, parallelogram or
	/// trapezoid, and left accepts only quad. Right is tested in a separate if, but with one side
	/// flag set the result is the same as an else-if chain.
	/// </summary>
	void CheckIsLinkableBaseAsRightTriangle()
	{
		if (isOverlap && isOverlapTop)
		{
			if(this.currentShapeType==ShapeType.DYNAMIC_QUAD
			   || this.currentShapeType==ShapeType.DYNAMIC_PARALLALOGRAM
			   || this.currentShapeType == ShapeType.SINGLE_TRANPEZOID
			   || this.currentShapeType == ShapeType.ISOSCELES_TRIANGLE
			   || this.currentShapeType == ShapeType.RIGHT_TRIANGLE)
			{
				isAbleLinkSide = false;
			}
			else
			{
				isAbleLinkSide = false;
			}
		}
		else if (isOverlap && isOverlapBottom)
		{
			if(this.currentShapeType==ShapeType.DYNAMIC_QUAD
			    ||this.currentShapeType == ShapeType.DYNAMIC_PARALLALOGRAM
			    ||this.currentShapeType == ShapeType.SINGLE_TRANPEZOID)
			{
				isAbleLinkSide = true;
			}
			else
			{
				isAbleLinkSide = false;
			}
		}
		else if (isOverlap && isOverlapLeft)
		{
			if(this.currentShapeType == ShapeType.DYNAMIC_QUAD)
			{
				isAbleLinkSide = true;
			}
			else
			{
				isAbleLinkSide = false;
			}
		}
		
		if (isOverlap && isOverlapRight)
		{
			if(this.currentShapeType==ShapeType.DYNAMIC_QUAD
			   || this.currentShapeType==ShapeType.DYNAMIC_PARALLALOGRAM
			   ||this.currentShapeType == ShapeType.SINGLE_TRANPEZOID
			   || this.currentShapeType == ShapeType.ISOSCELES_TRIANGLE
			   || this.currentShapeType == ShapeType.RIGHT_TRIANGLE)
			{
				isAbleLinkSide = false;
			}
			else
			{
				isAbleLinkSide = false;
			}
		}
	}
	
	/// <summary>
	/// Isosceles-triangle base: top, left or right contact always yields false; only bottom contact
	/// by a quad, parallelogram or trapezoid links.
	/// </summary>
	void CheckIsLinkableBaseAsIsoscelesTriangle()
	{
		if (isOverlap && (isOverlapTop || isOverlapLeft || isOverlapRight))
		{
			if(this.currentShapeType==ShapeType.DYNAMIC_QUAD
			   || this.currentShapeType==ShapeType.DYNAMIC_PARALLALOGRAM
			   || this.currentShapeType == ShapeType.SINGLE_TRANPEZOID
			   || this.currentShapeType == ShapeType.ISOSCELES_TRIANGLE
			   || this.currentShapeType == ShapeType.RIGHT_TRIANGLE)
			{
				isAbleLinkSide = false;
			}
			else
			{
				isAbleLinkSide = false;
			}
		}
		else if (isOverlap && isOverlapBottom)
		{
			if(this.currentShapeType==ShapeType.DYNAMIC_QUAD
			    ||this.currentShapeType == ShapeType.DYNAMIC_PARALLALOGRAM
			    ||this.currentShapeType == ShapeType.SINGLE_TRANPEZOID)
			{
				isAbleLinkSide = true;
			}
			else
			{
				isAbleLinkSide = false;
			}
		}
	}

}
