/*
 * Drives a grid snake for a UI sprite game: it places the snake, turns direction input into
 * one-cell steps, checks each step against obstacles, eggs, its own body and the border, and plays
 * the matching animations. A setup method (random or fixed tutorial layout) fills parallel lists
 * of grid coordinates, world positions and grid IDs. Input arrives through one of three entry
 * points: timed auto-move via Update, one step per input, or a tutorial that accepts a fixed
 * direction order. Every step runs the same sequence: a directional head update, the availability
 * check, then either the body shift or a death report to the game manager, which later calls back
 * into the death animations.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class P30_SnakeScript_300_Proto : MonoBehaviour {
	public List<GameObject> snakeBodyObjectList = new List<GameObject>();
	public List<GameObject> snakeBodyLabelObjectList = new List<GameObject>(); 
	public GameObject snakeHeadObject,normalEyeObject,spinningEyeObject,diedEyeObject,happyEyeObject,eyeLidObject,tongueObject;
	public GameObject frontArrowSpriteObject,leftArrowSpriteObject,rightArrowSpriteObject;
	public Sprite diedHeadSprite,aliveHeadSprite,diedFatBodySprite,aliveFatBodySprite;
	/// <summary>
	/// Target positions for the head (index 0) and each body segment (index i+1). Its length is
	/// kept fixed as one plus the number of body objects.
	/// </summary>
	public List<Vector3> snakePositionObjectList = new List<Vector3>();
	/// <summary>
	/// Grid IDs in the same order as snakePositionObjectList, so index 0 is the head cell and the
	/// last entry is the tail cell.
	/// </summary>
	public List<int> bodyGridIDList = new List<int>();
	private List<GameObject> gridObjectList = new List<GameObject>();
	private List<UI2DSprite> body2DSpriteClassList = new List<UI2DSprite>();
	private List<UILabel> bodyLabelClassList = new List<UILabel>();
	public List<Vector3> startingPositionList = new List<Vector3>();
	/// <summary>
	/// Grid X coordinates of the layout chosen at setup, head first; paired by index with
	/// randomGridYList and reused by ResetSnakeInTutorial.
	/// </summary>
	private List<int> randomGridXList = new List<int>();
	private List<int> randomGridYList = new List<int>();
	/// <summary>
	/// Grid IDs of the setup layout, handed to the game manager and later removed with the same
	/// list in RemoveSnakePrefix.
	/// </summary>
	private List<int> randomizeSnakeGridID = new List<int>();
	public float secPerMove;
	/// <summary>
	/// isChangedMovement stays true from an accepted turn until the next timed step, so only one
	/// turn counts per step.
	/// </summary>
	public bool isAutoMove,isMoving,isMoveUp,isMoveDown,isMoveLeft,isMoveRight,isAlive,isDead,isFirstMove,isChangedMovement,isAllEggsAte;
	private P30_GameManager_300 gameManagerCS;
	private int spriteSize,totalGridX,totalGridY;
	private float currentCountdown;
	public int currentHeadX,currentHeadY,currentHeadGridID;
	private UI2DSprite head2DSpriteClass;
	private TweenPosition tongueTPositionClass;
	private Quaternion headDownAngle;
	private Quaternion headUpAngle;
	private Quaternion headLeftAngle;
	private Quaternion headRightAngle;
	public GameObject hitEffectParent;
	public string initialHeadAngleString;
	public GameObject hintscreen;

	/// <summary>
	/// Caches components and head rotations. The setup methods read these caches, so Start must run
	/// before them.
	/// </summary>
	void Start () {
		gameManagerCS = gameObject.GetComponent<P30_GameManager_300>();
		head2DSpriteClass = snakeHeadObject.GetComponent<UI2DSprite>();
		foreach (GameObject snakeBodyObject in snakeBodyObjectList)
		{
			body2DSpriteClassList.Add(snakeBodyObject.GetComponent<UI2DSprite>());
		}
		foreach (GameObject snakeLabelBodyObject in snakeBodyLabelObjectList)
		{
			bodyLabelClassList.Add(snakeLabelBodyObject.GetComponent<UILabel>());
		}
		tongueTPositionClass = tongueObject.GetComponent<TweenPosition>();
		// Zero Z rotation counts as facing down, so up is a half turn and left and right are
		// quarter turns in opposite senses.
		headDownAngle = Quaternion.Euler(0,0,0);
		headUpAngle = Quaternion.Euler(0,0,180);
		headLeftAngle = Quaternion.Euler(0,0,-90);
		headRightAngle = Quaternion.Euler(0,0,90);

		// Hidden and at zero scale so that the first hit effect grows from nothing.
		hitEffectParent.SetActive(false);
		hitEffectParent.transform.localScale = Vector3.zero;
	}
	
	/// <summary>
	/// Counts down only while moving in auto mode, with the hint screen not at full scale and eggs
	/// still left. When secPerMove runs out, one step is taken.
	/// </summary>
	void Update () {
		if (isMoving && isAutoMove && hintscreen.transform.localScale!= new Vector3(1,1,1) && (isAllEggsAte==false))
		{
			currentCountdown -= Time.deltaTime;
			if (currentCountdown <= 0)
			{
				// NextStepCalculation restarts the countdown. Clearing the flag afterwards allows
				// one new turn for the next step.
				NextStepCalculation();
				isChangedMovement = false;
			}
		}
	}

	public void SetIsAutoMove(bool in_isAutoMove)
	{
		isAutoMove = in_isAutoMove;
	}

	/// <summary>
	/// Records a direction for auto-move without stepping. Input that is the exact reverse of the
	/// current heading is ignored.
	/// </summary>
	public void SetMovementDirection(bool in_isMoving, bool in_isMoveUp, bool in_isMoveDown, bool in_isMoveLeft, bool in_isMoveRight)
	{
		if (isMoving && !isChangedMovement)
		{
			// Passes unless the input is the reverse of the current heading; for example, heading
			// up rejects only in_isMoveDown.
			if ((isMoveUp && !in_isMoveDown) || (isMoveDown && !in_isMoveUp) || (isMoveLeft && !in_isMoveRight) || (isMoveRight && !in_isMoveLeft))
			{
				// Any real change of direction locks further turns until the next step. Without
				// the lock, two quick turns such as up→left→down would point the head back into
				// its neck before the snake moves.
				if ((isMoveUp && !in_isMoveUp) || (isMoveDown && !in_isMoveDown) || (isMoveLeft && !in_isMoveLeft) || (isMoveRight && !in_isMoveRight))
				{
					Debug.Log("movement changes");
					isChangedMovement = true;
				}
				isMoving = in_isMoving;
				isMoveUp = in_isMoveUp;
				isMoveDown = in_isMoveDown;
				isMoveLeft = in_isMoveLeft;
				isMoveRight = in_isMoveRight;
			}
		}
		else if (isFirstMove)
		{
			Debug.Log("is first move with initialHeadAngleString: " + initialHeadAngleString);
			// The hint is hidden by zero scale, which also satisfies the scale test in Update.
			if (!hintscreen.transform.parent.gameObject.activeSelf)
			{
				hintscreen.transform.localScale = Vector3.zero;
			}
			if ((initialHeadAngleString=="up" && !in_isMoveDown) || (initialHeadAngleString=="down" && !in_isMoveUp) || (initialHeadAngleString=="left" && !in_isMoveRight) || (initialHeadAngleString=="right" && !in_isMoveLeft))
			{
				isFirstMove = false;
				isMoving = in_isMoving;
				isMoveUp = in_isMoveUp;
				isMoveDown = in_isMoveDown;
				isMoveLeft = in_isMoveLeft;
				isMoveRight = in_isMoveRight;
				// A turn away from the initial heading also locks further input until the first step.
				isChangedMovement = initialHeadAngleString != (in_isMoveUp ? "up" : in_isMoveDown ? "down" : in_isMoveLeft ? "left" : "right");
			}
		}
	}

	/// <summary>
	/// Manual mode: each accepted input steps once right away, so no turn lock is needed. A reverse
	/// of the current heading is ignored, as in SetMovementDirection.
	/// </summary>
	public void MoveWithoutCountdown(bool in_isMoving, bool in_isMoveUp, bool in_isMoveDown, bool in_isMoveLeft, bool in_isMoveRight)
	{
		Debug.Log("no auto move: " + in_isMoveUp.ToString() + ", " + in_isMoveDown.ToString() + ", " + in_isMoveLeft.ToString() + ", " + in_isMoveRight.ToString());
		if (isMoving)
		{
			if ((isMoveUp && !in_isMoveDown) || (isMoveDown && !in_isMoveUp) || (isMoveLeft && !in_isMoveRight) || (isMoveRight && !in_isMoveLeft))
			{
				isMoving = in_isMoving;
				isMoveUp = in_isMoveUp;
				isMoveDown = in_isMoveDown;
				isMoveLeft = in_isMoveLeft;
				isMoveRight = in_isMoveRight;
				NextStepCalculation();
			}
		}
		else if (isFirstMove)
		{
			Debug.Log("is first move with initialHeadAngleString: " + initialHeadAngleString);
			if ((initialHeadAngleString=="up" && !in_isMoveDown) || (initialHeadAngleString=="down" && !in_isMoveUp) || (initialHeadAngleString=="left" && !in_isMoveRight) || (initialHeadAngleString=="right" && !in_isMoveLeft))
			{
				isFirstMove = false;
				isMoving = in_isMoving;
				isMoveUp = in_isMoveUp;
				isMoveDown = in_isMoveDown;
				isMoveLeft = in_isMoveLeft;
				isMoveRight = in_isMoveRight;
				NextStepCalculation();
			}
		}
	}

	/// <summary>
	/// Tutorial route: egg index 0, 1, 2 and 3 accept only up, right, down and left respectively.
	/// Any other input, or in_isMoving false, goes to the game manager's wrong-input handler
	/// instead of moving.
	/// </summary>
	public void MoveLinearTutorial(bool in_isMoving, bool in_isMoveUp, bool in_isMoveDown, bool in_isMoveLeft, bool in_isMoveRight, int in_currentEggIndex)
	{
		Debug.Log("linear tutorial move: " + in_isMoveUp.ToString() + ", " + in_isMoveDown.ToString() + ", " + in_isMoveLeft.ToString() + ", " + in_isMoveRight.ToString());
		if ((in_isMoving && in_isMoveUp && in_currentEggIndex==0) || (in_isMoving && in_isMoveRight && in_currentEggIndex==1) || (in_isMoving && in_isMoveDown && in_currentEggIndex==2) || (in_isMoving && in_isMoveLeft && in_currentEggIndex==3))
		{
			if (isFirstMove)
			{
				isFirstMove = false;
			}
			isMoving = in_isMoving;
			isMoveUp = in_isMoveUp;
			isMoveDown = in_isMoveDown;
			isMoveLeft = in_isMoveLeft;
			isMoveRight = in_isMoveRight;
			NextStepCalculation();
		}
		else
		{
			gameManagerCS.PlayLinearTutorialWrongInput();
		}
	}

	/// <summary>
	/// Only the first set direction flag applies, checked in the order up, down, left, right. The
	/// head coordinates change first; the body and the world positions follow inside
	/// CheckIsAvailableMove.
	/// </summary>
	public void NextStepCalculation()
	{
		if (isMoveUp)
		{
			MoveUpward();
		}
		else if (isMoveDown)
		{
			MoveDownward();
		}
		else if (isMoveLeft)
		{
			MoveLeftward();
		}
		else if (isMoveRight)
		{
			MoveRightward();
		}

		CheckIsAvailableMove();
		currentCountdown = secPerMove;
	}

	/// <summary>
	/// Grid Y grows upward, so up adds one to Y and down subtracts one.
	/// </summary>
	private void MoveUpward()
	{
		currentHeadY++;
		snakeHeadObject.transform.localRotation = headUpAngle;
	}

	private void MoveDownward()
	{
		currentHeadY--;
		snakeHeadObject.transform.localRotation = headDownAngle;
	}

	private void MoveLeftward()
	{
		currentHeadX--;
		snakeHeadObject.transform.localRotation = headLeftAngle;
	}

	private void MoveRightward()
	{
		currentHeadX++;
		snakeHeadObject.transform.localRotation = headRightAngle;
	}

	/// <summary>
	/// Shifts the whole snake one cell. The new head position is pushed to the front and the old
	/// tail entry is dropped, so body segment i takes the spot that segment i-1 (or the head) held
	/// before.
	/// </summary>
	private void MoveSnake()
	{		
		Vector3 headPosition = ReturnGridObjectPosition(currentHeadX,currentHeadY);
		snakePositionObjectList.Insert(0,headPosition);
		snakePositionObjectList.RemoveAt(snakePositionObjectList.Count-1);
		// The grid ID list is shifted the same way so it stays index-aligned with the positions.
		bodyGridIDList.Insert(0,gameManagerCS.ReturnGridIDAccordingXY(currentHeadX,currentHeadY));
		bodyGridIDList.RemoveAt(bodyGridIDList.Count-1);

		// A long jump, such as one across the board, is placed at once instead of being tweened
		// through the board.
		if (CheckIsTeleportMove(snakeHeadObject.transform.localPosition, snakePositionObjectList[0]))
		{
			snakeHeadObject.transform.localPosition = snakePositionObjectList[0];
		}
		else
		{
			TweenPosition.Begin(snakeHeadObject,0.2f,snakePositionObjectList[0]);
		}
		for (int i=0;i<snakeBodyObjectList.Count;i++)
		{
			if (CheckIsTeleportMove(snakeBodyObjectList[i].transform.localPosition, snakePositionObjectList[i+1]))
			{
				snakeBodyObjectList[i].transform.localPosition = snakePositionObjectList[i+1];
			}
			else
			{
				TweenPosition.Begin(snakeBodyObjectList[i],0.2f,snakePositionObjectList[i+1]);
			}
		}
				
		gameManagerCS.PlaySnakeMovingAudio();
	}

	/// <summary>
	/// Returns true when the gap is more than two sprite sizes; with spriteSize 60, any move over
	/// 120 units jumps instead of tweening.
	/// </summary>
	private bool CheckIsTeleportMove(Vector3 in_currentPosition, Vector3 in_nextPosition)
	{
		bool isTeleport = false;
		float distance = Vector3.Distance(in_nextPosition,in_currentPosition);
		if (distance > (2*spriteSize))
		{
			isTeleport = true;
		}
		return isTeleport;
	}

	/// <summary>
	/// Runs after the head coordinates change but before MoveSnake. The body list therefore still
	/// holds the old layout, and on death the snake is not shifted.
	/// </summary>
	private void CheckIsAvailableMove()
	{
		currentHeadGridID = gameManagerCS.ReturnGridIDAccordingXY(currentHeadX,currentHeadY);
		bool isHittingObstacle = gameManagerCS.CheckIsHittingObstacles(currentHeadGridID);
		bool isEatingEgg = gameManagerCS.CheckIsEatingEgg(currentHeadGridID);
		bool isHittingBody = CheckIsHittingBody();
		bool isHittingOutline = CheckIsHittingOutline();

		// A step is allowed only if all three hit tests fail. An egg on the target cell starts the
		// eat animation and is reported before the body shifts.
		if (!isHittingObstacle && !isHittingBody && !isHittingOutline)
		{
			if (isEatingEgg)
			{
				StartCoroutine(StartSnakeEatingEggAnimation());
				gameManagerCS.EatingEgg(currentHeadGridID);
			}
			MoveSnake();
		}
		else //snake died by hitting something
		{
			if (isHittingObstacle)
			{
				gameManagerCS.SnakeHitSomething(1);
			}
			else if (isHittingBody)
			{
				gameManagerCS.SnakeHitSomething(2);
			}
			else if (isHittingOutline)
			{
				gameManagerCS.SnakeHitSomething(3);
			}
		}
	}

	/// <summary>
	/// The check runs before the shift, so the last entry is the tail cell that this step will
	/// leave. Moving onto it does not count as a hit; any other body cell does.
	/// </summary>
	private bool CheckIsHittingBody()
	{
		//check is hitting body
		if (bodyGridIDList.Contains(currentHeadGridID))
		{
			// if head and tail are the same, means that the snake does not move to next increment, so don't hit body yet
			if (bodyGridIDList[bodyGridIDList.Count-1]==currentHeadGridID)
			{
				Debug.Log("snake nearly hit own body");
				return false;
			}
			else
			{
				Debug.Log("snake hit own body");
				return true;
			}
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Valid head cells run from 1 to totalGridX and from 1 to totalGridY, both ends included; 0 or
	/// anything past the total counts as the border.
	/// </summary>
	private bool CheckIsHittingOutline()
	{
		if (currentHeadY > totalGridY || currentHeadY <= 0 || currentHeadX > totalGridX || currentHeadX <= 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Stopping here halts Update's countdown and blocks further direction input until the next
	/// setup.
	/// </summary>
	public void SnakeDiedByHittingSomething(int in_hittingID)
	{
		isMoving = false;
		StartCoroutine(StartSnakeDiedByHittingAnimation(in_hittingID));
	}

	/// <summary>
	/// The label at in_index starts its colour tween to mark the wrong egg.
	/// </summary>
	public void SnakeDiedByEatWrongEgg(int in_index)
	{
		isMoving = false;
		OnOffBodyLabelTweenColor(in_index,true);
		StartCoroutine(StartSnakeEatWrongEggAnimation());
	}

	public void SetIsAllEggsAte(bool in_isAllEggsAte)
	{
		isAllEggsAte = in_isAllEggsAte;
	}

	public void SnakeHappySmile()
	{
		normalEyeObject.SetActive(false);
		happyEyeObject.SetActive(true);
	}

	IEnumerator StartSnakeEatingEggAnimation()
	{
		TweenScale.Begin(snakeHeadObject,0.3f,new Vector3(1.5f,1,1));
		yield return new WaitForSeconds(0.3f);
		TweenScale.Begin(snakeHeadObject,0.2f,Vector3.one);
	}

	/// <summary>
	/// Shows the hit effect and dead eyes, then after 0.1 s shrinks the effect and swaps head and
	/// body to dead sprites. After another 0.2 s the effect is hidden again.
	/// </summary>
	IEnumerator StartSnakeDiedByHittingAnimation(int in_hittingID)
	{
		Debug.Log("snake died");
		hitEffectParent.SetActive(true);
		TweenScale.Begin(hitEffectParent,0.1f,Vector3.one);
		normalEyeObject.SetActive(false);
		diedEyeObject.SetActive(true);
		gameManagerCS.PlaySnakeHitObstacleAudio(in_hittingID);
		tongueTPositionClass.enabled = false;
		yield return new WaitForSeconds(0.1f);
		TweenScale.Begin(hitEffectParent,0.1f,Vector3.zero);
		head2DSpriteClass.sprite2D = diedHeadSprite;
		for (int i=0;i<snakeBodyObjectList.Count;i++)
		{
			body2DSpriteClassList[i].sprite2D = diedFatBodySprite;
		}
		yield return new WaitForSeconds(0.2f);
		hitEffectParent.SetActive(false);
	}

	/// <summary>
	/// Spinning eyes and sound first. After one second the head and body switch to the dead
	/// sprites.
	/// </summary>
	IEnumerator StartSnakeEatWrongEggAnimation()
	{ 
		Debug.Log("snake eat wrong egg");
		normalEyeObject.SetActive(false);
		spinningEyeObject.SetActive(true);
		gameManagerCS.PlaySnakeSpinningEyeAudio();
		tongueTPositionClass.enabled = false;
		yield return new WaitForSeconds(1);
		head2DSpriteClass.sprite2D = diedHeadSprite;
		for (int i=0;i<snakeBodyObjectList.Count;i++)
		{
			body2DSpriteClassList[i].sprite2D = diedFatBodySprite;
		}
	}

	/// <summary>
	/// Must be called before any setup, because placement and position lookups read these values.
	/// The list is stored by reference, so the caller's list is shared.
	/// </summary>
	public void SetUpGridDetail(int in_totalGridX, int in_totalGridY, List<GameObject> in_gridObjectList)
	{
		gridObjectList = in_gridObjectList;
		totalGridX = in_totalGridX;
		totalGridY = in_totalGridY;
	}

	/// <summary>
	/// Picks a head cell at least four cells from the border, a neck cell behind the chosen
	/// heading, then four more cells by random walk. The result is six cells, head first.
	/// </summary>
	private void RandomizeInitialSnakePosition()
	{
		// Random.Range with int bounds excludes the maximum, so with totalGridX 15 the head X
		// falls in 4..10.
		int randomHeadX = Random.Range(4,totalGridX-4); //random starting position 4 grid away from border
		int randomHeadY = Random.Range(4,totalGridY-4);
		int headAngle = Random.Range(0,4);
		Debug.Log("randomHeadX: " + randomHeadX + ", randomHeadY: " + randomHeadY + ", headAngle: " + headAngle);
		randomGridXList = new List<int>();
		randomGridYList = new List<int>();
		randomGridXList.Add(randomHeadX);
		randomGridYList.Add(randomHeadY);

		// The neck goes opposite to the heading; for example, facing up puts it one cell lower at
		// Y-1.
		switch (headAngle)
		{
			case 0:
				randomGridXList.Add(randomHeadX);
				randomGridYList.Add(randomHeadY-1);
				snakeHeadObject.transform.localRotation = headUpAngle;
				initialHeadAngleString = "up";
				break;
			case 1:
				randomGridXList.Add(randomHeadX);
				randomGridYList.Add(randomHeadY+1);
				snakeHeadObject.transform.localRotation = headDownAngle;
				initialHeadAngleString = "down";
				break;
			case 2:
				randomGridXList.Add(randomHeadX+1);
				randomGridYList.Add(randomHeadY);
				snakeHeadObject.transform.localRotation = headLeftAngle;
				initialHeadAngleString = "left";
				break;
			case 3:
				randomGridXList.Add(randomHeadX-1);
				randomGridYList.Add(randomHeadY);
				snakeHeadObject.transform.localRotation = headRightAngle;
				initialHeadAngleString = "right";
				break;
		}

		// Each pass extends from the last added cell (index count+1) one cell in a random
		// direction, and the loop stops once four cells are added.
		int count = 0;
		do
		{
			bool isXAlreadyExists = false;
			bool isYAlreadyExists = false;
			int nextRandomGridX=-1;
			int nextRandomGridY=-1;
			int randomNumber = Random.Range(0,4);
			switch (randomNumber)
			{
				case 0:
					nextRandomGridX = randomGridXList[count+1];
					nextRandomGridY = randomGridYList[count+1]+1;
					break;
				case 1:
					nextRandomGridX = randomGridXList[count+1];
					nextRandomGridY = randomGridYList[count+1]-1;
					break;
				case 2:
					nextRandomGridX = randomGridXList[count+1]-1;
					nextRandomGridY = randomGridYList[count+1];
					break;
				case 3:
					nextRandomGridX = randomGridXList[count+1]+1;
					nextRandomGridY = randomGridYList[count+1];
					break;
			}
			// Body cells must lie strictly inside 1..totalGridX-1 and 1..totalGridY-1.
			if (nextRandomGridX > 0 && nextRandomGridX < totalGridX && nextRandomGridY > 0 && nextRandomGridY < totalGridY)
			{
				if (randomGridXList.Contains(nextRandomGridX))
				{
					isXAlreadyExists = true;
				}
				if (randomGridYList.Contains(nextRandomGridY))
				{
					isYAlreadyExists = true;
				}
				// A candidate is rejected only when its X appears anywhere in the X list and its Y
				// anywhere in the Y list, even if these come from different cells.
				if (!isXAlreadyExists || !isYAlreadyExists)
				{
					randomGridXList.Add(nextRandomGridX);
					randomGridYList.Add(nextRandomGridY);
					count++;
				}
			}
		}
		while (count < 4);

		randomizeSnakeGridID = new List<int>();
		for (int x=0;x<randomGridXList.Count;x++)
		{
			randomizeSnakeGridID.Add(gameManagerCS.ReturnGridIDAccordingXY(randomGridXList[x],randomGridYList[x]));
			Debug.Log("randomGrid[" + x + "]: " + randomizeSnakeGridID[x]);
		}
		// The chosen cells are registered with the game manager. RemoveSnakePrefix later removes
		// the same list.
		gameManagerCS.SetSnakePrefixGridID(randomizeSnakeGridID);

		currentHeadX = randomHeadX;
		currentHeadY = randomHeadY;
	}

	/// <summary>
	/// Call order matters: spriteSize is set first, placement fills the coordinate lists, and then
	/// positions, grid IDs and sprites are built from them. The snake ends idle, waiting for a
	/// first direction that is not opposite its heading.
	/// </summary>
	public void SetUpSnake(int in_spriteSize, float in_secPerMove, int in_firstValue)
	{		
		spriteSize = in_spriteSize;
		secPerMove = in_secPerMove;

		normalEyeObject.SetActive(true);
		spinningEyeObject.SetActive(false);
		diedEyeObject.SetActive(false);
		happyEyeObject.SetActive(false);

		eyeLidObject.SetActive(true);
		eyeLidObject.transform.localScale = Vector3.one;
		// The eyelid tween is rewound so that SnakeEyeOpenAnimation can play it forward again.
		eyeLidObject.GetComponent<TweenScale>().ResetToBeginning();

		tongueTPositionClass.ResetToBeginning();
		tongueTPositionClass.enabled = false;
		tongueObject.transform.localPosition = new Vector3(0,15,0);

		// Sets currentHeadX, currentHeadY and the coordinate lists that the loop below reads.
		RandomizeInitialSnakePosition();

		head2DSpriteClass.sprite2D = aliveHeadSprite;
		SetUpSpriteSize(head2DSpriteClass,spriteSize,spriteSize);

		snakePositionObjectList = new List<Vector3>();
		snakePositionObjectList.Add(ReturnGridObjectPosition(currentHeadX,currentHeadY));
		snakeHeadObject.transform.localPosition = snakePositionObjectList[0];
		bodyGridIDList = new List<int>();
		bodyGridIDList.Add(gameManagerCS.ReturnGridIDAccordingXY(currentHeadX,currentHeadY));

		// Body segment i takes cell i+1 of the layout. The placement makes six cells, so up to
		// five segments fit.
		for (int i=0;i<snakeBodyObjectList.Count;i++)
		{
			Vector3 bodyPosition = ReturnGridObjectPosition(randomGridXList[i+1],randomGridYList[i+1]);
			snakePositionObjectList.Add(bodyPosition);
			bodyGridIDList.Add(gameManagerCS.ReturnGridIDAccordingXY(randomGridXList[i+1],randomGridYList[i+1]));
			snakeBodyObjectList[i].transform.localPosition = bodyPosition;
			body2DSpriteClassList[i].sprite2D = aliveFatBodySprite;
			// Body sprites are five units narrower than the head; with spriteSize 60 they become
			// 55 wide.
			SetUpSpriteSizeBasedWidth(body2DSpriteClassList[i],spriteSize-5);
			OnOffBodyLabelTweenColor(i,false);
			bodyLabelClassList[i].text = string.Empty;
		}
		// All labels are cleared in the loop, and only the first segment shows the starting value.
		SetBodyLabel(0,in_firstValue.ToString());

		isMoving = false;
		isMoveUp = false;
		isMoveDown = false;
		isMoveLeft = false;
		isMoveRight = false;
		isFirstMove = true;

		OnOffSnakeArrowIndicators(false);
	}

	/// <summary>
	/// Same setup as SetUpSnake, but with a fixed layout: head at (1,6) facing up and the body in a
	/// straight column below it, down to (1,1) with five segments. No cells are registered with the
	/// game manager.
	/// </summary>
	public void SetUpLinearTutorialSnake(int in_spriteSize, float in_secPerMove, int in_firstValue)
	{
		spriteSize = in_spriteSize;
		secPerMove = in_secPerMove;

		normalEyeObject.SetActive(true);
		spinningEyeObject.SetActive(false);
		diedEyeObject.SetActive(false);
		happyEyeObject.SetActive(false);

		eyeLidObject.SetActive(true);
		eyeLidObject.transform.localScale = Vector3.one;
		eyeLidObject.GetComponent<TweenScale>().ResetToBeginning();

		tongueTPositionClass.ResetToBeginning();
		tongueTPositionClass.enabled = false;
		tongueObject.transform.localPosition = new Vector3(0,15,0);

		currentHeadX = 1;
		currentHeadY = 6;
		snakeHeadObject.transform.localRotation = headUpAngle;
		initialHeadAngleString = "up";

		randomGridXList = new List<int>();
		randomGridYList = new List<int>();
		randomGridXList.Add(currentHeadX);
		randomGridYList.Add(currentHeadY);

		for(int i=0;i<snakeBodyObjectList.Count;i++)
		{
			randomGridXList.Add(currentHeadX);
			randomGridYList.Add(currentHeadY-(i+1));
		}

		head2DSpriteClass.sprite2D = aliveHeadSprite;
		SetUpSpriteSize(head2DSpriteClass,spriteSize,spriteSize);

		snakePositionObjectList = new List<Vector3>();
		snakePositionObjectList.Add(ReturnGridObjectPosition(currentHeadX,currentHeadY));
		snakeHeadObject.transform.localPosition = snakePositionObjectList[0];
		bodyGridIDList = new List<int>();
		bodyGridIDList.Add(gameManagerCS.ReturnGridIDAccordingXY(currentHeadX,currentHeadY));

		for (int i=0;i<snakeBodyObjectList.Count;i++)
		{
			Vector3 bodyPosition = ReturnGridObjectPosition(randomGridXList[i+1],randomGridYList[i+1]);
			snakePositionObjectList.Add(bodyPosition);
			bodyGridIDList.Add(gameManagerCS.ReturnGridIDAccordingXY(randomGridXList[i+1],randomGridYList[i+1]));
			snakeBodyObjectList[i].transform.localPosition = bodyPosition;
			body2DSpriteClassList[i].sprite2D = aliveFatBodySprite;
			SetUpSpriteSizeBasedWidth(body2DSpriteClassList[i],spriteSize-5);
			OnOffBodyLabelTweenColor(i,false);
			bodyLabelClassList[i].text = string.Empty;
		}
		SetBodyLabel(0,in_firstValue.ToString());

		isMoving = false;
		isMoveUp = false;
		isMoveDown = false;
		isMoveLeft = false;
		isMoveRight = false;
		isFirstMove = true;

		OnOffSnakeArrowIndicators(false);
	}

	/// <summary>
	/// Rebuilds the snake on the cells stored by the last setup, whether random or tutorial,
	/// keeping spriteSize. It sets the head to face down and re-enables the tongue tween.
	/// </summary>
	public void ResetSnakeInTutorial(string in_firstValue)
	{
		currentHeadX = randomGridXList[0];
		currentHeadY = randomGridYList[0];
		head2DSpriteClass.sprite2D = aliveHeadSprite;
		SetUpSpriteSize(head2DSpriteClass,spriteSize,spriteSize);
		snakeHeadObject.transform.localPosition = ReturnGridObjectPosition(currentHeadX,currentHeadY);
		snakeHeadObject.transform.localRotation = headDownAngle;
		
		normalEyeObject.SetActive(true);
		spinningEyeObject.SetActive(false);
		diedEyeObject.SetActive(false);
		happyEyeObject.SetActive(false);
		tongueTPositionClass.enabled = true;
		
		snakePositionObjectList = new List<Vector3>();
		snakePositionObjectList.Add(ReturnGridObjectPosition(currentHeadX,currentHeadY));
		bodyGridIDList = new List<int>();
		bodyGridIDList.Add(gameManagerCS.ReturnGridIDAccordingXY(currentHeadX,currentHeadY));
		for (int i=0;i<snakeBodyObjectList.Count;i++)
		{
			Vector3 bodyPosition = ReturnGridObjectPosition(randomGridXList[i+1],randomGridYList[i+1]);
			snakePositionObjectList.Add(bodyPosition);
			bodyGridIDList.Add(gameManagerCS.ReturnGridIDAccordingXY(randomGridXList[i+1],randomGridYList[i+1]));
			snakeBodyObjectList[i].transform.localPosition = bodyPosition;
			body2DSpriteClassList[i].sprite2D = aliveFatBodySprite;
			SetUpSpriteSizeBasedWidth(body2DSpriteClassList[i],spriteSize-5);
			OnOffBodyLabelTweenColor(i,false);
			bodyLabelClassList[i].text = string.Empty;
		}
		SetBodyLabel(0,in_firstValue);
		
		isMoving = false;
		isMoveUp = false;
		isMoveDown = false;
		isMoveLeft = false;
		isMoveRight = false;
		isFirstMove = true;
	}

	public void OnOffSnakeArrowIndicators(bool in_isOn)
	{
	}

	public void RemoveSnakePrefix()
	{
		gameManagerCS.RemoveSnakePrefixGridID(randomizeSnakeGridID);
	}

	private void SetUpSpriteSize(UI2DSprite in_spriteClass, int in_width, int in_height)
	{
		in_spriteClass.width = in_width;
		in_spriteClass.height = in_height;
	}

	/// <summary>
	/// Free aspect lets MakePixelPerfect restore the native size. Switching to BasedOnWidth
	/// afterwards makes the width assignment scale the height in proportion.
	/// </summary>
	private void SetUpSpriteSizeBasedWidth(UI2DSprite in_spriteClass, int in_width)
	{
		in_spriteClass.keepAspectRatio = UIWidget.AspectRatioSource.Free;
		in_spriteClass.MakePixelPerfect();
		in_spriteClass.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
		in_spriteClass.width = in_width;
	}

	/// <summary>
	/// The label pops from zero scale to full size over 0.3 s each time it is set.
	/// </summary>
	public void SetBodyLabel(int in_index, string in_string)
	{
		bodyLabelClassList[in_index].text = in_string;
		snakeBodyLabelObjectList[in_index].transform.localScale = Vector3.zero;
		TweenScale.Begin(snakeBodyLabelObjectList[in_index],0.3f,Vector3.one);
	}

	/// <summary>
	/// Turning it off also rewinds the tween and forces white, so no leftover tint remains from a
	/// previous death.
	/// </summary>
	public void OnOffBodyLabelTweenColor(int in_index, bool in_isOn)
	{
		if (in_isOn)
		{
			snakeBodyLabelObjectList[in_index].GetComponent<TweenColor>().enabled = in_isOn;
		}
		else
		{
			snakeBodyLabelObjectList[in_index].GetComponent<TweenColor>().ResetToBeginning();
			snakeBodyLabelObjectList[in_index].GetComponent<TweenColor>().enabled = in_isOn;
			bodyLabelClassList[in_index].color = Color.white;
		}
	}

	/// <summary>
	/// Filters the grid by X and then scans for Y. When no grid object matches, the result is
	/// Vector3.zero.
	/// </summary>
	private Vector3 ReturnGridObjectPosition(int in_x, int in_y)
	{
		Vector3 gridObjectPosition = Vector3.zero;
		
		List<GameObject> targetXList = gridObjectList.FindAll(x=>x.GetComponent<CoordinateGetSetScript>().currentX==in_x);
		
		foreach(GameObject targetObject in targetXList)
		{
			if (targetObject.GetComponent<CoordinateGetSetScript>().currentY==in_y)
			{
				gridObjectPosition = targetObject.transform.localPosition;
				break;
			}
		}
		
		return gridObjectPosition;
	}

	private Vector3 ReturnGridObjectPosition(int in_gridID)
	{
		Vector3 gridObjectPosition = Vector3.zero;
		GameObject targetObject = gridObjectList.Find(x=>x.GetComponent<CoordinateGetSetScript>().gridID==in_gridID);
		gridObjectPosition = targetObject.transform.localPosition;
		return gridObjectPosition;
	}

	public void SnakeEyeOpenAnimation()
	{
		eyeLidObject.GetComponent<TweenScale>().enabled = true;
		eyeLidObject.GetComponent<TweenScale>().PlayForward();
		tongueTPositionClass.enabled = true;
	}

	/// <summary>
	/// Fades the head in over one second, opens the eyes, shows the body, then walks the snake
	/// through startingPositionList entries 1 to 7. Each step is 0.3 s apart, and every segment
	/// trails one entry behind the one in front.
	/// </summary>
	public void SnakeMoveInAnimation()
	{
		StartCoroutine(StartSnakeMoveInAnimation());
	}

	IEnumerator StartSnakeMoveInAnimation()
	{ 
		// Tweens the head's alpha to 1 over one second with a bounce-in curve.
		TweenAlpha tweenAlphaClass = TweenAlpha.Begin(snakeHeadObject,1,1,0);
		tweenAlphaClass.method = UITweener.Method.BounceIn;
		yield return new WaitForSeconds(1);
		eyeLidObject.GetComponent<TweenScale>().enabled = true;
		eyeLidObject.GetComponent<TweenScale>().PlayForward();
		foreach(GameObject bodyObject in snakeBodyObjectList)
		{
			bodyObject.SetActive(true);
		}
		yield return new WaitForSeconds(1.5f);
		// Entry 0 is never used here; at least eight entries and five body objects must exist.
		snakeHeadObject.transform.localPosition = startingPositionList[1];
		yield return new WaitForSeconds(0.3f);
		snakeHeadObject.transform.localPosition = startingPositionList[2];
		snakeBodyObjectList[0].transform.localPosition  = startingPositionList[1];
		yield return new WaitForSeconds(0.3f);
		snakeHeadObject.transform.localPosition = startingPositionList[3];
		snakeBodyObjectList[0].transform.localPosition  = startingPositionList[2];
		snakeBodyObjectList[1].transform.localPosition  = startingPositionList[1];
		yield return new WaitForSeconds(0.3f);
		snakeHeadObject.transform.localPosition = startingPositionList[4];
		snakeBodyObjectList[0].transform.localPosition  = startingPositionList[3];
		snakeBodyObjectList[1].transform.localPosition  = startingPositionList[2];
		snakeBodyObjectList[2].transform.localPosition  = startingPositionList[1];
		yield return new WaitForSeconds(0.3f);
		snakeHeadObject.transform.localPosition = startingPositionList[5];
		snakeBodyObjectList[0].transform.localPosition  = startingPositionList[4];
		snakeBodyObjectList[1].transform.localPosition  = startingPositionList[3];
		snakeBodyObjectList[2].transform.localPosition  = startingPositionList[2];
		snakeBodyObjectList[3].transform.localPosition  = startingPositionList[1];
		yield return new WaitForSeconds(0.3f);
		snakeHeadObject.transform.localPosition = startingPositionList[6];
		snakeBodyObjectList[0].transform.localPosition  = startingPositionList[5];
		snakeBodyObjectList[1].transform.localPosition  = startingPositionList[4];
		snakeBodyObjectList[2].transform.localPosition  = startingPositionList[3];
		snakeBodyObjectList[3].transform.localPosition  = startingPositionList[2];
		snakeBodyObjectList[4].transform.localPosition  = startingPositionList[1];
		yield return new WaitForSeconds(0.3f);
		snakeHeadObject.transform.localPosition = startingPositionList[7];
		snakeBodyObjectList[0].transform.localPosition  = startingPositionList[6];
		snakeBodyObjectList[1].transform.localPosition  = startingPositionList[5];
		snakeBodyObjectList[2].transform.localPosition  = startingPositionList[4];
		snakeBodyObjectList[3].transform.localPosition  = startingPositionList[3];
		snakeBodyObjectList[4].transform.localPosition  = startingPositionList[2];
	}
}
