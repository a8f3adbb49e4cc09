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
		/// its middle in front of the rooms (over a floor's items and building while it is edited), tapped to NotEnoughCoins_Close;
		/// the built floor's pop-up, its OK lower down (clear of the build pop-up's button) in front of the rooms, tapped to
		/// BuildingUnlocked_Close.
		/// </summary>
		static void BuildBoxes(Hub_SceneManager hub, Hub_RewardSystem rewards)
		{
			hub.notEnoughCoins.transform.SetParent(hub.forPopUps, false);
			TappedButton(hub.notEnoughCoins, "OkButton", new Vector3(0f, -200f, -1f), hub, nameof(Hub_SceneManager.NotEnoughCoins_Close));
			rewards.popUp_BuildingUnlocked.transform.SetParent(hub.sceneCamera, false);
			TappedButton(rewards.popUp_BuildingUnlocked, "OkButton", new Vector3(0f, -450f, -1f), rewards, nameof(Hub_RewardSystem.BuildingUnlocked_Close));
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
			/// <summary>
		/// The engine room's pop-up, drawn in front of the hub (its parts nearer the camera than the rooms'): its door also sets
		/// the room up (SetUpEngineRoom: the lights, one lit and one unlit a grade, and the keys' states) before it opens. Each key
		/// shows its state (price, swap, from, to, unavailable) on its lower half, in front of the key: its swap button tapped to
		/// OpenParentLogin, its swap-to button to OpenSwapConfrim. The pop-up's close button at its upper right (PopUp_Close), the
		/// swap's cancel at its upper left (SwapCancel), the pricing policy's and the child privacy policy's buttons along its
		/// bottom (PrivacyPolicy_Open, ChildPrivacyPolicy_Open). Its panels each grow from nothing at the middle, each later one in
		/// front of the one before: the key's info holds the terms' and the privacy policy's links below its buy button
		/// (ViewTermsOfUse, ViewPrivacyPolicy) and its close at its upper right; the two policies their closes there; the parent
		/// login its email and password fields above its middle, its submit below it and its close at its upper right; the swap's
		/// confirm its yes and no below its middle; each result (purchase, parent login, swap: success and failure) its OK below its
		/// middle, the parent login's success's also setting up the keys to swap from and to (SetUpFromToButtons).
		/// </summary>
		static void EngineRoomPopUps(Hub_EngineRoom room, GameObject door)
		{
			door.GetComponent<UIButton>().onClick.Insert(0, new EventDelegate(room, nameof(Hub_EngineRoom.SetUpEngineRoom)));
			for (int i = 0; i < 8; i++)
			{
				room.list_EngineLights_Lit.Add(Child("Lit" + i, room.transform).gameObject);
				room.list_EngineLights_Unlit.Add(Child("Unlit" + i, room.transform).gameObject);
			}
			Transform engine = room.popUp_TweenPos.transform;
			room.purchaseGradeList.localPosition = new Vector3(0f, 0f, -1f);
			foreach (Hub_GradeButton key in room.purchaseGradeList.GetComponentsInChildren<Hub_GradeButton>(true))
			{
				room.list_GradeButtons.Add(key);
				key.icon_Parent.SetParent(key.transform, false);
				key.iconType_Locked.transform.SetParent(key.icon_Parent, false);
				key.iconType_Unlocked.transform.SetParent(key.icon_Parent, false);
				key.account_Parent.SetParent(key.transform, false);
				key.account_Parent.localPosition = new Vector3(0f, -30f, -1f);
				foreach (GameObject state in new[] { key.accountType_Price, key.accountType_Swap, key.accountType_From, key.accountType_To, key.accountType_Unavailable })
					state.transform.SetParent(key.account_Parent, false);
				foreach ((GameObject button, string handler) in new[] { (key.accountType_Swap, nameof(Hub_GradeButton.OpenParentLogin)), (key.accountType_To, nameof(Hub_GradeButton.OpenSwapConfrim)) })
				{
					TappedAt(button, Vector3.zero, key, handler);
					button.GetComponent<UIWidget>().SetDimensions(240, 60);
				}
			}
			foreach ((GameObject button, Vector3 place, string handler) in new[] { (room.purchaseGradeList_CloseButton, new Vector3(750f, 420f, -1f), nameof(Hub_EngineRoom.PopUp_Close)),
				(room.purchaseGradeList_CancelButton, new Vector3(-750f, 440f, -1f), nameof(Hub_EngineRoom.SwapCancel)) })
			{
				button.transform.SetParent(engine, false);
				TappedAt(button, place, room, handler);
			}
			TappedButton(engine.gameObject, "PricingPolicyButton", new Vector3(-400f, -420f, -1f), room, nameof(Hub_EngineRoom.PrivacyPolicy_Open));
			TappedButton(engine.gameObject, "ChildPrivacyPolicyButton", new Vector3(400f, -420f, -1f), room, nameof(Hub_EngineRoom.ChildPrivacyPolicy_Open));
			room.panels.localPosition = new Vector3(0f, 0f, -2f);
			TweenScale[] panels = { room.gradeInfo_TweenScale, room.pricingPolicy_TweenScale, room.childPrivacyPolicy_TweenScale, room.purchase_S_TweenScale, room.purchase_F_TweenScale,
				room.parentLogin_TweenScale, room.parentLogin_S_TweenScale, room.parentLogin_F_TweenScale, room.swapConfirm_TweenScale, room.swapConfirm_S_TweenScale,
				room.swapConfirm_F_TweenScale, room.teacher_TweenScale };
			for (int i = 0; i < panels.Length; i++)
				GrowsOnScreen(panels[i], room.panels).transform.localPosition = new Vector3(0f, 0f, -i);
			GameObject info = room.gradeInfo_TweenScale.gameObject;
			TappedButton(info, "TermsButton", new Vector3(-400f, -350f, 0f), room, nameof(Hub_EngineRoom.ViewTermsOfUse));
			TappedButton(info, "PrivacyButton", new Vector3(400f, -350f, 0f), room, nameof(Hub_EngineRoom.ViewPrivacyPolicy));
			foreach ((TweenScale panel, string handler) in new[] { (room.gradeInfo_TweenScale, nameof(Hub_EngineRoom.GradeInfo_Close)),
				(room.pricingPolicy_TweenScale, nameof(Hub_EngineRoom.PrivacyPolicy_Close)), (room.childPrivacyPolicy_TweenScale, nameof(Hub_EngineRoom.ChildPrivacyPolicy_Close)),
				(room.parentLogin_TweenScale, nameof(Hub_EngineRoom.ParentLogin_Close)) })
				TappedButton(panel.gameObject, "CloseButton", new Vector3(600f, 300f, 0f), room, handler);
			Fields(room, room.parentLogin_TweenScale.transform, 100f, nameof(Hub_EngineRoom.parentLogin_Email), nameof(Hub_EngineRoom.parentLogin_Password));
			TappedButton(room.parentLogin_TweenScale.gameObject, "SubmitButton", new Vector3(0f, -300f, 0f), room, nameof(Hub_EngineRoom.ParentLogin_Submit));
			TappedButton(room.swapConfirm_TweenScale.gameObject, "YesButton", new Vector3(-300f, -300f, 0f), room, nameof(Hub_EngineRoom.SwapGrade_Confirm));
			TappedButton(room.swapConfirm_TweenScale.gameObject, "NoButton", new Vector3(300f, -300f, 0f), room, nameof(Hub_EngineRoom.SwapConfirm_Close));
			foreach ((TweenScale panel, string handler) in new[] { (room.purchase_S_TweenScale, nameof(Hub_EngineRoom.PurchaseSuccess_Close)),
				(room.purchase_F_TweenScale, nameof(Hub_EngineRoom.PurchaseFailed_Close)), (room.parentLogin_S_TweenScale, nameof(Hub_EngineRoom.ParentLoginSuccess_Close)),
				(room.parentLogin_F_TweenScale, nameof(Hub_EngineRoom.ParentLoginFailed_Close)), (room.swapConfirm_S_TweenScale, nameof(Hub_EngineRoom.SwapGradeSuccess_Close)),
				(room.swapConfirm_F_TweenScale, nameof(Hub_EngineRoom.SwapGradeFailed_Close)) })
				TappedButton(panel.gameObject, "OkButton", new Vector3(0f, -300f, 0f), room, handler);
			room.parentLogin_S_TweenScale.transform.Find("OkButton").GetComponent<UIButton>().onClick.Add(new EventDelegate(room, nameof(Hub_EngineRoom.SetUpFromToButtons)));
		}
			/// <summary>
		/// The start room's doors, in a row below its floors, each drawn at a button's size: the animated lessons', the quiz's
		/// (whose scene is the quiz menu) and the multiplayer lobby's, tapped to GoToAnimatedLesson, GoToQuiz and GoToMultiplayer.
		/// The settings' language tab, at their upper left, tapped to PopUp_ChangeTab with it, holds the five languages in a row
		/// below its middle, each tapped to its ChangeLanguage. In the shop, in front of the hub (nearer the camera), each part
		/// picker's button to its previous part (MoveLeft) above its next part's, and the boy's and girl's buttons at its left,
		/// below its close, tapped to Button_SetGender_M and Button_SetGender_F.
		/// </summary>
		static void HubRooms(Hub_FastTravel travel, Hub_Settings settings, Hub_Shop shop)
		{
			travel.quiz = GameSetting.SCENE_OF_QUIZ_MENU;
			(Component door, Vector3 place, string handler)[] doors = { (travel.door_ToAnimatedLesson, new Vector3(-450f, -300f, 0f), nameof(Hub_FastTravel.GoToAnimatedLesson)),
				(travel.door_ToQuiz, new Vector3(350f, -300f, 0f), nameof(Hub_FastTravel.GoToQuiz)), (travel.door_ToMultiplayer, new Vector3(700f, -300f, 0f), nameof(Hub_FastTravel.GoToMultiplayer)) };
			foreach ((Component door, Vector3 place, string handler) in doors)
			{
				door.transform.SetParent(travel.room_Start.transform, false);
				TappedAt(door.gameObject, place, travel, handler);
			}
			GameObject panel = settings.settings_TweenScale.gameObject;
			settings.settings_Language.transform.SetParent(panel.transform, false);
			Parameters(TappedButton(panel, "LanguageTab", new Vector3(-750f, 420f, -1f), settings, nameof(Hub_Settings.PopUp_ChangeTab)), settings.settings_Language);
			string[] languages = { nameof(Hub_Settings.ChangeLanguage_US), nameof(Hub_Settings.ChangeLanguage_MS), nameof(Hub_Settings.ChangeLanguage_CN),
				nameof(Hub_Settings.ChangeLanguage_SP), nameof(Hub_Settings.ChangeLanguage_RU) };
			for (int i = 0; i < languages.Length; i++)
				TappedButton(settings.settings_Language, languages[i], new Vector3(350f * i - 700f, -250f, -1f), settings, languages[i]);
			Hub_PartSelection[] pickers = { shop.selection_Hat, shop.selection_Eye, shop.selection_Skin, shop.selection_Clothes };
			for (int i = 0; i < pickers.Length; i++)
				TappedButton(shop.popUp.gameObject, pickers[i].name + "Left", new Vector3(700f * (i % 2) - 350f, 275f - 300f * (i / 2), -1f), pickers[i], nameof(Hub_PartSelection.MoveLeft));
			TappedButton(shop.popUp.gameObject, "BoyButton", new Vector3(-750f, 250f, -1f), shop, nameof(Hub_Shop.Button_SetGender_M));
			TappedButton(shop.popUp.gameObject, "GirlButton", new Vector3(-750f, 100f, -1f), shop, nameof(Hub_Shop.Button_SetGender_F));
		}
			/// <summary>
		/// The avatar selection's three buttons, which every step (grade, avatar, names, confirmation) reads, along the screen's
		/// bottom, each drawn at a button's size: the previous one (or no) at the left tapped to TapButton2, the OK in the middle
		/// tapped to TapButton1, the next one (or yes) at the right tapped to TapButton3; the phone's back button (the first of
		/// the two back buttons, the phone's and the others') at the upper left, tapped to ButtonTappedBack.
		/// </summary>
		static void AvatarButtons(AvatarSelection_Manager avatars)
		{
			foreach ((float x, string handler) in new[] { (-600f, nameof(AvatarSelection_Manager.TapButton2)), (0f, nameof(AvatarSelection_Manager.TapButton1)),
				(600f, nameof(AvatarSelection_Manager.TapButton3)) })
				TappedButton(avatars.gameObject, handler, new Vector3(x, -420f, 0f), avatars, handler);
			avatars.objectButtonBack = new[] { Child("BackButton", avatars.transform).gameObject, null };
			TappedAt(avatars.objectButtonBack[0], new Vector3(-750f, 420f, 0f), avatars, nameof(AvatarSelection_Manager.ButtonTappedBack));
		}
			/// <summary>
		/// The mathling's avatar selection: the carousel's arrows at the screen's left and right (MoveLeft, MoveRight), the select
		/// button below its middle (PopUp_Submit_Open), and on the confirmation pop-up its yes and no below its middle (SubmitAvatar,
		/// PopUp_Submit_Close), each drawn at a button's size.
		/// </summary>
		static void MathlingCarousel(Hub_AvatarSelection selection)
		{
			foreach ((float x, string handler) in new[] { (-750f, nameof(Hub_AvatarSelection.MoveLeft)), (750f, nameof(Hub_AvatarSelection.MoveRight)) })
				TappedButton(selection.gameObject, handler, new Vector3(x, 0f, 0f), selection, handler);
			TappedButton(selection.gameObject, "SelectButton", new Vector3(0f, -420f, 0f), selection, nameof(Hub_AvatarSelection.PopUp_Submit_Open));
			TappedButton(selection.popUp_ConfirmAvatar, "YesButton", new Vector3(-350f, -300f, 0f), selection, nameof(Hub_AvatarSelection.SubmitAvatar));
			TappedButton(selection.popUp_ConfirmAvatar, "NoButton", new Vector3(350f, -300f, 0f), selection, nameof(Hub_AvatarSelection.PopUp_Submit_Close));
		}
			/// <summary>
		/// The hub's outside: a walk area of its own, as wide as the screen, held inactive while the mathling is inside, its event
		/// trigger sending its press and release to its Button_OnPress and Button_OnRelease, holding one room (the room with the
		/// door back in). Inside, the exit room's door out stands below its middle, tapped to GoToInterior (the walk to the way
		/// out, then outside to the door); outside, the door in stands there too, tapped to GoToExterior (the walk to the door,
		/// then in to the exit room).
		/// </summary>
		static void Outside(Hub_SceneManager hub, Hub_FastTravel travel, List<Component> scene)
		{
			Hub_AreaManager outside = (Hub_AreaManager)Create(typeof(Hub_AreaManager), "Outside", hub.transform, scene, "maxXPos", 900f);
			UIEventTrigger held = outside.GetComponent<UIEventTrigger>();
			held.onPress.Add(new EventDelegate(outside, nameof(Hub_AreaManager.Button_OnPress)));
			held.onRelease.Add(new EventDelegate(outside, nameof(Hub_AreaManager.Button_OnRelease)));
			Transform room = Child("OutsideRoom", outside.transform);
			outside.list_Containers.Add(room);
			travel.room_ExitToExterior = room.gameObject;
			travel.list_Areas.Add(outside.gameObject);
			travel.obj_DoorToExterior.transform.SetParent(room, false);
			TappedAt(travel.obj_DoorToExterior, new Vector3(0f, -300f, 0f), travel, nameof(Hub_FastTravel.GoToExterior));
			travel.door_ToInterior.transform.SetParent(travel.room_ExitToInterior.transform, false);
			TappedAt(travel.door_ToInterior.gameObject, new Vector3(0f, -300f, 0f), travel, nameof(Hub_FastTravel.GoToInterior));
			outside.gameObject.SetActive(false);
		}
	}
}
