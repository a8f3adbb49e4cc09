using System.Collections.Generic;
using UnityEngine;

namespace Galrevia.Player
{
	/// <summary>
	/// The hub's pop-ups that close or end a step: the shop's close, confirm and purchase pop-ups, the not-enough-coins
	/// box, the built floor's pop-up, the floor's edit (its items, item panel and back button) and the gacha machine's
	/// collect and close.
	/// </summary>
	public static partial class SceneBuilder
	{
		/// <summary>
		/// A pop-up that grows from nothing by its scale tween, standing at the screen's middle (under the camera given):
		/// until its code plays the tween it is drawn at no size, so nothing on it takes a press.
		/// </summary>
		static GameObject GrowsOnScreen(UITweener grows, Transform camera)
		{
			TweenScale scale = (TweenScale)grows;
			scale.transform.SetParent(camera, false);
			scale.from = Vector3.zero;
			scale.transform.localScale = Vector3.zero;
			scale.enabled = false;
			return scale.gameObject;
		}

		/// <summary>
		/// The shop's ways out: its close button at the pop-up's upper left, tapped to ConfirmSelect_Open with itself (which
		/// closes the shop at once when nothing changed); the confirm pop-up, growing on the screen, its save button at its lower
		/// left tapped to Submit_Char and its don't-save button at its lower right tapped to ConfirmSelect_Close. The purchase
		/// pop-up grows in the shop's pop-up and holds the purchase window and the not-enough window, each with its close button
		/// (at the window's upper right, and below the not-enough window's middle) tapped to PurchasePart_Close.
		/// </summary>
		static void ShopWaysOut(Hub_Shop shop, Transform camera)
		{
			TappedAt(shop.closeButton, new Vector3(-700f, 400f, 0f), shop, nameof(Hub_Shop.ConfirmSelect_Open));
			shop.closeButton.transform.SetParent(shop.popUp, false);
			Parameters(shop.closeButton, shop.closeButton);
			GameObject confirm = GrowsOnScreen(shop.confirmSelect_TweenScale, camera);
			TappedButton(confirm, "SaveButton", new Vector3(-300f, -350f, 0f), shop, nameof(Hub_Shop.Submit_Char));
			TappedButton(confirm, "DontSaveButton", new Vector3(300f, -350f, 0f), shop, nameof(Hub_Shop.ConfirmSelect_Close));
			GameObject purchase = GrowsOnScreen(shop.purchase_TweenScale, shop.popUp);
			shop.purchase_Confirm.transform.SetParent(purchase.transform, false);
			shop.purchase_NotEnough.transform.SetParent(purchase.transform, false);
			TappedButton(shop.purchase_Confirm, "CloseButton", new Vector3(350f, 400f, 0f), shop, nameof(Hub_Shop.PurchasePart_Close));
			TappedButton(shop.purchase_NotEnough, "CloseButton", new Vector3(0f, -300f, 0f), shop, nameof(Hub_Shop.PurchasePart_Close));
		}

		/// <summary>
		/// The hub's boxes after a build, on the screen as the camera follows the mathling: the not-enough-coins box, its OK below
		/// its middle tapped to NotEnoughCoins_Close; the built floor's pop-up, its OK lower down (clear of the build pop-up's
		/// button) tapped to BuildingUnlocked_Close.
		/// </summary>
		static void BuildBoxes(Hub_SceneManager hub, Hub_RewardSystem rewards)
		{
			hub.notEnoughCoins.transform.SetParent(hub.forPopUps, false);
			TappedButton(hub.notEnoughCoins, "OkButton", new Vector3(0f, -200f, 0f), hub, nameof(Hub_SceneManager.NotEnoughCoins_Close));
			rewards.popUp_BuildingUnlocked.transform.SetParent(hub.sceneCamera, false);
			TappedButton(rewards.popUp_BuildingUnlocked, "OkButton", new Vector3(0f, -450f, 0f), rewards, nameof(Hub_RewardSystem.BuildingUnlocked_Close));
		}
			/// <summary>
		/// A built floor's edit: the items the server numbers on each floor stand in its room between its building and its gift
		/// box, each drawn at a button's size and tapped to ItemEdit_Open with itself (outside an edit it begins the floor's
		/// edit); the edit's back button slides in from the screen's left to its upper left, tapped to EndEdit; the item panel
		/// slides up from below the screen to its lower half, its close button at its right tapped to ItemEdit_Close. The gacha
		/// machine's prize ball comes out below its middle, tapped to CollectGacha, and its close button stands at its upper
		/// right, tapped to GachaOut.
		/// </summary>
		static void FloorEdit(Hub_RewardSystem rewards, GachaManager gacha, Transform camera)
		{
			foreach (Floor floor in rewards.list_Floors)
				foreach (Item item in floor.list_ItemTypes[0].list_Items)
				{
					item.obj.transform.SetParent(floor.room.transform, false);
					TappedAt(item.obj, new Vector3(0f, -25f, 0f), rewards, nameof(Hub_RewardSystem.ItemEdit_Open));
					Parameters(item.obj, item.obj);
				}
			foreach ((TweenPosition slides, Vector3 from, Vector3 to) in new[] { (rewards.backButton, new Vector3(-1100f, 420f, 0f), new Vector3(-750f, 420f, 0f)),
				(rewards.ui, new Vector3(0f, -800f, 0f), new Vector3(0f, -400f, 0f)) })
			{
				slides.transform.SetParent(camera, false);
				slides.from = slides.transform.localPosition = from;
				slides.to = to;
				slides.enabled = false;
			}
			TappedAt(rewards.backButton.gameObject, rewards.backButton.from, rewards, nameof(Hub_RewardSystem.EndEdit));
			TappedButton(rewards.ui.gameObject, "CloseButton", new Vector3(700f, 0f, 0f), rewards, nameof(Hub_RewardSystem.ItemEdit_Close));
			gacha.prizeball.transform.SetParent(gacha.gachabody.transform, false);
			TappedAt(gacha.prizeball.gameObject, new Vector3(0f, -150f, 0f), gacha, nameof(GachaManager.CollectGacha));
			TappedButton(gacha.gachabody, "CloseButton", new Vector3(600f, 350f, 0f), gacha, nameof(GachaManager.GachaOut));
		}
	}
}
