/*
 * Runs one row of a five-slot carousel in the hub shop for a single part type: hats, eyes, skins
 * or clothes. SetUpSelectionPartsScript caches the center slot's components. SetUpSelectionList
 * orders the part ids with unlocked ones first. SetUpSelectionSprites paints the five slots around
 * currInt and records the centered id in Hub_Shop.arr_CurrClothes. MoveLeft and MoveRight shift
 * currInt with wraparound and start Move_IEnum, which slides the row, repaints it, snaps it back
 * and redraws the character, holding Hub_SceneManager.isAnimating for the whole sequence.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Hub_PartSelection : MonoBehaviour
{
	/// <summary>
	/// currInt is the index into list_SelectionParts of the centered item; listCount is the number
	/// of ids it wraps over.
	/// </summary>
	public int currInt = 0,
		listCount = 0;

	public PartType partType = PartType.Hat;
	public enum PartType { Hat, Eye, Skin, Clothes }
	public GameObject centerObj = null;
	[HideInInspector]
	public GameObject centerObj_Lock = null;
	UI2DSprite centerObj_Sprite = null;
	UI2DSprite centerObj_Highlight = null;
	[HideInInspector]
	public TweenScale centerObj_TweenScale = null;
	public Transform item_Parent = null;
	public Color highlight_On,
		highlight_Off;

	[HideInInspector]
	public Hub_PartsList partsList = null;
	[HideInInspector]
	public TweenPosition scrollview_TweenPos = null;
	/// <summary>
	/// Target positions for the row slide; the tween is reset after each move, so every slide
	/// starts from the row's rest position.
	/// </summary>
	public Vector2 moveLeft = Vector2.zero,
		moveRight = Vector2.zero;
	public List<string> list_SelectionParts = new List<string>();
	/// <summary>
	/// Five slots, where slot i shows item currInt - 2 + i, so slot 2 is the center.
	/// </summary>
	public List<ItemParent> list_ItemParents = new List<ItemParent>();
	[Serializable]
	public class ItemParent
	{
		public GameObject obj = null,
			lock_Obj = null;
		public Transform itemParent = null;
		public UI2DSprite highlight = null;
		public UILabel price = null;
	}

	public void MoveLeft()
	{
		if (!Hub_SceneManager.isAnimating)
		{
			Hub_SceneManager.isAnimating = true;

			// Wraps below zero to the last item: with listCount 4, going left from 0 gives 3.
			currInt--;
			if (currInt < 0)
			{
				currInt = (listCount - 1);
			}

			scrollview_TweenPos.to = moveLeft;

			StartCoroutine(Move_IEnum());
		}
	}

	public void MoveRight()
	{
		if (!Hub_SceneManager.isAnimating)
		{
			Hub_SceneManager.isAnimating = true;

			// Going right from the last index wraps back to 0.
			currInt++;
			if (currInt >= listCount)
			{
				currInt = 0;
			}

			scrollview_TweenPos.to = moveRight;

			StartCoroutine(Move_IEnum());
		}
	}

	System.Collections.IEnumerator Move_IEnum()
	{
		// The center is unhighlighted and shrunk before the row moves, and restored only after the
		// repaint.
		centerObj_Sprite.color = highlight_Off;
		centerObj_Highlight.enabled = false;
		centerObj_TweenScale.PlayReverse();

		yield return new WaitForSeconds(centerObj_TweenScale.duration);

		Hub_Shop.GetCurtain.PlayForward();
		scrollview_TweenPos.PlayForward();

		yield return new WaitForSeconds(scrollview_TweenPos.duration);

		// The row snaps back to its start after the sprites below are reassigned, so the slots
		// appear to have moved while only their contents changed.
		scrollview_TweenPos.ResetToBeginning();

		// Repaints the slots and writes the new centered id into arr_CurrClothes, which the
		// character redraw on the next line reads.
		SetUpSelectionSprites();

		Hub_ChangeClothes.SetCharSprites(Hub_SceneManager.GetMathlingScript, Hub_Shop.arr_CurrClothes, Hub_Shop.genderToSet);


		Hub_Shop.GetCurtain.PlayReverse();
		centerObj_TweenScale.PlayForward();

		yield return new WaitForSeconds(centerObj_TweenScale.duration);

		centerObj_Sprite.color = highlight_On;
		centerObj_Highlight.enabled = true;

		// Short extra pause before input is accepted again.
		yield return new WaitForSeconds(0.25f);

		Hub_SceneManager.isAnimating = false;
	}

	public void SetUpSelectionPartsScript()
	{
		// Must be called before any move or repaint, because Move_IEnum and SetUpSelectionSprites
		// use the center fields set here.
		scrollview_TweenPos = item_Parent.GetComponent<TweenPosition>();
		scrollview_TweenPos.ResetToBeginning();

		foreach (ItemParent item in list_ItemParents)
		{
			// Center fields come from the ItemParent whose obj is centerObj; if none matches, they
			// stay null.
			if (centerObj == item.obj)
			{
				centerObj_Lock = item.lock_Obj;
				centerObj_Sprite = centerObj.GetComponent<UI2DSprite>();
				centerObj_Highlight = item.highlight;
				centerObj_TweenScale = centerObj.GetComponent<TweenScale>();
				centerObj_TweenScale.ResetToBeginning();

				break;
			}
		}
	}

	public void SetUpSelectionList()
	{
		// Rebuilt from scratch on each call: unlocked parts come first, and each group keeps
		// partsList order. Example: hats A, B, C with only B unlocked give B, A, C.
		list_SelectionParts.Clear();

		if (partType == PartType.Hat)
		{
			foreach (Hat hat in partsList.list_Hats)
			{
				foreach (string item in Hub_GetAPI.user_Profile.unlocked_items)
				{
					// break keeps an id from being added twice when unlocked_items lists it more
					// than once.
					if (item == hat.id)
					{
						list_SelectionParts.Add(hat.id);
						break;
					}
				}
			}

			foreach (Hat hat in partsList.list_Hats)
			{
				// Contains skips the ids already added as unlocked, so those are not added again.
				if (!list_SelectionParts.Contains(hat.id))
					list_SelectionParts.Add(hat.id);
			}
		}
		else if (partType == PartType.Eye)
		{
			foreach (Eye eye in partsList.list_Eyes)
			{
				foreach (string item in Hub_GetAPI.user_Profile.unlocked_items)
				{
					if (item == eye.id)
					{
						list_SelectionParts.Add(eye.id);
						break;
					}
				}
			}

			foreach (Eye eye in partsList.list_Eyes)
			{
				if (!list_SelectionParts.Contains(eye.id))
					list_SelectionParts.Add(eye.id);
			}
		}
		else if (partType == PartType.Skin)
		{
			foreach (Skin skin in partsList.list_Skins)
			{
				foreach (string item in Hub_GetAPI.user_Profile.unlocked_items)
				{
					if (item == skin.id)
					{
						list_SelectionParts.Add(skin.id);
						break;
					}
				}
			}

			foreach (Skin skin in partsList.list_Skins)
			{
				if (!list_SelectionParts.Contains(skin.id))
					list_SelectionParts.Add(skin.id);
			}
		}
		else if (partType == PartType.Clothes)
		{
			List<Clothes> list = new List<Clothes>();

			// Any gender value other than "M" uses the female list; SetUpSelectionSprites picks
			// the same list, so currInt lines up with it.
			if (Hub_Shop.genderToSet == "M")
			{
				list = partsList.list_ClothesM;
			}
			else
			{
				list = partsList.list_ClothesF;
			}

			foreach (Clothes clothes in list)
			{
				foreach (string item in Hub_GetAPI.user_Profile.unlocked_items)
				{
					if (item == clothes.id)
					{
						list_SelectionParts.Add(clothes.id);
						break;
					}
				}
			}

			foreach (Clothes clothes in list)
			{
				if (!list_SelectionParts.Contains(clothes.id))
					list_SelectionParts.Add(clothes.id);
			}
		}
	}

	public void SetUpSelectionSprites()
	{
		Debug.Log("Setting Up Selection Sprites For " + transform.name);

		for (int i = 0; i < 5; i++)
		{
			int x = 0;

			BoxCollider2D collider = list_ItemParents[i].obj.GetComponent<BoxCollider2D>();

			if (partType == PartType.Clothes)
			{
				List<Clothes> list = new List<Clothes>();
				if (Hub_Shop.genderToSet == "M")
				{
					list = partsList.list_ClothesM;
				}
				else
				{
					list = partsList.list_ClothesF;
				}

				// For clothes, listCount is refreshed from the gender's list for every slot; other
				// part types keep whatever listCount already holds.
				listCount = list.Count;
			}

			// Clamps currInt when the list has shrunk, for example after switching to a shorter
			// clothes list.
			if (currInt > listCount - 1)
			{
				currInt = listCount - 1;
			}

			// Wraps the slot's offset once in either direction. Example: with listCount 6 and
			// currInt 0, slot 0 gives -2, so x = 4; slot 1 gives x = 5; slot 2 gives x = 0. With
			// currInt 5, slot 4 gives 7, so x = 1.
			if (currInt - 2 + i < 0)
			{
				x = listCount + (currInt - 2 + i);
			}
			else if (currInt - 2 + i >= listCount)
			{
				x = currInt - 2 + i - listCount;
			}
			else
			{
				x = (currInt - 2 + i);
			}

			// Every slot starts locked with its price showing; the loop below unlocks it if the
			// user owns the item.
			collider.enabled = false;
			list_ItemParents[i].lock_Obj.SetActive(true);
			list_ItemParents[i].price.transform.parent.gameObject.SetActive(true);

			//for locked parts
			foreach (string unlockedItem in Hub_GetAPI.user_Profile.unlocked_items)
			{
				if (list_SelectionParts[x] == unlockedItem)
				{
					list_ItemParents[i].lock_Obj.SetActive(false);
					list_ItemParents[i].price.transform.parent.gameObject.SetActive(false);
					break;
				}
			}

			// Only the center slot can be clicked, and only while its item is locked.
			if (i == 2)
			{
				if (list_ItemParents[i].lock_Obj.activeSelf)
				{
					collider.enabled = true;
				}
			}

			//Change sprites
			if (partType == PartType.Hat)
			{
				Hat hat = null;

				// Linear search without a break, so if ids repeat, the last match wins.
				foreach (Hat item in partsList.list_Hats)
				{
					if (item.id == list_SelectionParts[x])
					{
						hat = item;
					}
				}

				list_ItemParents[i].itemParent.GetComponent<UI2DSprite>().sprite2D = hat.helmet;
				list_ItemParents[i].itemParent.GetChild(0).GetComponent<UI2DSprite>().sprite2D = hat.hat;

				// A price is fetched only for slots still showing one, which means locked items.
				if (list_ItemParents[i].price.transform.parent.gameObject.activeSelf)
				{
					list_ItemParents[i].price.text = Hub_GetAPI.GetAnItemPrice(hat.id);
				}
			}
			else if (partType == PartType.Eye)
			{
				Eye eye = null;

				foreach (Eye item in partsList.list_Eyes)
				{
					if (item.id == list_SelectionParts[x])
					{
						eye = item;
					}
				}

				list_ItemParents[i].itemParent.GetChild(0).GetComponent<UI2DSprite>().sprite2D = eye.eye;
				list_ItemParents[i].itemParent.GetChild(1).GetComponent<UI2DSprite>().sprite2D = eye.eyeBrow;

				if (list_ItemParents[i].price.transform.parent.gameObject.activeSelf)
				{
					list_ItemParents[i].price.text = Hub_GetAPI.GetAnItemPrice(eye.id);
				}
			}
			else if (partType == PartType.Skin)
			{
				Skin skin = null;

				foreach (Skin item in partsList.list_Skins)
				{
					if (item.id == list_SelectionParts[x])
					{
						skin = item;
					}
				}

				list_ItemParents[i].itemParent.GetComponent<UI2DSprite>().sprite2D = skin.body;
				// Both arms share one sprite, and both legs share another.
				list_ItemParents[i].itemParent.GetChild(0).GetComponent<UI2DSprite>().sprite2D = list_ItemParents[i].itemParent.GetChild(1).GetComponent<UI2DSprite>().sprite2D = skin.arm;
				list_ItemParents[i].itemParent.GetChild(2).GetComponent<UI2DSprite>().sprite2D = list_ItemParents[i].itemParent.GetChild(3).GetComponent<UI2DSprite>().sprite2D = skin.leg;

				if (list_ItemParents[i].price.transform.parent.gameObject.activeSelf)
				{
					list_ItemParents[i].price.text = Hub_GetAPI.GetAnItemPrice(skin.id);
				}
			}
			else if (partType == PartType.Clothes)
			{
				Clothes clothes = null;
				List<Clothes> list = new List<Clothes>();
				if (Hub_Shop.genderToSet == "M")
				{
					list = partsList.list_ClothesM;
				}
				else
				{
					list = partsList.list_ClothesF;
				}

				foreach (Clothes item in list)
				{
					if (item.id == list_SelectionParts[x])
					{
						clothes = item;
					}
				}

				// Child order the slot must follow: 0 pants, 1 and 2 sleeves, 3 and 4 shoes, 5
				// front, 6 back, with the shirt on the slot itself.
				list_ItemParents[i].itemParent.GetComponent<UI2DSprite>().sprite2D = clothes.shirt;
				list_ItemParents[i].itemParent.GetChild(6).GetComponent<UI2DSprite>().sprite2D = clothes.back;
				list_ItemParents[i].itemParent.GetChild(0).GetComponent<UI2DSprite>().sprite2D = clothes.pants;
				list_ItemParents[i].itemParent.GetChild(5).GetComponent<UI2DSprite>().sprite2D = clothes.front;
				list_ItemParents[i].itemParent.GetChild(3).GetComponent<UI2DSprite>().sprite2D = list_ItemParents[i].itemParent.GetChild(4).GetComponent<UI2DSprite>().sprite2D = clothes.shoe;
				list_ItemParents[i].itemParent.GetChild(1).GetComponent<UI2DSprite>().sprite2D = list_ItemParents[i].itemParent.GetChild(2).GetComponent<UI2DSprite>().sprite2D = clothes.sleeve;

				if (list_ItemParents[i].price.transform.parent.gameObject.activeSelf)
				{
					list_ItemParents[i].price.text = Hub_GetAPI.GetAnItemPrice(clothes.id);
				}
			}
		}

		// Index in arr_CurrClothes by part type: 0 hat, 1 eye, 2 skin, 3 clothes; it always
		// receives the centered id.
		if (partType == PartType.Hat)
		{
			Hub_Shop.arr_CurrClothes[0] = list_SelectionParts[currInt];
		}
		else if (partType == PartType.Eye)
		{
			Hub_Shop.arr_CurrClothes[1] = list_SelectionParts[currInt];
		}
		else if (partType == PartType.Skin)
		{
			Hub_Shop.arr_CurrClothes[2] = list_SelectionParts[currInt];
		}
		else if (partType == PartType.Clothes)
		{
			Hub_Shop.arr_CurrClothes[3] = list_SelectionParts[currInt];
		}
	}
}
