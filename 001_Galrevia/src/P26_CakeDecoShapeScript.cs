/*
 * Drives one cake-decoration piece on the decorating grid. A shape type sets its sprite, size,
 * rotation, how many cells it needs and which trigger tags it reacts to. As a draggable option,
 * trigger callbacks collect the touched grid cells into collidedGridList, and Update re-checks
 * placeability every frame while the piece is held. On release the piece either snaps to the
 * lowest-ID cell and writes its occupancy into each P26_CakeGridScript, or goes back to the tray.
 * As a question piece it is placed directly as a black shadow. SetUpShape or SetUpQuestionShape
 * must run first, because every later switch reads the fields they fill.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class P26_CakeDecoShapeScript : MonoBehaviour {
	private void Start() {
	}

	/// <summary>
	/// The check runs only for option pieces that are being held. Question shapes and pieces
	/// resting on the tray never recompute, so isPlaceable keeps whatever the last held frame left
	/// in it, and OnReleaseOptionShape acts on that value.
	/// </summary>
	private void Update() {
		if (isDragging && isOption) {
			CheckIsPlaceable();
		}
	}

	/// <summary>
	/// Order matters here. currentShapeType must be set before the three helpers because each one
	/// switches on it. The sprite step fills numberGridColliderRequired and isCombineAble, which
	/// CheckIsPlaceable reads later. The collider step picks the trigger tags that OnTriggerEnter2D
	/// will accept.
	/// </summary>
	public void SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType in_shapeType, bool in_isOption, bool in_isAnswer) {
		currentShapeType = in_shapeType;
		isOption = in_isOption;
		isAnswer = in_isAnswer;
		SetUpShapeSpriteAndNumberGridRequiredAndSize();
		SetUpShapeObjectRotation();
		SetUpShapeColliderType();
	}

	/// <summary>
	/// Maps the shape type to four things: the sprite, the number of cells the piece must touch (1
	/// or 2), whether it may share a cell with other pieces (isCombineAble), and the pixel sizes.
	/// The sprite and widget take the integer size. The BoxCollider2D is always 50 smaller than the
	/// drawn piece in each full dimension, for example 300x150 drawn with a 250x100 box. The
	/// 75-high and 75-wide pieces get a 50 box on that side.
	/// </summary>
	private void SetUpShapeSpriteAndNumberGridRequiredAndSize() {
		switch (currentShapeType) {
			case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_CIRCLE_UP:
			case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_CIRCLE_DOWN:
			case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_CIRCLE_LEFT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_CIRCLE_RIGHT:
			shapeSpriteObject.GetComponent<UI2DSprite>().sprite2D = halfCircleSprite;
			// A count of 2 means CheckIsPlaceable accepts the piece only when exactly two cells
			// are in collidedGridList, and those two must also pass the neighbour test in
			// CheckIsPlaceableFor2GridShapeObject.
			numberGridColliderRequired = 2;
			SetUpSpriteAndColliderSize(300, 150, 250f, 100f);
			// Not combinable, so CheckIsPlaceable only ever runs BasicCheckIsPlaceableForEmptyGrid
			// for this family. The target cells must have currentGridOccupiedArea equal to
			// NO_AREA, and placing the piece always fills them fully.
			isCombineAble = false;
			break;
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_NXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_PXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_NXNY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_PXNY:
			shapeSpriteObject.GetComponent<UI2DSprite>().sprite2D = quadCircleSprite;
			numberGridColliderRequired = 1;
			SetUpSpriteAndColliderSize(150, 150, 100f, 100f);
			isCombineAble = false;
			break;
			case P26_ScriptManager_CakeDeluxe.ShapeType.SQUARE:
			shapeSpriteObject.GetComponent<UI2DSprite>().sprite2D = squareSprite;
			numberGridColliderRequired = 1;
			SetUpSpriteAndColliderSize(150, 150, 100f, 100f);
			isCombineAble = false;
			break;
			case P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_HORIZONTAL:
			case P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_VERTICAL:
			shapeSpriteObject.GetComponent<UI2DSprite>().sprite2D = rectangleSprite;
			numberGridColliderRequired = 2;
			SetUpSpriteAndColliderSize(300, 150, 250f, 100f);
			isCombineAble = false;
			break;
			case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL:
			case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_VERTICAL:
			shapeSpriteObject.GetComponent<UI2DSprite>().sprite2D = halfGridRectangleSprite;
			numberGridColliderRequired = 1;
			// A half-cell piece is drawn 150x75 with a 100x50 box. Its collider type is one of the
			// half-grid kinds, so it reacts to a cell's Top/Down or Left/Right triggers instead of
			// the whole-cell trigger.
			SetUpSpriteAndColliderSize(150, 75, 100f, 50f);
			isCombineAble = true;
			break;
			case P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_UP:
			case P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_DOWN:
			case P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_LEFT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_RIGHT:
			shapeSpriteObject.GetComponent<UI2DSprite>().sprite2D = trapezoidSprite;
			numberGridColliderRequired = 2;
			SetUpSpriteAndColliderSize(300, 150, 250f, 100f);
			isCombineAble = true;
			break;
			case P26_ScriptManager_CakeDeluxe.ShapeType.EQUAL_TRIANGLE_UP:
			case P26_ScriptManager_CakeDeluxe.ShapeType.EQUAL_TRIANGLE_DOWN:
			case P26_ScriptManager_CakeDeluxe.ShapeType.EQUAL_TRIANGLE_LEFT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.EQUAL_TRIANGLE_RIGHT:
			// Equal triangles share isoTriangleSprite with the isosceles family but are drawn at
			// one-cell size, 150x150, and need a single cell. The isosceles ones further down use
			// the two-cell size 300x150.
			shapeSpriteObject.GetComponent<UI2DSprite>().sprite2D = isoTriangleSprite;
			numberGridColliderRequired = 1;
			SetUpSpriteAndColliderSize(150, 150, 100f, 100f);
			isCombineAble = true;
			break;
			case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_UP:
			case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_DOWN:
			case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_LEFT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_RIGHT:
			shapeSpriteObject.GetComponent<UI2DSprite>().sprite2D = isoTriangleSprite;
			numberGridColliderRequired = 2;
			isCombineAble = true;
			SetUpSpriteAndColliderSize(300, 150, 250f, 100f);
			break;
			case P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXNY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXNY:
			shapeSpriteObject.GetComponent<UI2DSprite>().sprite2D = rightTriangleSprite;
			numberGridColliderRequired = 1;
			SetUpSpriteAndColliderSize(150, 150, 100f, 100f);
			isCombineAble = true;
			break;
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY:
			shapeSpriteObject.GetComponent<UI2DSprite>().sprite2D = quadGridTriangleSprite;
			numberGridColliderRequired = 1;
			// These two vertical quarter triangles are drawn tall and narrow, 75x150, with a
			// 50x100 box. The other two vertical quarter triangles below use the wide 150x75
			// layout, and rotation is applied on top of either.
			SetUpSpriteAndColliderSize(75, 150, 50f, 100f);
			isCombineAble = true;
			break;
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY:
			shapeSpriteObject.GetComponent<UI2DSprite>().sprite2D = quadGridTriangleSprite;
			numberGridColliderRequired = 1;
			SetUpSpriteAndColliderSize(150, 75, 100f, 50f);
			isCombineAble = true;
			break;
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXNY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXPY:
			shapeSpriteObject.GetComponent<UI2DSprite>().sprite2D = quadGridTriangleSprite;
			numberGridColliderRequired = 1;
			SetUpSpriteAndColliderSize(75, 150, 100f, 50f);
			isCombineAble = true;
			break;
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXNY:
			shapeSpriteObject.GetComponent<UI2DSprite>().sprite2D = quadGridTriangleSprite;
			numberGridColliderRequired = 1;
			SetUpSpriteAndColliderSize(150, 75, 50f, 100f);
			isCombineAble = true;
			break;
			// An unlisted type, for example NONE, only logs. The sprite, cell count, isCombineAble
			// and sizes keep the values from any earlier setup of this component.
			default:Debug.Log("error in set up shape sprite");
			break;
		}
	}

	/// <summary>
	/// Each family has one sprite drawn in a single base direction, and the other directions come
	/// from turning optionWidget about z. Positive Euler z turns counter-clockwise.
	/// HALF_CIRCLE_DOWN uses 0, so the raw half-circle sprite points down and UP is the same sprite
	/// at 180. The BoxCollider2D sits on optionWidget and turns with it. That is how
	/// RECTANGLE_VERTICAL, sized 250x100 like the horizontal one, ends up with a tall box at 90
	/// degrees.
	/// </summary>
	private void SetUpShapeObjectRotation() {
		var rotation0 = Quaternion.Euler(0f, 0f, 0f);
		var rotation180 = Quaternion.Euler(0f, 0f, 180f);
		var rotation90 = Quaternion.Euler(0f, 0f, 90f);
		var rotationMinus90 = Quaternion.Euler(0f, 0f, -90f);
		switch (currentShapeType) {
			case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_CIRCLE_DOWN:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_NXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.SQUARE:
			case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL:
			case P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_HORIZONTAL:
			case P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_UP:
			case P26_ScriptManager_CakeDeluxe.ShapeType.EQUAL_TRIANGLE_UP:
			case P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_UP:
			optionWidget.transform.localRotation = rotation0;
			return;
			case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_CIRCLE_UP:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_PXNY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_DOWN:
			case P26_ScriptManager_CakeDeluxe.ShapeType.EQUAL_TRIANGLE_DOWN:
			case P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXNY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXNY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_DOWN:
			optionWidget.transform.localRotation = rotation180;
			return;
			case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_CIRCLE_RIGHT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_NXNY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_VERTICAL:
			case P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_VERTICAL:
			case P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_LEFT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.EQUAL_TRIANGLE_LEFT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXNY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXNY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_LEFT:
			optionWidget.transform.localRotation = rotation90;
			return;
			case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_CIRCLE_LEFT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_PXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_RIGHT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.EQUAL_TRIANGLE_RIGHT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_RIGHT:
			optionWidget.transform.localRotation = rotationMinus90;
			return;
			// An unlisted type leaves whatever rotation the widget already had.
			default:Debug.Log("error in set up shape rotation");
			return;
		}
	}

	/// <summary>
	/// The collider type decides which trigger tags OnTriggerEnter2D listens for.
	/// WHOLE_GRID_COLLIDER reacts to "Ten". HALF_GRID_HORIZONTAL_COLLIDER reacts to "Top" and
	/// "Down". HALF_GRID_VERTICAL_COLLIDER reacts to "Left" and "Right". The value is also passed
	/// to the manager when a drag starts, and CheckIsPlaceable uses it to pick the check for a cell
	/// that is already partly used.
	/// </summary>
	private void SetUpShapeColliderType() {
		switch (currentShapeType) {
			case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_CIRCLE_UP:
			case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_CIRCLE_DOWN:
			case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_CIRCLE_LEFT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_CIRCLE_RIGHT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_NXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_PXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_NXNY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_PXNY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.SQUARE:
			case P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_HORIZONTAL:
			case P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_VERTICAL:
			case P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_UP:
			case P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_DOWN:
			case P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_LEFT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_RIGHT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.EQUAL_TRIANGLE_UP:
			case P26_ScriptManager_CakeDeluxe.ShapeType.EQUAL_TRIANGLE_DOWN:
			case P26_ScriptManager_CakeDeluxe.ShapeType.EQUAL_TRIANGLE_LEFT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.EQUAL_TRIANGLE_RIGHT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXNY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXNY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_UP:
			case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_DOWN:
			case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_LEFT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_RIGHT:
			currentShapeColliderType = P26_ScriptManager_CakeDeluxe.ColliderType.WHOLE_GRID_COLLIDER;
			return;
			case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXNY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXNY:
			currentShapeColliderType = P26_ScriptManager_CakeDeluxe.ColliderType.HALF_GRID_HORIZONTAL_COLLIDER;
			return;
			case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_VERTICAL:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY:
			currentShapeColliderType = P26_ScriptManager_CakeDeluxe.ColliderType.HALF_GRID_VERTICAL_COLLIDER;
			return;
			// An unlisted type leaves currentShapeColliderType at its previous value.
			default:Debug.Log("error in set up shape collider type");
			break;
		}
	}

	/// <summary>
	/// The sprite and the option widget get the same integer size so the visible piece and the
	/// widget match. The physics box is set separately in float units because it is deliberately
	/// smaller.
	/// </summary>
	private void SetUpSpriteAndColliderSize(int in_width, int in_height, float in_colliderWidth, float in_colliderHeight) {
		shapeSpriteObject.GetComponent<UI2DSprite>().width = in_width;
		shapeSpriteObject.GetComponent<UI2DSprite>().height = in_height;
		optionWidget.GetComponent<UIWidget>().width = in_width;
		optionWidget.GetComponent<UIWidget>().height = in_height;
		optionWidget.GetComponent<BoxCollider2D>().size = new Vector2(in_colliderWidth, in_colliderHeight);
	}

	/// <summary>
	/// Clears the cell bookkeeping and snaps the widget to the local position of initialPosition.
	/// It does not touch scale, active state, the collider or isPlaceable.
	/// </summary>
	public void ResetShapeOutOfScreen() {
		collidedGridList.Clear();
		optionWidget.transform.localPosition = initialPosition.transform.localPosition;
	}

	/// <summary>
	/// PlaceOptionShapeOnGridAccordingCollider passes false so a placed piece keeps its box
	/// switched off. PutOptionShapeOnScreen and PutOptionBackOnTray pass true when a piece returns
	/// to the tray.
	/// </summary>
	public void OnOffCollider(bool in_isOnOff) {
		optionWidget.GetComponent<BoxCollider2D>().enabled = in_isOnOff;
	}

	/// <summary>
	/// Each grid trigger is a child of a cell, so the parent GameObject is what gets recorded.
	/// Whole-cell pieces set currentCollidedColliderID to 0. A one-cell piece replaces the list
	/// with the newest cell, and a two-cell piece adds to it. Half-cell pieces always replace the
	/// list, so it holds at most one cell, and the ID records which half was touched: 1 Top, 2
	/// Down, 3 Left, 4 Right. Example: a horizontal half rectangle moving from a cell's Top trigger
	/// onto its Down trigger keeps the same cell while the ID goes from 1 to 2.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D in_collider) {
		switch (currentShapeColliderType) {
			case P26_ScriptManager_CakeDeluxe.ColliderType.WHOLE_GRID_COLLIDER: {
			if (in_collider.gameObject.tag == "Ten") {
				if (numberGridColliderRequired == 1) {
					// For a one-cell piece the list becomes just this cell, so the Contains check
					// below finds it and adds nothing. A two-cell piece skips this line and can
					// reach three entries when it overlaps a third cell. CheckIsPlaceable then
					// fails until an exit removes one.
					ClearAndRegisterForOnly1Collider(in_collider.gameObject.transform.parent.gameObject);
				}

				if (!collidedGridList.Contains(in_collider.gameObject.transform.parent.gameObject)) {
					collidedGridList.Add(in_collider.gameObject.transform.parent.gameObject);
				}

				currentCollidedColliderID = 0;
			}

			break;
		}
			case P26_ScriptManager_CakeDeluxe.ColliderType.HALF_GRID_HORIZONTAL_COLLIDER: {
			if (in_collider.gameObject.tag == "Top") {
				// Replacing the list first means the Contains check never adds a second cell, so a
				// half-cell piece always tracks only the cell whose half trigger it entered last.
				ClearAndRegisterForOnly1Collider(in_collider.gameObject.transform.parent.gameObject);
				if (!collidedGridList.Contains(in_collider.gameObject.transform.parent.gameObject)) {
					collidedGridList.Add(in_collider.gameObject.transform.parent.gameObject);
				}

				currentCollidedColliderID = 1;
				// Returning here skips the Down test, so one callback never sets two IDs.
				return;
			}

			if (in_collider.gameObject.tag == "Down") {
				ClearAndRegisterForOnly1Collider(in_collider.gameObject.transform.parent.gameObject);
				if (!collidedGridList.Contains(in_collider.gameObject.transform.parent.gameObject)) {
					collidedGridList.Add(in_collider.gameObject.transform.parent.gameObject);
				}

				currentCollidedColliderID = 2;
			}

			break;
		}
			case P26_ScriptManager_CakeDeluxe.ColliderType.HALF_GRID_VERTICAL_COLLIDER: {
			if (in_collider.gameObject.tag == "Left") {
				ClearAndRegisterForOnly1Collider(in_collider.gameObject.transform.parent.gameObject);
				if (!collidedGridList.Contains(in_collider.gameObject.transform.parent.gameObject)) {
					collidedGridList.Add(in_collider.gameObject.transform.parent.gameObject);
				}

				currentCollidedColliderID = 3;
				return;
			}

			if (in_collider.gameObject.tag == "Right") {
				ClearAndRegisterForOnly1Collider(in_collider.gameObject.transform.parent.gameObject);
				if (!collidedGridList.Contains(in_collider.gameObject.transform.parent.gameObject)) {
					collidedGridList.Add(in_collider.gameObject.transform.parent.gameObject);
				}

				currentCollidedColliderID = 4;
			}

			break;
		}
		}
	}

	/// <summary>
	/// Any of the five tags removes the touched trigger's parent cell, whatever half is current,
	/// and resets the ID to 0. With a half-cell piece, entering one half of a cell and then leaving
	/// the other half of the same cell takes that cell out of the list. A cell that is not in the
	/// list is ignored.
	/// </summary>
	private void OnTriggerExit2D(Collider2D in_collider) {
		if (in_collider.gameObject.tag == "Ten" || in_collider.gameObject.tag == "Top" || in_collider.gameObject.tag == "Down" || in_collider.gameObject.tag == "Left" || in_collider.gameObject.tag == "Right") {
			if (collidedGridList.Contains(in_collider.gameObject.transform.parent.gameObject)) {
				collidedGridList.RemoveAt(collidedGridList.IndexOf(in_collider.gameObject.transform.parent.gameObject));
			}

			currentCollidedColliderID = 0;
		}
	}

	/// <summary>
	/// Shared by the one-cell and half-cell trigger paths. It keeps collidedGridList at exactly one
	/// entry: the cell just entered.
	/// </summary>
	private void ClearAndRegisterForOnly1Collider(GameObject in_gameObject) {
		collidedGridList.Clear();
		collidedGridList.Add(in_gameObject);
	}

	/// <summary>
	/// Panel depth goes from 10 to 15 while the piece is held so it draws above other NGUI panels.
	/// The tray scale of 0.9 grows to 1 over 0.1 s. isDragging turns on the per-frame check in
	/// Update, and the manager is told which collider type is being dragged.
	/// </summary>
	public void OnPressOptionShape() {
		optionPanel.GetComponent<UIPanel>().depth = 15;
		isDragging = true;
		TweenScale.Begin(optionWidget, 0.1f, new Vector3(1f, 1f, 1f));
		p26ScriptManager.OnDragOptionShape(currentShapeColliderType);
	}

	/// <summary>
	/// Clearing isDragging first stops Update from recomputing, so the decision uses the
	/// isPlaceable left by the last held frame. On success the list is sorted by gridID and the
	/// lowest-ID cell becomes the anchor. For a horizontal pair over cells 7 and 8, cell 7 is the
	/// anchor and the piece is centred half a cell to its right. Otherwise the list is emptied and
	/// the piece slides back to the tray. The manager's StopDragOptionShape runs in both cases.
	/// </summary>
	public void OnReleaseOptionShape() {
		optionPanel.GetComponent<UIPanel>().depth = 10;
		isDragging = false;
		if (isPlaceable) {
			collidedGridList.Sort(delegate(GameObject x, GameObject y) {
				return x.GetComponent<P26_CakeGridScript>().gridID.CompareTo(y.GetComponent<P26_CakeGridScript>().gridID);
			});
			PlaceOptionShapeOnGridAccordingCollider(collidedGridList[0]);
			// Only a successful placement counts toward the manager's total of user answers. A
			// piece sent back to the tray adds nothing.
			p26ScriptManager.Add1ToTotalUserAnswer();
		} else {
			collidedGridList.Clear();
			PutOptionBackOnTray();
		}

		p26ScriptManager.StopDragOptionShape();
	}

	/// <summary>
	/// Uses the same set-up order as SetUpShape, with isOption and isAnswer forced to false so
	/// Update never runs a placeability check for it. in_specificPlace uses the same 1 to 4 codes
	/// as currentCollidedColliderID and picks the half of the cell for quarter triangles.
	/// </summary>
	public void SetUpQuestionShape(P26_ScriptManager_CakeDeluxe.ShapeType in_shapeType, GameObject in_mainGrid, int in_specificPlace) {
		currentShapeType = in_shapeType;
		isOption = false;
		isAnswer = false;
		SetUpShapeSpriteAndNumberGridRequiredAndSize();
		SetUpShapeObjectRotation();
		SetUpShapeColliderType();
		PlaceShadowShapeOnGridAccordingMainGridID(in_mainGrid, in_specificPlace);
	}

	/// <summary>
	/// Every offset is taken from the anchor cell. A pair is centred gridWidth/2 to the right
	/// (horizontal) or below (vertical), and a half-cell piece moves gridWidth/4 toward its half.
	/// gridWidth is an int, so both divisions truncate: with gridWidth 150 the offsets are 75 and
	/// 37. Shapes in the first group sit on the cell centre. HALF_GRID_RECTANGLE types have no case
	/// here, so they fall to the default log and keep their current position.
	/// </summary>
	public void PlaceShadowShapeOnGridAccordingMainGridID(GameObject in_mainGridObject, int in_specificAngle) {
		mainGridObject = in_mainGridObject;
		var mainGridPosition = mainGridObject.transform.localPosition;
		var horizontalPairPosition = new Vector3(mainGridPosition.x + gridWidth / 2, mainGridPosition.y, 0f);
		var verticalPairPosition = new Vector3(mainGridPosition.x, mainGridPosition.y - gridWidth / 2, 0f);
		var rightHalfPosition = new Vector3(mainGridPosition.x + gridWidth / 4, mainGridPosition.y, 0f);
		var leftHalfPosition = new Vector3(mainGridPosition.x - gridWidth / 4, mainGridPosition.y, 0f);
		var upperHalfPosition = new Vector3(mainGridPosition.x, mainGridPosition.y + gridWidth / 4, 0f);
		var lowerHalfPosition = new Vector3(mainGridPosition.x, mainGridPosition.y - gridWidth / 4, 0f);
		Debug.Log("place shadow shape" + currentShapeType.ToString() + " on gridID: " + mainGridObject.GetComponent<P26_CakeGridScript>().gridID);
		switch (currentShapeType) {
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_NXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_PXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_NXNY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_PXNY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.SQUARE:
			case P26_ScriptManager_CakeDeluxe.ShapeType.EQUAL_TRIANGLE_UP:
			case P26_ScriptManager_CakeDeluxe.ShapeType.EQUAL_TRIANGLE_DOWN:
			case P26_ScriptManager_CakeDeluxe.ShapeType.EQUAL_TRIANGLE_LEFT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.EQUAL_TRIANGLE_RIGHT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXNY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXNY:
			optionWidget.transform.localPosition = mainGridObject.transform.localPosition;
			break;
			case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_CIRCLE_UP:
			case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_CIRCLE_DOWN:
			case P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_HORIZONTAL:
			case P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_UP:
			case P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_DOWN:
			case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_UP:
			case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_DOWN:
			optionWidget.transform.localPosition = horizontalPairPosition;
			break;
			case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_CIRCLE_LEFT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_CIRCLE_RIGHT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_VERTICAL:
			case P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_LEFT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_RIGHT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_LEFT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_RIGHT:
			optionWidget.transform.localPosition = verticalPairPosition;
			break;
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXNY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXNY:
			// Codes 1 and 2 mean the top and bottom halves, the same codes the Top and Down
			// triggers produce while dragging. Any other value only logs and leaves the piece
			// where it was.
			if (in_specificAngle == 1) {
				optionWidget.transform.localPosition = upperHalfPosition;
			} else if (in_specificAngle == 2) {
				optionWidget.transform.localPosition = lowerHalfPosition;
			} else {
				Debug.Log("undefined specific angle");
			}

			break;
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY:
			if (in_specificAngle == 3) {
				optionWidget.transform.localPosition = leftHalfPosition;
			} else if (in_specificAngle == 4) {
				optionWidget.transform.localPosition = rightHalfPosition;
			} else {
				Debug.Log("undefined specific angle");
			}

			break;
			default:Debug.Log("error in place shadow shape on grid");
			break;
		}

		// Colouring the sprite black is what marks this piece as a shadow outline. The widget is
		// activated only after it has been positioned.
		shapeSpriteObject.GetComponent<UI2DSprite>().color = Color.black;
		optionWidget.SetActive(true);
	}

	/// <summary>
	/// Places a new option at a random tray spot. x is drawn between -300 and 300, and y between
	/// the -350 and -550 bounds (passed high first). The piece starts at 0.1 scale and tweens to
	/// 0.9 in 0.1 s. Its box is re-enabled so it can be dragged and collect cells again.
	/// </summary>
	public void PutOptionShapeOnScreen() {
		var x = UnityEngine.Random.Range(-300f, 300f);
		var y = UnityEngine.Random.Range(-350f, -550f);
		optionWidget.transform.localPosition = new Vector3(x, y, 0f);
		optionWidget.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		TweenScale.Begin(optionWidget, 0.1f, new Vector3(0.9f, 0.9f, 0.9f));
		optionWidget.SetActive(true);
		OnOffCollider(true);
	}

	/// <summary>
	/// Same random tray area and scale pop as PutOptionShapeOnScreen, except the position is
	/// tweened over 0.1 s from the drop point instead of snapped.
	/// </summary>
	private void PutOptionBackOnTray() {
		var x = UnityEngine.Random.Range(-300f, 300f);
		var y = UnityEngine.Random.Range(-350f, -550f);
		var pos = new Vector3(x, y, 0f);
		optionWidget.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		TweenPosition.Begin(optionWidget, 0.1f, pos);
		TweenScale.Begin(optionWidget, 0.1f, new Vector3(0.9f, 0.9f, 0.9f));
		optionWidget.SetActive(true);
		OnOffCollider(true);
	}

	/// <summary>
	/// Resets isPlaceable every call and proceeds only when the number of touched cells equals
	/// numberGridColliderRequired exactly, so 0 or 3 cells always fail. Non-combinable pieces need
	/// fully unused cells. Combinable pieces test the cell's isEmpty flag: an empty cell uses the
	/// basic check, and a used cell uses a shape-specific check. Each branch that can set
	/// isPlaceable true also sets isEmptyPlaceable in the same call, so after a successful release
	/// it reliably tells UpdateGridFreeArea whether this piece is the first in the cell or is
	/// joining existing pieces.
	/// </summary>
	private void CheckIsPlaceable() {
		isPlaceable = false;
		numberOfColliderCollided = collidedGridList.Count;
		if (collidedGridList.Count == numberGridColliderRequired) {
			if (!isCombineAble) {
				if (BasicCheckIsPlaceableForEmptyGrid()) {
					isPlaceable = true;
					isEmptyPlaceable = true;
				}
			} else if (numberGridColliderRequired == 1) {
				// Two notions of "empty" meet here. This branch is chosen by the cell's isEmpty
				// flag, but the basic check it calls also requires currentGridOccupiedArea to be
				// NO_AREA. Both must agree before a first piece is accepted.
				if (collidedGridList[0].GetComponent<P26_CakeGridScript>().isEmpty) {
					Debug.Log("checking 1 grid is empty or not");
					isPlaceable = BasicCheckIsPlaceableForEmptyGrid();
					isEmptyPlaceable = true;
				} else {
					isEmptyPlaceable = false;
					// A used cell is judged by the part of the cell this piece touches. Whole-cell
					// pieces go through the shape-family dispatch. Half-cell pieces go through the
					// half-specific checks, which also read currentCollidedColliderID.
					switch (currentShapeColliderType) {
						case P26_ScriptManager_CakeDeluxe.ColliderType.WHOLE_GRID_COLLIDER:
						isPlaceable = CheckIsPlacableForWholdColliderNotEmptyGrid();
						break;
						case P26_ScriptManager_CakeDeluxe.ColliderType.HALF_GRID_HORIZONTAL_COLLIDER:
						isPlaceable = CheckIsPlaceableForHalfGridHorizontalCollider();
						break;
						case P26_ScriptManager_CakeDeluxe.ColliderType.HALF_GRID_VERTICAL_COLLIDER:
						isPlaceable = CheckIsPlaceableForHalfGridVerticalCollider();
						break;
						default:Debug.Log("error in check is placeable");
						break;
					}
				}
			} else if (numberGridColliderRequired == 2) {
				// A two-cell combinable piece, a trapezoid or isosceles triangle, counts as a
				// first piece only when both cells are empty. If either cell is used, the joining
				// check runs for the pair, and it includes the neighbour test through
				// CheckIsPlaceableAccordingAvailableFreeShape.
				if (collidedGridList[0].GetComponent<P26_CakeGridScript>().isEmpty &&
				    collidedGridList[1].GetComponent<P26_CakeGridScript>().isEmpty) {
					isPlaceable = BasicCheckIsPlaceableForEmptyGrid();
					isEmptyPlaceable = true;
				} else {
					isEmptyPlaceable = false;
					isPlaceable = CheckIsPlacableForWholdColliderNotEmptyGrid();
				}
			}
		}

		Debug.Log("check is placeable: " + isPlaceable);
	}

	/// <summary>
	/// Handles combinable whole-cell pieces on a used cell. Right and equal triangles have their
	/// own checks, while trapezoids and isosceles triangles only need the cells' free-shape lists
	/// to allow them. Every combinable whole-cell type reaching this method from CheckIsPlaceable
	/// has a case. The starting true is returned only for a type without one.
	/// </summary>
	private bool CheckIsPlacableForWholdColliderNotEmptyGrid() {
		var result = true;
		switch (currentShapeType) {
			case P26_ScriptManager_CakeDeluxe.ShapeType.EQUAL_TRIANGLE_UP:
			case P26_ScriptManager_CakeDeluxe.ShapeType.EQUAL_TRIANGLE_DOWN:
			case P26_ScriptManager_CakeDeluxe.ShapeType.EQUAL_TRIANGLE_LEFT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.EQUAL_TRIANGLE_RIGHT:
			result = CheckIsPlaceableForEqualTriangle();
			break;
			case P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXNY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXNY:
			result = CheckIsPlaceableForRightTriangle();
			break;
			case P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_UP:
			case P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_DOWN:
			case P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_LEFT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_RIGHT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_UP:
			case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_DOWN:
			case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_LEFT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_RIGHT:
			result = CheckIsPlaceableAccordingAvailableFreeShape();
			break;
		}

		return result;
	}

	/// <summary>
	/// Every touched cell must have currentGridOccupiedArea == NO_AREA, and two-cell shapes must also
	/// sit on a valid neighbour pair. An empty list counts as placeable here, but CheckIsPlaceable
	/// only calls this when the count matches.
	/// </summary>
	private bool BasicCheckIsPlaceableForEmptyGrid() {
		var result = true;
		var isEmptyGrid = true;
		var isCorrectGridArrangement = true;
		foreach (var gridObject in collidedGridList) {
			if (gridObject.GetComponent<P26_CakeGridScript>().currentGridOccupiedArea !=
			    P26_ScriptManager_CakeDeluxe.GridAreaType.NO_AREA) {
				isEmptyGrid = false;
			}
		}

		if (numberGridColliderRequired == 2) {
			isCorrectGridArrangement = CheckIsPlaceableFor2GridShapeObject();
		}

		if (isEmptyGrid && isCorrectGridArrangement) {
			result = true;
		} else if (!isEmptyGrid || !isCorrectGridArrangement) {
			result = false;
		}

		Debug.Log("check is placeable " + currentShapeType + " according empty grid: " + isEmptyGrid +
		          ", and grid arrangment: " + isCorrectGridArrangement + ", result is: " + result);
		return result;
	}

	/// <summary>
	/// Each touched cell is asked whether the current type is still in its free-shape list, and
	/// every cell is checked without stopping early. UpdateGridFreeArea and its helpers write these
	/// lists when pieces are placed. Two-cell pieces must also be a valid neighbour pair. Example:
	/// an isosceles UP placed over cells whose lists offer RIGHT_TRIANGLE_PXNY but not
	/// ISOCELES_TRIANGLE_UP fails here.
	/// </summary>
	private bool CheckIsPlaceableAccordingAvailableFreeShape() {
		var result = true;
		var isAvailableFreeShape = true;
		var isCorrectGridArrangement = true;
		foreach (var gridObject in collidedGridList) {
			if (!gridObject.GetComponent<P26_CakeGridScript>().CheckIsAvailableFreeShape(currentShapeType)) {
				isAvailableFreeShape = false;
			}
		}

		if (numberGridColliderRequired == 2) {
			isCorrectGridArrangement = CheckIsPlaceableFor2GridShapeObject();
		}

		if (isAvailableFreeShape && isCorrectGridArrangement) {
			result = true;
		} else if (!isAvailableFreeShape || !isCorrectGridArrangement) {
			result = false;
		}

		Debug.Log("check is placeable " + currentShapeType + " according free shape: " + isAvailableFreeShape +
		          ", and grid arrangment: " + isCorrectGridArrangement + ", result is: " + result);
		return result;
	}

	/// <summary>
	/// Requires exactly two entries and sorts collidedGridList in place, so index 0 is the lower
	/// gridID. Later code depends on that order, for example trapezoid part 1 and the isosceles
	/// first-cell list. Horizontal pairs must be consecutive IDs, and vertical pairs must differ by
	/// exactly 5. Example: cells 12 and 13 pass for RECTANGLE_HORIZONTAL, 12 and 17 pass for
	/// RECTANGLE_VERTICAL, and 12 and 13 fail for RECTANGLE_VERTICAL. Types without a case keep
	/// true.
	/// </summary>
	private bool CheckIsPlaceableFor2GridShapeObject() {
		var result = true;
		collidedGridList.Sort(delegate(GameObject x, GameObject y) {
			return x.GetComponent<P26_CakeGridScript>().gridID.CompareTo(y.GetComponent<P26_CakeGridScript>().gridID);
		});
		switch (currentShapeType) {
			case P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_HORIZONTAL:
			case P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_UP:
			case P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_DOWN:
			case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_CIRCLE_UP:
			case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_CIRCLE_DOWN:
			case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_UP:
			case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_DOWN:
			if (collidedGridList[0].GetComponent<P26_CakeGridScript>().gridID !=
			    collidedGridList[1].GetComponent<P26_CakeGridScript>().gridID - 1) {
				result = false;
			}

			break;
			case P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_VERTICAL:
			case P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_LEFT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_RIGHT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_CIRCLE_LEFT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_CIRCLE_RIGHT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_LEFT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_RIGHT:
			if (collidedGridList[0].GetComponent<P26_CakeGridScript>().gridID !=
			    collidedGridList[1].GetComponent<P26_CakeGridScript>().gridID - 5) {
				result = false;
			}

			break;
		}

		return result;
	}

	/// <summary>
	/// A right triangle can join a used cell only when that cell is flagged as holding
	/// right-triangle pieces. The isosceles and right-triangle update paths set that flag. It must
	/// also still list this exact orientation as free.
	/// </summary>
	private bool CheckIsPlaceableForRightTriangle() {
		var result = false;
		if (collidedGridList[0].GetComponent<P26_CakeGridScript>().isOnlyRightTriangle) {
			result = CheckIsPlaceableAccordingAvailableFreeShape();
		}

		return result;
	}

	/// <summary>
	/// An equal triangle can share a cell only if that cell holds quarter triangles in a single
	/// orientation with the needed slots still open. The slot shape types must be NONE or the one
	/// complementary quarter triangle. Example: EQUAL_TRIANGLE_UP accepts leftLeft = VERTICAL_PXNY
	/// and rightLeft = VERTICAL_NXNY.
	/// </summary>
	private bool CheckIsPlaceableForEqualTriangle() {
		var result = false;
		if (collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForQuadGridTriangle) {
			// A vertically split cell accepts only the UP and DOWN equal triangles. It also needs
			// its left-right and right-left slots open and the cell free for quarter triangles. A
			// cell flagged neither vertical nor horizontal, or split the other way, leaves result
			// false.
			if (collidedGridList[0].GetComponent<P26_CakeGridScript>().isOnlyVertical &&
			    collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForLeftRight &&
			    collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForRightLeft) {
				switch (currentShapeType) {
					case P26_ScriptManager_CakeDeluxe.ShapeType.EQUAL_TRIANGLE_UP:
					if (collidedGridList[0].GetComponent<P26_CakeGridScript>().leftLeftShapeType ==
					    P26_ScriptManager_CakeDeluxe.ShapeType.NONE ||
					    collidedGridList[0].GetComponent<P26_CakeGridScript>().leftLeftShapeType ==
					    P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY) {
						if (collidedGridList[0].GetComponent<P26_CakeGridScript>().rightLeftShapeType ==
						    P26_ScriptManager_CakeDeluxe.ShapeType.NONE ||
						    collidedGridList[0].GetComponent<P26_CakeGridScript>().rightLeftShapeType ==
						    P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY) {
							result = true;
						}
					}

					break;
					case P26_ScriptManager_CakeDeluxe.ShapeType.EQUAL_TRIANGLE_DOWN:
					// Mirror of the UP rule for DOWN: leftLeft must be NONE or
					// QUAD_GRID_TRIANGLE_VERTICAL_PXPY, and rightLeft must be NONE or
					// QUAD_GRID_TRIANGLE_VERTICAL_NXPY.
					if (collidedGridList[0].GetComponent<P26_CakeGridScript>().leftLeftShapeType ==
					    P26_ScriptManager_CakeDeluxe.ShapeType.NONE ||
					    collidedGridList[0].GetComponent<P26_CakeGridScript>().leftLeftShapeType ==
					    P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY) {
						if (collidedGridList[0].GetComponent<P26_CakeGridScript>().rightLeftShapeType ==
						    P26_ScriptManager_CakeDeluxe.ShapeType.NONE ||
						    collidedGridList[0].GetComponent<P26_CakeGridScript>().rightLeftShapeType ==
						    P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY) {
							result = true;
						}
					}

					break;
				}
			} else if (collidedGridList[0].GetComponent<P26_CakeGridScript>().isOnlyHorizontal &&
			           collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForTopBottom &&
			           collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForBottomTop) {
				// A horizontally split cell accepts only LEFT and RIGHT. UP or DOWN on such a cell
				// matches no case and stays false.
				switch (currentShapeType) {
					case P26_ScriptManager_CakeDeluxe.ShapeType.EQUAL_TRIANGLE_LEFT:
					if (collidedGridList[0].GetComponent<P26_CakeGridScript>().topTopShapeType ==
					    P26_ScriptManager_CakeDeluxe.ShapeType.NONE ||
					    collidedGridList[0].GetComponent<P26_CakeGridScript>().topTopShapeType ==
					    P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXNY) {
						if (collidedGridList[0].GetComponent<P26_CakeGridScript>().bottomBottomShapeType ==
						    P26_ScriptManager_CakeDeluxe.ShapeType.NONE ||
						    collidedGridList[0].GetComponent<P26_CakeGridScript>().bottomBottomShapeType ==
						    P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXPY) {
							result = true;
						}
					}

					break;
					case P26_ScriptManager_CakeDeluxe.ShapeType.EQUAL_TRIANGLE_RIGHT:
					if (collidedGridList[0].GetComponent<P26_CakeGridScript>().topTopShapeType ==
					    P26_ScriptManager_CakeDeluxe.ShapeType.NONE ||
					    collidedGridList[0].GetComponent<P26_CakeGridScript>().topTopShapeType ==
					    P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXNY) {
						if (collidedGridList[0].GetComponent<P26_CakeGridScript>().bottomBottomShapeType ==
						    P26_ScriptManager_CakeDeluxe.ShapeType.NONE ||
						    collidedGridList[0].GetComponent<P26_CakeGridScript>().bottomBottomShapeType ==
						    P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXPY) {
							result = true;
						}
					}

					break;
				}
			}
		}

		return result;
	}

	/// <summary>
	/// The cell must already be split horizontally. For the half rectangle, the free-shape result
	/// is computed first and then replaced by the half flag when both the half and the rectangle
	/// flags are set. That replacement can only turn the result true. Quarter triangles start
	/// false: the Top trigger (ID 1) checks a top slot, and the Down trigger (ID 2) checks a bottom
	/// slot. NXNY and PXNY use TopTop and BottomTop, while NXPY and PXPY use TopBottom and
	/// BottomBottom. An ID of 0, left by a trigger exit, fails every quarter triangle.
	/// </summary>
	private bool CheckIsPlaceableForHalfGridHorizontalCollider() {
		var result = false;
		if (collidedGridList[0].GetComponent<P26_CakeGridScript>().isOnlyHorizontal) {
			switch (currentShapeType) {
				case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL:
				result = CheckIsPlaceableAccordingAvailableFreeShape();
				// The value assigned inside is the flag the condition has just proven true, so a
				// matching open half makes the piece placeable even if the free-shape list said
				// no.
				if (currentCollidedColliderID == 1) {
					if (collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForHalfGridTop &&
					    collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForHalfGridRectangle) {
						result = collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForHalfGridTop;
					}
				} else if (currentCollidedColliderID == 2 &&
				           collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForHalfGridBottom &&
				           collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForHalfGridRectangle) {
					result = collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForHalfGridBottom;
				}

				break;
				case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXNY:
				if (currentCollidedColliderID == 1) {
					if (collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForTopTop &&
					    collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForQuadGridTriangle) {
						result = true;
					}
				} else if (currentCollidedColliderID == 2 &&
				           collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForBottomTop &&
				           collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForQuadGridTriangle) {
					result = true;
				}

				break;
				case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXPY:
				if (currentCollidedColliderID == 1) {
					if (collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForTopBottom &&
					    collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForQuadGridTriangle) {
						result = true;
					}
				} else if (currentCollidedColliderID == 2 &&
				           collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForBottomBottom &&
				           collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForQuadGridTriangle) {
					result = true;
				}

				break;
				case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXNY:
				if (currentCollidedColliderID == 1) {
					if (collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForTopTop &&
					    collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForQuadGridTriangle) {
						result = true;
					}
				} else if (currentCollidedColliderID == 2 &&
				           collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForBottomTop &&
				           collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForQuadGridTriangle) {
					result = true;
				}

				break;
				case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXPY:
				if (currentCollidedColliderID == 1) {
					if (collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForTopBottom &&
					    collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForQuadGridTriangle) {
						result = true;
					}
				} else if (currentCollidedColliderID == 2 &&
				           collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForBottomBottom &&
				           collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForQuadGridTriangle) {
					result = true;
				}

				break;
			}
		}

		return result;
	}

	/// <summary>
	/// Vertical mirror of the horizontal check, using the Left trigger (ID 3) and the Right trigger
	/// (ID 4). NXNY and NXPY use the LeftRight and RightRight slots, and PXNY and PXPY use LeftLeft
	/// and RightLeft. Any ID other than 3 or 4 leaves quarter triangles false and the half
	/// rectangle at its free-shape result.
	/// </summary>
	private bool CheckIsPlaceableForHalfGridVerticalCollider() {
		var result = false;
		if (collidedGridList[0].GetComponent<P26_CakeGridScript>().isOnlyVertical) {
			switch (currentShapeType) {
				case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_VERTICAL:
				result = CheckIsPlaceableAccordingAvailableFreeShape();
				if (currentCollidedColliderID == 3) {
					if (collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForHalfGridLeft &&
					    collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForHalfGridRectangle) {
						result = collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForHalfGridLeft;
					}
				} else if (currentCollidedColliderID == 4 &&
				           collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForHalfGridRight &&
				           collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForHalfGridRectangle) {
					result = collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForHalfGridRight;
				}

				break;
				case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY:
				if (currentCollidedColliderID == 3) {
					if (collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForLeftRight &&
					    collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForQuadGridTriangle) {
						result = true;
					}
				} else if (currentCollidedColliderID == 4 &&
				           collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForRightRight &&
				           collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForQuadGridTriangle) {
					result = true;
				}

				break;
				case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY:
				if (currentCollidedColliderID == 3) {
					if (collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForLeftRight &&
					    collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForQuadGridTriangle) {
						result = true;
					}
				} else if (currentCollidedColliderID == 4 &&
				           collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForRightRight &&
				           collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForQuadGridTriangle) {
					result = true;
				}

				break;
				case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY:
				if (currentCollidedColliderID == 3) {
					if (collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForLeftLeft &&
					    collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForQuadGridTriangle) {
						result = true;
					}
				} else if (currentCollidedColliderID == 4 &&
				           collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForRightLeft &&
				           collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForQuadGridTriangle) {
					result = true;
				}

				break;
				case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY:
				if (currentCollidedColliderID == 3) {
					if (collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForLeftLeft &&
					    collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForQuadGridTriangle) {
						result = true;
					}
				} else if (currentCollidedColliderID == 4 &&
				           collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForRightLeft &&
				           collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForQuadGridTriangle) {
					result = true;
				}

				break;
			}
		}

		return result;
	}

	/// <summary>
	/// Guards that the anchor is one of the touched cells. The release path passes the first entry
	/// after sorting, so this holds there. Positions follow the same offsets as the shadow
	/// placement, and half rectangles and quarter triangles choose their half from
	/// currentCollidedColliderID. Example with gridWidth 150 and the anchor at (0, 0): a horizontal
	/// half rectangle dropped on the Down trigger lands at (0, -37).
	/// </summary>
	public void PlaceOptionShapeOnGridAccordingCollider(GameObject in_mainGridObject) {
		if (collidedGridList.Contains(in_mainGridObject)) {
			mainGridObject = in_mainGridObject;
			var mainGridPosition = mainGridObject.transform.localPosition;
			var horizontalPairPosition = new Vector3(mainGridPosition.x + gridWidth / 2, mainGridPosition.y, 0f);
			var verticalPairPosition = new Vector3(mainGridPosition.x, mainGridPosition.y - gridWidth / 2, 0f);
			var rightHalfPosition = new Vector3(mainGridPosition.x + gridWidth / 4, mainGridPosition.y, 0f);
			var leftHalfPosition = new Vector3(mainGridPosition.x - gridWidth / 4, mainGridPosition.y, 0f);
			var upperHalfPosition = new Vector3(mainGridPosition.x, mainGridPosition.y + gridWidth / 4, 0f);
			var lowerHalfPosition = new Vector3(mainGridPosition.x, mainGridPosition.y - gridWidth / 4, 0f);
			Debug.Log("place option shape" + currentShapeType + " on gridID: " + mainGridObject.GetComponent<P26_CakeGridScript>().gridID + "with specific angle: " + currentCollidedColliderID);
			switch (currentShapeType) {
				case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_NXPY:
				case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_PXPY:
				case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_NXNY:
				case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_PXNY:
				case P26_ScriptManager_CakeDeluxe.ShapeType.SQUARE:
				case P26_ScriptManager_CakeDeluxe.ShapeType.EQUAL_TRIANGLE_UP:
				case P26_ScriptManager_CakeDeluxe.ShapeType.EQUAL_TRIANGLE_DOWN:
				case P26_ScriptManager_CakeDeluxe.ShapeType.EQUAL_TRIANGLE_LEFT:
				case P26_ScriptManager_CakeDeluxe.ShapeType.EQUAL_TRIANGLE_RIGHT:
				case P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY:
				case P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXNY:
				case P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXPY:
				case P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXNY:
				optionWidget.transform.localPosition = mainGridObject.transform.localPosition;
				break;
				case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_CIRCLE_UP:
				case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_CIRCLE_DOWN:
				case P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_HORIZONTAL:
				case P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_UP:
				case P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_DOWN:
				case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_UP:
				case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_DOWN:
				optionWidget.transform.localPosition = horizontalPairPosition;
				break;
				case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_CIRCLE_LEFT:
				case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_CIRCLE_RIGHT:
				case P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_VERTICAL:
				case P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_LEFT:
				case P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_RIGHT:
				case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_LEFT:
				case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_RIGHT:
				optionWidget.transform.localPosition = verticalPairPosition;
				break;
				case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL:
				if (currentCollidedColliderID == 1) {
					optionWidget.transform.localPosition = upperHalfPosition;
				} else if (currentCollidedColliderID == 2) {
					optionWidget.transform.localPosition = lowerHalfPosition;
				} else {
					Debug.Log("undefined specific angle");
				}

				break;
				case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_VERTICAL:
				if (currentCollidedColliderID == 3) {
					optionWidget.transform.localPosition = leftHalfPosition;
				} else if (currentCollidedColliderID == 4) {
					optionWidget.transform.localPosition = rightHalfPosition;
				} else {
					Debug.Log("undefined specific angle");
				}

				break;
				case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXPY:
				case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXNY:
				case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXPY:
				case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXNY:
				if (currentCollidedColliderID == 1) {
					optionWidget.transform.localPosition = upperHalfPosition;
				} else if (currentCollidedColliderID == 2) {
					optionWidget.transform.localPosition = lowerHalfPosition;
				} else {
					Debug.Log("undefined specific angle");
				}

				break;
				case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY:
				case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY:
				case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY:
				case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY:
				if (currentCollidedColliderID == 3) {
					optionWidget.transform.localPosition = leftHalfPosition;
				} else if (currentCollidedColliderID == 4) {
					optionWidget.transform.localPosition = rightHalfPosition;
				} else {
					Debug.Log("undefined specific angle");
				}

				break;
				default:Debug.Log("error in place option shape on grid");
				break;
			}

			// The box is switched off before the grid is updated, so the placed piece is locked in
			// place. UpdateGridFreeArea then reads collidedGridList, currentCollidedColliderID and
			// isEmptyPlaceable exactly as the drag left them.
			OnOffCollider(false);
			UpdateGridFreeArea();
		} else {
			Debug.Log("error in find main grid object");
		}
	}

	/// <summary>
	/// Routes the placed piece to its bookkeeping. Non-combinable shapes always fill every touched
	/// cell. Each combinable family has a helper that branches on isEmptyPlaceable: the first piece
	/// in an empty cell records which part is taken and which shapes may still join, while a
	/// joining piece updates or completes the existing state.
	/// </summary>
	private void UpdateGridFreeArea() {
		switch (currentShapeType) {
			case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_CIRCLE_UP:
			case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_CIRCLE_DOWN:
			case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_CIRCLE_LEFT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_CIRCLE_RIGHT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_NXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_PXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_NXNY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_PXNY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.SQUARE:
			case P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_HORIZONTAL:
			case P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_VERTICAL:
			UpdateGridFreeAreaToOccupiedFullArea();
			break;
			case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL:
			case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_VERTICAL:
			UpdateGridFreeAreaForHalfGridRectangle();
			break;
			case P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_UP:
			case P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_DOWN:
			case P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_LEFT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_RIGHT:
			UpdateGridFreeAreaForTrapezoid();
			break;
			case P26_ScriptManager_CakeDeluxe.ShapeType.EQUAL_TRIANGLE_UP:
			case P26_ScriptManager_CakeDeluxe.ShapeType.EQUAL_TRIANGLE_DOWN:
			case P26_ScriptManager_CakeDeluxe.ShapeType.EQUAL_TRIANGLE_LEFT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.EQUAL_TRIANGLE_RIGHT:
			UpdateGridFreeAreaForEqualTriangle();
			break;
			case P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXNY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXNY:
			UpdateGridFreeAreaForRightAngleTriangle();
			break;
			case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_UP:
			case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_DOWN:
			case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_LEFT:
			case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_RIGHT:
			UpdateGridFreeAreaForIsocelesTriangle();
			break;
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXNY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXNY:
			UpdateGridFreeAreaForQuadHorizontalTriangle();
			break;
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY:
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY:
			UpdateGridFreeAreaForQuadVerticalTriangle();
			break;
			default:Debug.Log("error in place option shape on grid");
			break;
		}
	}

	/// <summary>
	/// Runs over every touched cell, so a two-cell piece fills both. The shape is recorded before
	/// the cell is marked fully occupied. The joining paths of the half rectangle, trapezoid,
	/// isosceles, right triangle and quarter triangles also call this method to complete a cell.
	/// </summary>
	private void UpdateGridFreeAreaToOccupiedFullArea() {
		Debug.Log("update grid status to occupied full area");
		foreach (var gridObject in collidedGridList) {
			gridObject.GetComponent<P26_CakeGridScript>().AddOccupiedObject(currentShapeType);
			gridObject.GetComponent<P26_CakeGridScript>().UpdateGridToOccupiedFullGrid();
		}
	}

	/// <summary>
	/// As the first piece, the cell is marked horizontal or vertical, its area is set to the half
	/// chosen by the trigger ID, and that half's flag is cleared. Its free list then allows only
	/// the same half rectangle. As a joining piece, a second matching half rectangle fills the
	/// cell. Otherwise the complementary quarter triangle becomes the only free shape. Example: a
	/// cell holding QUAD_GRID_TRIANGLE_HORIZONTAL_NXNY plus a new horizontal half rectangle leaves
	/// only PXPY free. When several quarter triangles are present, the first match in this else-if
	/// order wins.
	/// </summary>
	private void UpdateGridFreeAreaForHalfGridRectangle() {
		Debug.Log("update grid status to occupied half grid rectangle with is empty placeable: " + isEmptyPlaceable);
		if (isEmptyPlaceable) {
			var freeShapeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>();
			switch (currentShapeType) {
				case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL:
				freeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL);
				collidedGridList[0].GetComponent<P26_CakeGridScript>().SetGridIsHorizontalOrVertical(true, false);
				break;
				case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_VERTICAL:
				freeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
				collidedGridList[0].GetComponent<P26_CakeGridScript>().SetGridIsHorizontalOrVertical(false, true);
				break;
			}

			collidedGridList[0].GetComponent<P26_CakeGridScript>().ResetFreeShapeList();
			switch (currentCollidedColliderID) {
				case 1:
				collidedGridList[0].GetComponent<P26_CakeGridScript>().currentGridOccupiedArea =
					P26_ScriptManager_CakeDeluxe.GridAreaType.HALF_GRID_TOP;
				collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForHalfGridTop = false;
				break;
				case 2:
				collidedGridList[0].GetComponent<P26_CakeGridScript>().currentGridOccupiedArea =
					P26_ScriptManager_CakeDeluxe.GridAreaType.HALF_GRID_BOTTOM;
				collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForHalfGridBottom = false;
				break;
				case 3:
				collidedGridList[0].GetComponent<P26_CakeGridScript>().currentGridOccupiedArea =
					P26_ScriptManager_CakeDeluxe.GridAreaType.HALF_GRID_LEFT;
				collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForHalfGridLeft = false;
				break;
				case 4:
				collidedGridList[0].GetComponent<P26_CakeGridScript>().currentGridOccupiedArea =
					P26_ScriptManager_CakeDeluxe.GridAreaType.HALF_GRID_RIGHT;
				collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForHalfGridRight = false;
				break;
				default:Debug.Log("error in update grid free area for half grid rectangle with initial empty grid");
				break;
			}

			collidedGridList[0].GetComponent<P26_CakeGridScript>().AddOccupiedObject(currentShapeType);
			collidedGridList[0].GetComponent<P26_CakeGridScript>().AddFreeShapeList(freeShapeList);
			return;
		}

		// A snapshot of the cell's pieces, taken before this method adds the current shape, so the
		// Contains tests below see only what was there before the drop.
		var occupiedShapeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>(collidedGridList[0].GetComponent<P26_CakeGridScript>()
			.occupiedShapeTypeList);
		var newFreeShapeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>();
		Debug.Log("update not intial empty grid with half grid rectangle, already existed shape amount: " +
		          occupiedShapeList.Count);
		foreach (var message in occupiedShapeList) {
			Debug.Log(message.ToString());
		}

		switch (currentShapeType) {
			case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL:
			if (occupiedShapeList.Contains(P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL)) {
				UpdateGridFreeAreaToOccupiedFullArea();
			} else if (occupiedShapeList.Contains(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXNY)) {
				newFreeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXPY);
			} else if (occupiedShapeList.Contains(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXPY)) {
				newFreeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXNY);
			} else if (occupiedShapeList.Contains(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXPY)) {
				newFreeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXNY);
			} else if (occupiedShapeList.Contains(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXNY)) {
				newFreeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXPY);
			}

			break;
			case P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_VERTICAL:
			if (occupiedShapeList.Contains(P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_VERTICAL)) {
				UpdateGridFreeAreaToOccupiedFullArea();
			} else if (occupiedShapeList.Contains(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY)) {
				newFreeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY);
			} else if (occupiedShapeList.Contains(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY)) {
				newFreeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY);
			} else if (occupiedShapeList.Contains(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY)) {
				newFreeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY);
			} else if (occupiedShapeList.Contains(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY)) {
				newFreeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY);
			}

			break;
		}

		// This runs after the fill call too, so a full cell still gets its free list reset. The
		// rectangle is recorded, and it gets an empty newFreeShapeList when the rectangle completed the cell.
		foreach (var gridObject in collidedGridList) {
			gridObject.GetComponent<P26_CakeGridScript>().ResetFreeShapeList();
			gridObject.GetComponent<P26_CakeGridScript>().AddOccupiedObject(currentShapeType);
			gridObject.GetComponent<P26_CakeGridScript>().AddFreeShapeList(newFreeShapeList);
		}
	}

	/// <summary>
	/// As the first piece, both cells get the TRAPEZOID area and the shape is recorded. Then each
	/// cell is told which half of the trapezoid it holds: part 1 for the lower gridID and part 2
	/// for the higher, which relies on the list being sorted at release. A trapezoid that joins
	/// existing pieces completes both cells.
	/// </summary>
	private void UpdateGridFreeAreaForTrapezoid() {
		Debug.Log("update grid status to occupied trapezoid with is empty placeable: " + isEmptyPlaceable);
		if (isEmptyPlaceable) {
			foreach (var gridObject in collidedGridList) {
				gridObject.GetComponent<P26_CakeGridScript>().ResetFreeShapeList();
				gridObject.GetComponent<P26_CakeGridScript>().currentGridOccupiedArea =
					P26_ScriptManager_CakeDeluxe.GridAreaType.TRAPEZOID;
				gridObject.GetComponent<P26_CakeGridScript>().AddOccupiedObject(currentShapeType);
			}

			collidedGridList[0].GetComponent<P26_CakeGridScript>()
				.UpdateForFreeAreaAccordingTrapezoid(currentShapeType, 1);
			collidedGridList[1].GetComponent<P26_CakeGridScript>()
				.UpdateForFreeAreaAccordingTrapezoid(currentShapeType, 2);
			return;
		}

		UpdateGridFreeAreaToOccupiedFullArea();
	}

	/// <summary>
	/// As the first piece, both cells become RIGHT_TRIANGLE areas flagged for right triangles. Each
	/// records the isosceles shape plus the right-triangle half it covers, and its free list offers
	/// only the complementary right triangle. Example for UP: the lower-ID cell records
	/// RIGHT_TRIANGLE_NXPY and frees PXNY, and the other cell records PXPY and frees NXNY. Joining
	/// existing pieces completes both cells.
	/// </summary>
	private void UpdateGridFreeAreaForIsocelesTriangle() {
		if (isEmptyPlaceable) {
			Debug.Log("update grid status to occupied isoceles triangle");
			var firstGridFreeShapeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>();
			var secondGridFreeShapeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>();
			foreach (var gridObject in collidedGridList) {
				gridObject.GetComponent<P26_CakeGridScript>().ResetFreeShapeList();
				gridObject.GetComponent<P26_CakeGridScript>().currentGridOccupiedArea =
					P26_ScriptManager_CakeDeluxe.GridAreaType.RIGHT_TRIANGLE;
				gridObject.GetComponent<P26_CakeGridScript>().AddOccupiedObject(currentShapeType);
				gridObject.GetComponent<P26_CakeGridScript>().SetGridIsRightTriangle(true);
			}

			switch (currentShapeType) {
				case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_UP:
				firstGridFreeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXNY);
				secondGridFreeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXNY);
				collidedGridList[0].GetComponent<P26_CakeGridScript>()
					.AddOccupiedObject(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY);
				collidedGridList[1].GetComponent<P26_CakeGridScript>()
					.AddOccupiedObject(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXPY);
				break;
				case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_DOWN:
				firstGridFreeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXPY);
				secondGridFreeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY);
				collidedGridList[0].GetComponent<P26_CakeGridScript>()
					.AddOccupiedObject(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXNY);
				collidedGridList[1].GetComponent<P26_CakeGridScript>()
					.AddOccupiedObject(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXNY);
				break;
				case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_LEFT:
				firstGridFreeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXNY);
				secondGridFreeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXPY);
				collidedGridList[0].GetComponent<P26_CakeGridScript>()
					.AddOccupiedObject(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY);
				collidedGridList[1].GetComponent<P26_CakeGridScript>()
					.AddOccupiedObject(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXNY);
				break;
				case P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_RIGHT:
				firstGridFreeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXNY);
				secondGridFreeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY);
				collidedGridList[0].GetComponent<P26_CakeGridScript>()
					.AddOccupiedObject(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXPY);
				collidedGridList[1].GetComponent<P26_CakeGridScript>()
					.AddOccupiedObject(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXNY);
				break;
			}

			collidedGridList[0].GetComponent<P26_CakeGridScript>().AddFreeShapeList(firstGridFreeShapeList);
			collidedGridList[1].GetComponent<P26_CakeGridScript>().AddFreeShapeList(secondGridFreeShapeList);
			return;
		}

		UpdateGridFreeAreaToOccupiedFullArea();
	}

	/// <summary>
	/// As the first piece, the cell becomes a RIGHT_TRIANGLE area flagged for right triangles. Its
	/// free list holds the opposite right triangle and the two isosceles orientations whose half
	/// could cover the other corner. Example: RIGHT_TRIANGLE_NXNY frees PXPY, ISOCELES_TRIANGLE_UP
	/// and ISOCELES_TRIANGLE_RIGHT. A joining right triangle, allowed only through
	/// CheckIsPlaceableForRightTriangle, completes the cell.
	/// </summary>
	private void UpdateGridFreeAreaForRightAngleTriangle() {
		if (isEmptyPlaceable) {
			Debug.Log("update empty grid status to occupied right triangle: " + currentShapeType);
			var freeShapeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>();
			switch (currentShapeType) {
				case P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXNY:
				freeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXPY);
				freeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_UP);
				freeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_RIGHT);
				break;
				case P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY:
				freeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXNY);
				freeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_DOWN);
				freeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_RIGHT);
				break;
				case P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXNY:
				freeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY);
				freeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_UP);
				freeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_LEFT);
				break;
				case P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXPY:
				freeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXNY);
				freeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_DOWN);
				freeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_LEFT);
				break;
			}

			collidedGridList[0].GetComponent<P26_CakeGridScript>().ResetFreeShapeList();
			collidedGridList[0].GetComponent<P26_CakeGridScript>().currentGridOccupiedArea =
				P26_ScriptManager_CakeDeluxe.GridAreaType.RIGHT_TRIANGLE;
			collidedGridList[0].GetComponent<P26_CakeGridScript>().AddFreeShapeList(freeShapeList);
			collidedGridList[0].GetComponent<P26_CakeGridScript>().SetGridIsRightTriangle(true);
			collidedGridList[0].GetComponent<P26_CakeGridScript>().AddOccupiedObject(currentShapeType);
			return;
		}

		UpdateGridFreeAreaToOccupiedFullArea();
	}

	/// <summary>
	/// As the first piece, the cell's own equal-triangle update runs before its free list is reset,
	/// and then the area is set to EQUAL_TRIANGLE and the shape recorded. A joining equal triangle
	/// only records itself and runs the same cell update, with no reset and no area change. Its
	/// snapshot of earlier pieces is used only for logging.
	/// </summary>
	private void UpdateGridFreeAreaForEqualTriangle() {
		if (isEmptyPlaceable) {
			Debug.Log("update grid status to occupied equal triangle");
			collidedGridList[0].GetComponent<P26_CakeGridScript>().UpdateForFreeAreaAccordingEqualTriangle(currentShapeType);
			collidedGridList[0].GetComponent<P26_CakeGridScript>().ResetFreeShapeList();
			collidedGridList[0].GetComponent<P26_CakeGridScript>().currentGridOccupiedArea =
				P26_ScriptManager_CakeDeluxe.GridAreaType.EQUAL_TRIANGLE;
			collidedGridList[0].GetComponent<P26_CakeGridScript>().AddOccupiedObject(currentShapeType);
			return;
		}

		var occupiedShapeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>(collidedGridList[0].GetComponent<P26_CakeGridScript>().occupiedShapeTypeList);
		Debug.Log("update not intial empty grid with equal triangle, already existed shape amount: " + occupiedShapeList.Count);
		foreach (var message in occupiedShapeList) {
			Debug.Log(message.ToString());
		}

		collidedGridList[0].GetComponent<P26_CakeGridScript>().AddOccupiedObject(currentShapeType);
		collidedGridList[0].GetComponent<P26_CakeGridScript>().UpdateForFreeAreaAccordingEqualTriangle(currentShapeType);
	}

	/// <summary>
	/// As the first piece, the free list starts with the vertical half rectangle and all four
	/// vertical quarter triangles. The trigger ID chooses which of the four slots is closed and
	/// which slot shape is stored. Some combinations also offer a trapezoid: NXNY on Right and PXNY
	/// on Left add TRAPEZOID_UP, while NXPY on Right and PXPY on Left add TRAPEZOID_DOWN. The list
	/// is built inside the cell loop, and the shape is recorded once on the first cell afterwards.
	/// </summary>
	private void UpdateGridFreeAreaForQuadVerticalTriangle() {
		Debug.Log("update grid status to occupied quad vertical triangle with is empty placeable: " + isEmptyPlaceable);
		if (isEmptyPlaceable) {
			var freeShapeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType> {
				P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_VERTICAL,
				P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY,
				P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY,
				P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY,
				P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY
			};
			switch (currentShapeType) {
				case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY:
				foreach (var gridObject in collidedGridList) {
					gridObject.GetComponent<P26_CakeGridScript>().ResetFreeShapeList();
					if (currentCollidedColliderID == 3) {
						gridObject.GetComponent<P26_CakeGridScript>().isFreeForLeftRight = false;
						gridObject.GetComponent<P26_CakeGridScript>().leftRightShapeType = currentShapeType;
					} else if (currentCollidedColliderID == 4) {
						freeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_UP);
						gridObject.GetComponent<P26_CakeGridScript>().isFreeForRightRight = false;
						gridObject.GetComponent<P26_CakeGridScript>().rightRightShapeType = currentShapeType;
					}

					gridObject.GetComponent<P26_CakeGridScript>().AddFreeShapeList(freeShapeList);
				}

				break;
				case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY:
				foreach (var gridObject in collidedGridList) {
					gridObject.GetComponent<P26_CakeGridScript>().ResetFreeShapeList();
					if (currentCollidedColliderID == 3) {
						gridObject.GetComponent<P26_CakeGridScript>().isFreeForLeftRight = false;
						gridObject.GetComponent<P26_CakeGridScript>().leftRightShapeType = currentShapeType;
					} else if (currentCollidedColliderID == 4) {
						freeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_DOWN);
						gridObject.GetComponent<P26_CakeGridScript>().isFreeForRightRight = false;
						gridObject.GetComponent<P26_CakeGridScript>().rightRightShapeType = currentShapeType;
					}

					gridObject.GetComponent<P26_CakeGridScript>().AddFreeShapeList(freeShapeList);
				}

				break;
				case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY:
				foreach (var gridObject in collidedGridList) {
					gridObject.GetComponent<P26_CakeGridScript>().ResetFreeShapeList();
					if (currentCollidedColliderID == 3) {
						freeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_UP);
						gridObject.GetComponent<P26_CakeGridScript>().isFreeForLeftLeft = false;
						gridObject.GetComponent<P26_CakeGridScript>().leftLeftShapeType = currentShapeType;
					} else if (currentCollidedColliderID == 4) {
						gridObject.GetComponent<P26_CakeGridScript>().isFreeForRightLeft = false;
						gridObject.GetComponent<P26_CakeGridScript>().rightLeftShapeType = currentShapeType;
					}

					gridObject.GetComponent<P26_CakeGridScript>().AddFreeShapeList(freeShapeList);
				}

				break;
				case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY:
				foreach (var gridObject in collidedGridList) {
					gridObject.GetComponent<P26_CakeGridScript>().ResetFreeShapeList();
					if (currentCollidedColliderID == 3) {
						freeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_DOWN);
						gridObject.GetComponent<P26_CakeGridScript>().isFreeForLeftLeft = false;
						gridObject.GetComponent<P26_CakeGridScript>().leftLeftShapeType = currentShapeType;
					} else if (currentCollidedColliderID == 4) {
						gridObject.GetComponent<P26_CakeGridScript>().isFreeForRightLeft = false;
						gridObject.GetComponent<P26_CakeGridScript>().rightLeftShapeType = currentShapeType;
					}

					gridObject.GetComponent<P26_CakeGridScript>().AddFreeShapeList(freeShapeList);
				}

				break;
			}

			collidedGridList[0].GetComponent<P26_CakeGridScript>().AddOccupiedObject(currentShapeType);
			return;
		}

		var occupiedShapeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>(collidedGridList[0].GetComponent<P26_CakeGridScript>()
			.occupiedShapeTypeList);
		Debug.Log("update not intial empty grid with equal triangle, already existed shape amount: " + occupiedShapeList.Count);
		foreach (var message in occupiedShapeList) {
			Debug.Log(message.ToString());
		}

		// The joining path clears the cell's free list and adds nothing back. NXNY completes the
		// cell when a TRAPEZOID_UP is already there, and NXPY when a TRAPEZOID_DOWN is. PXNY and
		// PXPY only close their slot. Whatever happens, the trigger ID still chooses which slot
		// flag is cleared and which slot shape is stored.
		collidedGridList[0].GetComponent<P26_CakeGridScript>().ResetFreeShapeList();
		switch (currentShapeType) {
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY:
			if (occupiedShapeList.Contains(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_UP)) {
				UpdateGridFreeAreaToOccupiedFullArea();
			}

			if (currentCollidedColliderID == 3) {
				collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForLeftRight = false;
				collidedGridList[0].GetComponent<P26_CakeGridScript>().leftRightShapeType = currentShapeType;
			} else if (currentCollidedColliderID == 4) {
				collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForRightRight = false;
				collidedGridList[0].GetComponent<P26_CakeGridScript>().rightRightShapeType = currentShapeType;
			}

			break;
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY:
			if (occupiedShapeList.Contains(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_DOWN)) {
				UpdateGridFreeAreaToOccupiedFullArea();
			}

			if (currentCollidedColliderID == 3) {
				collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForLeftRight = false;
				collidedGridList[0].GetComponent<P26_CakeGridScript>().leftRightShapeType = currentShapeType;
			} else if (currentCollidedColliderID == 4) {
				collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForRightRight = false;
				collidedGridList[0].GetComponent<P26_CakeGridScript>().rightRightShapeType = currentShapeType;
			}

			break;
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY:
			if (currentCollidedColliderID == 3) {
				collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForLeftLeft = false;
				collidedGridList[0].GetComponent<P26_CakeGridScript>().leftLeftShapeType = currentShapeType;
			} else if (currentCollidedColliderID == 4) {
				collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForRightLeft = false;
				collidedGridList[0].GetComponent<P26_CakeGridScript>().rightLeftShapeType = currentShapeType;
			}

			break;
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY:
			if (currentCollidedColliderID == 3) {
				collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForLeftLeft = false;
				collidedGridList[0].GetComponent<P26_CakeGridScript>().leftLeftShapeType = currentShapeType;
			} else if (currentCollidedColliderID == 4) {
				collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForRightLeft = false;
				collidedGridList[0].GetComponent<P26_CakeGridScript>().rightLeftShapeType = currentShapeType;
			}

			break;
		}
	}

	/// <summary>
	/// As the first piece, the free list starts with the horizontal half rectangle and all four
	/// horizontal quarter triangles. The trigger ID closes one slot and stores its shape. NXNY on
	/// Top and NXPY on Down add TRAPEZOID_RIGHT, while PXNY on Top and PXPY on Down add
	/// TRAPEZOID_LEFT. Only the first cell is updated, since a quarter triangle always touches a
	/// single cell.
	/// </summary>
	private void UpdateGridFreeAreaForQuadHorizontalTriangle() {
		Debug.Log("update grid status to occupied quad grid horizontal triangle with is empty placeable: " +
		          isEmptyPlaceable);
		if (isEmptyPlaceable) {
			var freeShapeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType> {
				P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL,
				P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXNY,
				P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXPY,
				P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXNY,
				P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXPY
			};
			collidedGridList[0].GetComponent<P26_CakeGridScript>().ResetFreeShapeList();
			switch (currentShapeType) {
				case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXNY:
				if (currentCollidedColliderID == 1) {
					freeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_RIGHT);
					collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForTopTop = false;
					collidedGridList[0].GetComponent<P26_CakeGridScript>().topTopShapeType = currentShapeType;
				} else if (currentCollidedColliderID == 2) {
					collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForBottomTop = false;
					collidedGridList[0].GetComponent<P26_CakeGridScript>().bottomTopShapeType = currentShapeType;
				}

				break;
				case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXPY:
				if (currentCollidedColliderID == 1) {
					collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForTopBottom = false;
					collidedGridList[0].GetComponent<P26_CakeGridScript>().topBottomShapeType = currentShapeType;
				} else if (currentCollidedColliderID == 2) {
					freeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_RIGHT);
					collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForBottomBottom = false;
					collidedGridList[0].GetComponent<P26_CakeGridScript>().bottomBottomShapeType = currentShapeType;
				}

				break;
				case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXNY:
				if (currentCollidedColliderID == 1) {
					freeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_LEFT);
					collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForTopTop = false;
					collidedGridList[0].GetComponent<P26_CakeGridScript>().topTopShapeType = currentShapeType;
				} else if (currentCollidedColliderID == 2) {
					collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForBottomTop = false;
					collidedGridList[0].GetComponent<P26_CakeGridScript>().bottomTopShapeType = currentShapeType;
				}

				break;
				case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXPY:
				if (currentCollidedColliderID == 1) {
					collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForTopBottom = false;
					collidedGridList[0].GetComponent<P26_CakeGridScript>().topBottomShapeType = currentShapeType;
				} else if (currentCollidedColliderID == 2) {
					freeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_LEFT);
					collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForBottomBottom = false;
					collidedGridList[0].GetComponent<P26_CakeGridScript>().bottomBottomShapeType = currentShapeType;
				}

				break;
			}

			collidedGridList[0].GetComponent<P26_CakeGridScript>().AddFreeShapeList(freeShapeList);
			return;
		}

		// The existing pieces are copied before the update. A matching trapezoid already present
		// completes the cell. newFreeShapeList collects a trapezoid option but is not written back to the
		// cell in this path.
		var occupiedShapeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>(collidedGridList[0].GetComponent<P26_CakeGridScript>()
			.occupiedShapeTypeList);
		var newFreeShapeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>();
		Debug.Log("update not intial empty grid with equal triangle, already existed shape amount: " + occupiedShapeList.Count);
		foreach (var message in occupiedShapeList) {
			Debug.Log(message.ToString());
		}

		collidedGridList[0].GetComponent<P26_CakeGridScript>().ResetFreeShapeList();
		// NXNY and NXPY complete the cell when a TRAPEZOID_RIGHT is already recorded, and PXNY and
		// PXPY do so when a TRAPEZOID_LEFT is. After that, ID 1 or 2 decides which top or bottom
		// slot is closed and which slot shape is stored.
		switch (currentShapeType) {
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXNY:
			if (occupiedShapeList.Contains(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_RIGHT)) {
				UpdateGridFreeAreaToOccupiedFullArea();
			}

			if (currentCollidedColliderID == 1) {
				newFreeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_RIGHT);
				collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForTopTop = false;
				collidedGridList[0].GetComponent<P26_CakeGridScript>().topTopShapeType = currentShapeType;
			} else if (currentCollidedColliderID == 2) {
				collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForBottomTop = false;
				collidedGridList[0].GetComponent<P26_CakeGridScript>().bottomTopShapeType = currentShapeType;
			}

			break;
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXPY:
			if (occupiedShapeList.Contains(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_RIGHT)) {
				UpdateGridFreeAreaToOccupiedFullArea();
			}

			if (currentCollidedColliderID == 1) {
				collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForTopBottom = false;
				collidedGridList[0].GetComponent<P26_CakeGridScript>().topBottomShapeType = currentShapeType;
			} else if (currentCollidedColliderID == 2) {
				newFreeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_RIGHT);
				collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForBottomBottom = false;
				collidedGridList[0].GetComponent<P26_CakeGridScript>().bottomBottomShapeType = currentShapeType;
			}

			break;
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXNY:
			if (occupiedShapeList.Contains(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_LEFT)) {
				UpdateGridFreeAreaToOccupiedFullArea();
			}

			if (currentCollidedColliderID == 1) {
				newFreeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_LEFT);
				collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForTopTop = false;
				collidedGridList[0].GetComponent<P26_CakeGridScript>().topTopShapeType = currentShapeType;
			} else if (currentCollidedColliderID == 2) {
				collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForBottomTop = false;
				collidedGridList[0].GetComponent<P26_CakeGridScript>().bottomTopShapeType = currentShapeType;
			}

			break;
			case P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXPY:
			if (occupiedShapeList.Contains(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_LEFT)) {
				UpdateGridFreeAreaToOccupiedFullArea();
			}

			if (currentCollidedColliderID == 1) {
				collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForTopBottom = false;
				collidedGridList[0].GetComponent<P26_CakeGridScript>().topBottomShapeType = currentShapeType;
			} else if (currentCollidedColliderID == 2) {
				newFreeShapeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_RIGHT);
				collidedGridList[0].GetComponent<P26_CakeGridScript>().isFreeForBottomBottom = false;
				collidedGridList[0].GetComponent<P26_CakeGridScript>().bottomBottomShapeType = currentShapeType;
			}

			break;
		}
	}

	/// <summary>
	/// Every switch in the class reads this. Only SetUpShape and SetUpQuestionShape assign it.
	/// </summary>
	public P26_ScriptManager_CakeDeluxe.ShapeType currentShapeType;

	/// <summary>
	/// Chosen from currentShapeType by SetUpShapeColliderType. It selects the trigger tags that are
	/// accepted and the check used on a partly used cell.
	/// </summary>
	public P26_ScriptManager_CakeDeluxe.ColliderType currentShapeColliderType;

	/// <summary>
	/// The object that is moved, rotated, scaled, sized and activated. It carries the UIWidget and
	/// the BoxCollider2D whose triggers fill collidedGridList.
	/// </summary>
	public GameObject optionWidget;

	/// <summary>
	/// Its UIPanel depth is raised from 10 to 15 while the piece is held, then set back on release.
	/// </summary>
	public GameObject optionPanel;

	/// <summary>
	/// Holds the UI2DSprite whose sprite and size come from the shape type. It is tinted black for
	/// question shadows.
	/// </summary>
	public GameObject shapeSpriteObject;

	/// <summary>
	/// Either 1 or 2 after setup. CheckIsPlaceable compares the number of touched cells against it
	/// exactly.
	/// </summary>
	public int numberGridColliderRequired;

	/// <summary>
	/// Cell size in local units. It is an int, so the gridWidth/2 and gridWidth/4 placement offsets
	/// truncate.
	/// </summary>
	public int gridWidth;

	/// <summary>
	/// False for the half circles, quarter circles, square and rectangles, which may only go on
	/// unused cells and always fill them.
	/// </summary>
	public bool isCombineAble;

	/// <summary>
	/// When true, Update runs the placeability check while the piece is dragged.
	/// </summary>
	public bool isOption;

	public bool isAnswer;

	/// <summary>
	/// Set by OnReleaseOptionShape's counterpart on press and cleared on release. It gates the
	/// check in Update.
	/// </summary>
	public bool isDragging;

	/// <summary>
	/// The result of the last check made while the piece was held. OnReleaseOptionShape acts on it.
	/// </summary>
	public bool isPlaceable;

	/// <summary>
	/// True when the accepted drop was the first piece in empty cells, false when it joined
	/// existing pieces. Each UpdateGridFreeArea helper branches on it.
	/// </summary>
	private bool isEmptyPlaceable;

	/// <summary>
	/// ResetShapeOutOfScreen copies this object's local position onto the option widget.
	/// </summary>
	public GameObject initialPosition;

	public GameObject generatedPoint;

	/// <summary>
	/// The cell the piece was last anchored to, either as a shadow or as a placed option.
	/// </summary>
	public GameObject mainGridObject;

	/// <summary>
	/// Mirrors collidedGridList.Count at each check, for inspection.
	/// </summary>
	public int numberOfColliderCollided;

	/// <summary>
	/// 0 means the whole-cell trigger or none, 1 Top, 2 Down, 3 Left, 4 Right. Enter events set it,
	/// any exit resets it to 0, and it chooses the half used for placement and slot bookkeeping.
	/// </summary>
	public int currentCollidedColliderID;

	public int currentMainGridID;

	/// <summary>
	/// One sprite per family, turned by SetUpShapeObjectRotation. The equal and isosceles triangles
	/// both use isoTriangleSprite at different sizes.
	/// </summary>
	public Sprite halfCircleSprite;

	public Sprite quadCircleSprite;

	public Sprite squareSprite;

	public Sprite rectangleSprite;

	public Sprite halfGridRectangleSprite;

	public Sprite trapezoidSprite;

	public Sprite rightTriangleSprite;

	public Sprite isoTriangleSprite;

	public Sprite quadGridTriangleSprite;

	/// <summary>
	/// Parent cells of the grid triggers the piece currently overlaps. The release path and
	/// CheckIsPlaceableFor2GridShapeObject sort it by gridID in place, so index 0 is the anchor
	/// and, for pairs, the lower-ID cell.
	/// </summary>
	public List<GameObject> collidedGridList = new List<GameObject>();

	/// <summary>
	/// Told when a drag starts and stops, and called to count each successful placement.
	/// </summary>
	public P26_ScriptManager_CakeDeluxe p26ScriptManager;
}
