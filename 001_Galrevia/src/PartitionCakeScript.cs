/// <summary>
/// A cake partition cell that records whether a topping occupies it, shows its topping sprites with
/// a pop-in scale tween, and switches its collider on or off. InitializeGrid collects the child
/// sprites, hides them, clears the topping type and occupancy, and enables the collider.
/// SetUpTopping then assigns a sprite and fills the cell. A click hands this cell to the manager's
/// PutIngredientOnCake. A trigger from a "Ten"-tagged collider records that collider's parent,
/// which ResetCollidedCakePieces clears.
/// </summary>
public class PartitionCakeScript : UnityEngine.MonoBehaviour {
	public bool
		isCircle,
		isRectangle,
		isPanelClipping,
		isOccupied,
		isBoxCollider,
		isDraggedTopping;
	public UnityEngine.GameObject
		toppingSpriteParent;
	public UI2DSprite[]
		toppingSpriteObjectArray;
	public UnityEngine.GameObject
		colliderWidget;
	public P31_GameManager_207_ver2.ToppingType
		currentToppyingType,
		buttonToppyingType;//부분케익에 setup된 토핑, 그리고 버튼으로 클릭된 현재 토핑 구분,
	public UnityEngine.GameObject
		collidedCakePieces;
	public P31_GameManager_207_ver2
		scriptManagerPC;
	// Use this for initialization
	void
		Start() {
	}
	// Update is called once per frame
	void
		Update() {
	}

	void
		OnTriggerEnter2D(
			UnityEngine.Collider2D in_collider
		) {
		if(
		   in_collider.gameObject.tag == "Ten"
		) {
			// Only "Ten"-tagged colliders count, and the parent is stored rather than the
			// collider's own object; a later hit overwrites the earlier one.
			this.collidedCakePieces = in_collider.gameObject.transform.parent.gameObject;
		}

	}

	void
		OnTriggerExit2D(
			UnityEngine.Collider2D in_collider
		) {
	}

	public void
		ResetCollidedCakePieces(
		) {
		this.collidedCakePieces =
			null;
	}

	public void
		OnClickPieces(
		) {
		this.scriptManagerPC.PutIngredientOnCake(
			this.gameObject
		);
	}

	public void
		InitializeGrid(
		)	{
		//초기화
		this.SetUpToppingSpriteObjectArray();
		this.OnOffToppingParent(
			false
		);
		this.currentToppyingType =
			P31_GameManager_207_ver2.ToppingType.NONE;
		this.isOccupied =
			false;

		this.OnOffCollider(
			true
		);
	}

	public void
		SetUpTopping(
			UnityEngine.Sprite
				in_toppingSprite,
			P31_GameManager_207_ver2.ToppingType
				in_currentToppingType
		) {
		//토핑 이미지 할당, 초기화
		foreach(
			UI2DSprite s in
			this.toppingSpriteObjectArray
		) {// 모든 UI2D spirte object를 scale = 0으로 무조건 할
			s.sprite2D =
				in_toppingSprite;
			// The size is reset from the new sprite first, and the scale is zeroed afterward, so
			// every sprite starts the tween at zero.
			s.MakePixelPerfect();
			s.gameObject.transform.localScale =
				UnityEngine.Vector3.zero;
		}
		//parent 오브젝트 켜주기
		//따라서, parent의 scale은 1, child의 scale은 0부터 1로 튀어 나옴.
		this.OnOffToppingParent(
			true
		);
		
		//child의 튀어나오는 scale tween적용
		foreach(
			UI2DSprite s in
			this.toppingSpriteObjectArray
		) {
			// Each sprite grows from zero to full scale over 0.2 seconds.
			TweenScale.Begin(
				s.gameObject,
				0.2f,
				UnityEngine.Vector3.one
			);
		}
		//변수 변경
		this.currentToppyingType =
			in_currentToppingType;
		this.isOccupied =
			true;
	}

	/*===========================================================
	 * toppingSpriteObjectArray 
	 * toppingSpriteParent에 담겨 있는 Sprite들을 가져와서 초기화한다.
	 */
	public void
		SetUpToppingSpriteObjectArray(
		) {
		UI2DSprite[]
			getComponentsArray =
			this.toppingSpriteParent.GetComponentsInChildren<UI2DSprite>();
		this.toppingSpriteObjectArray =
			new UI2DSprite[getComponentsArray.Length];

		this.toppingSpriteObjectArray =
			getComponentsArray;

	}

	public void
		OnOffToppingParent(
			bool
				in_isOnOff
		) {
		this.toppingSpriteParent.SetActive(
			in_isOnOff
		);
	}

	public void
		OnOffCollider(
			bool
				in_isOnOff
		) {
		// Both collider types are checked separately: either one, both or neither may be present
		// on the widget.
		if(
		   this.colliderWidget.GetComponent<UnityEngine.BoxCollider2D>() !=
		   null
		) {
			this.colliderWidget.GetComponent<UnityEngine.BoxCollider2D>().enabled =
				in_isOnOff;
		}

		if(
		this.colliderWidget.GetComponent<UnityEngine.PolygonCollider2D>() !=
			null
		) {
			this.colliderWidget.GetComponent<UnityEngine.PolygonCollider2D>().enabled =
				in_isOnOff;
		}
	}
}
