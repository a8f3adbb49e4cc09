using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Galrevia.Player
{
	/// <summary>
	/// What the scenes of the credits, the mathling wardrobe of the multiplayer menu and its mock sign-in, the intros,
	/// the prototype games' menu, the other versions of the daily missions and the carousel planet menu hold beyond the
	/// generic wiring and what their code looks up: their buttons, the child layout the wardrobe reads by index, the
	/// pieces their lists hold and the values the scene sets.
	/// </summary>
	public static partial class SceneBuilder
	{
		static readonly bool ScenesAppLaterScreens =
			// The credits button below the screen's middle, and the cancel button at the credits panel's upper right, each
			// drawn at a button's size; the labels' tween scrolls them up from their start below the view to as far above it
			// over the 30 s the panel shows.
			AddScene(typeof(CreditsScript), screen =>
			{
				CreditsScript credits = (CreditsScript)screen;
				TweenPosition scroll = credits.labelsParent.GetComponent<TweenPosition>();
				scroll.from = new Vector3(0f, -2300f, 0f);
				scroll.to = new Vector3(0f, 2300f, 0f);
				scroll.duration = 30f;
				TappedAt(credits.creditsButtonObject, new Vector3(0f, -300f, 0f), credits, nameof(CreditsScript.OnClickCreditsButton));
				TappedAt(Child("CancelButton", credits.creditsPanel.transform).gameObject, new Vector3(700f, 400f, 0f), credits, nameof(CreditsScript.OnClickCancelButton));
			})
			&& AddScene(typeof(CustomizeMathlingScript), Wardrobe)
			// Three mock sign-in panels, the first shown; the loading animation shows when the game loads. The first panel's
			// next button and the second's play button, below their middle, are tapped to nextmocksignin and loadgame.
			&& AddScene(typeof(SignInMockScript), screen =>
			{
				SignInMockScript signIn = (SignInMockScript)screen;
				for (int i = 0; i < 3; i++)
				{
					signIn.mocksignin.Add(Child("SignInPanel" + i, signIn.transform).gameObject);
					signIn.mocksignin[i].SetActive(i == 0);
				}
				TappedAt(Child("NextButton", signIn.mocksignin[0].transform).gameObject, new Vector3(0f, -300f, 0f), signIn, nameof(SignInMockScript.nextmocksignin));
				TappedAt(Child("PlayButton", signIn.mocksignin[1].transform).gameObject, new Vector3(0f, -300f, 0f), signIn, nameof(SignInMockScript.loadgame));
				signIn.loadinganim.gameObject.SetActive(false);
			})
			&& AddScene(typeof(IntroManager), screen => Intro((IntroManager)screen))
			// The prototypes' intro story goes on to the prototype games' menu.
			&& AddScene(typeof(PrototypeIntroScript), intro => ((PrototypeIntroScript)intro).nextSceneString = "protoNavigation")
			// A button for each game the menu loads, named as its handler, drawn at a button's size in rows of four.
			&& AddScene(typeof(ProtoNavigate), menu =>
			{
				MethodInfo[] games = typeof(ProtoNavigate).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
				for (int i = 0; i < games.Length; i++)
					TappedAt(Child(games[i].Name, menu.transform).gameObject, new Vector3(-600f + i % 4 * 400f, 420f - i / 4 * 140f, 0f), (MonoBehaviour)menu, games[i].Name);
			})
			&& AddScene(typeof(DailyMissionv2), mission =>
			{
				MissionPlanets(mission, mission.transform);
				MissionButtons((MonoBehaviour)mission, new Vector3(-300f, -300f, 0f));
			})
			// Its planet chain moves only when the panel plays it.
			&& AddScene(typeof(DailyMissiondup), mission =>
			{
				MissionPlanets(mission, mission.transform);
				MissionButtons((MonoBehaviour)mission, new Vector3(-300f, -300f, 0f));
				((DailyMissiondup)mission).planetchainmove.enabled = false;
			})
			&& AddScene(typeof(PlanetController), Carousel);

		/// <summary>A part that takes taps: its button (on the collider it has, one its code may turn off, or a box of its
		/// own) calls the target's handler of that name.</summary>
		static void Tapped(GameObject holder, MonoBehaviour target, string handler)
		{
			if (holder.GetComponent<Collider>() == null && holder.GetComponent<Collider2D>() == null)
				holder.AddComponent<BoxCollider>();
			Need(holder, typeof(UIButton));
			holder.GetComponent<UIButton>().onClick.Add(new EventDelegate(target, handler));
		}

		/// <summary>The object at a path of child indices under the parent, the children before it made as needed.</summary>
		static Transform At(Transform parent, params int[] path)
		{
			foreach (int index in path)
			{
				while (parent.childCount <= index)
					Child("child" + parent.childCount, parent);
				parent = parent.GetChild(index);
			}
			return parent;
		}

		/// <summary>
		/// A daily mission's planets, found in the game's planet listings grade K to 6, and, where it has them, its two
		/// routes to the next planet: each four segments growing to full width as its FillRoute plays, empty (x scale 0).
		/// </summary>
		static void MissionPlanets(Component mission, Transform display)
		{
			PlanetListing[] listings = PlanetListings();
			for (int grade = 0; grade < listings.Length; grade++)
				FindField(mission.GetType(), "grade" + (grade == 0 ? "k" : grade.ToString())).SetValue(mission, listings[grade]);
			foreach (string route in new[] { "route1", "route2" })
				if (FindField(mission.GetType(), route)?.GetValue(mission) is List<Animator> segments)
					for (int i = 0; i < 4; i++)
					{
						segments.Add(Child("R" + route.Substring(1) + "_" + i, display).gameObject.AddComponent<Animator>());
						segments[i].transform.localScale = new Vector3(0f, 1f, 1f);
					}
		}

		/// <summary>
		/// The mathling wardrobe as its code reads it by child index: the wallet's label, the shop window (its tween, the
		/// previews of each part, the price, the yes and no cards), the locked pop-up's tween, and the four part pickers
		/// beside the gender buttons M and F, each a strip (its tween) of five slots: a mark, a lock, the part's sprites
		/// and its price; a tap on a slot whose collider is on (a locked part) opens the shop. The pickers stand one above
		/// another, 200 apart, their slots in a row 212.5 apart (the step the code slides a strip by), each drawn 200 by 180
		/// on its collider, its arrows at the row's ends; the shop's yes card holds its buy button, its no card its close
		/// button, apart below its middle; the confirm button stands at the lower right, the back button (ToMainMenu, leaving
		/// without saving) at the upper left. The multiplayer profile that the
		/// menu keeps across scenes, where none came with it.
		/// </summary>
		static void Wardrobe(Component screen)
		{
			CustomizeMathlingScript wardrobe = (CustomizeMathlingScript)screen;
			if (Object.FindObjectOfType<ZapZapMulti_Profile>() == null)
				MathlingProfile();
			Need(At(wardrobe.wallet_TweenPos.transform, 1, 0).gameObject, typeof(UILabel));
			Transform window = At(wardrobe.shop, 1);
			Need(window.gameObject, typeof(TweenScale));
			foreach ((int item, int pieces) in new[] { (1, 0), (2, 2), (3, 4), (4, 7) })
				Sprites(At(window, 1, item), pieces);
			Need(At(window, 2, 1, 0).gameObject, typeof(UILabel));
			Need(At(window, 4, 0).gameObject, typeof(UILabel));
			TappedAt(Child("BuyButton", At(window, 3)).gameObject, new Vector3(-200f, -250f, 0f), wardrobe, nameof(CustomizeMathlingScript.BuySprite));
			TappedAt(Child("CloseButton", At(window, 4)).gameObject, new Vector3(200f, -250f, 0f), wardrobe, nameof(CustomizeMathlingScript.Shop_Close));
			Need(At(wardrobe.popUp_StillLocked, 1).gameObject, typeof(TweenScale));
			Transform pickers = Child("Pickers", wardrobe.transform);
			Transform genders = Child("Gender", pickers);
			foreach (string gender in new[] { "M", "F" })
			{
				Transform button = Child(gender, genders);
				Need(Child("Mark", button).gameObject, typeof(UI2DSprite));
				button.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(() => wardrobe.Button_SetGender(button)));
			}
			TappedAt(Child("ConfirmButton", pickers).gameObject, new Vector3(700f, -470f, 0f), wardrobe, nameof(CustomizeMathlingScript.Button_ConfirmMathling));
			TappedAt(Child("BackButton", pickers).gameObject, new Vector3(-750f, 470f, 0f), wardrobe, nameof(CustomizeMathlingScript.ToMainMenu));
			foreach ((Transform picker, int pieces, float y, string part) in new[] { (wardrobe.selection_Hat, 0, 300f, "Hat"), (wardrobe.selection_Eye, 2, 100f, "Eye"),
				(wardrobe.selection_Skin, 4, -100f, "Skin"), (wardrobe.selection_Clothes, 7, -300f, "Clothes") })
			{
				picker.SetParent(pickers, false);
				picker.localPosition = new Vector3(0f, y, 0f);
				TappedAt(Child("Decrease", picker).gameObject, new Vector3(-700f, 0f, 0f), wardrobe, "Button_" + part + "Decrease");
				TappedAt(Child("Increase", picker).gameObject, new Vector3(700f, 0f, 0f), wardrobe, "Button_" + part + "Increase");
				Transform strip = At(picker, 2, 0);
				strip.gameObject.AddComponent<TweenPosition>();
				for (int i = 0; i < 5; i++)
				{
					Transform slot = Child("Slot" + i, strip);
					slot.localPosition = new Vector3((i - 2) * 212.5f, 0f, 0f);
					slot.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(200f, 180f);
					Need(Child("Mark", slot).gameObject, typeof(UI2DSprite));
					slot.Find("Mark").GetComponent<UI2DSprite>().SetDimensions(200, 180);
					Child("Lock", slot);
					Sprites(Child("Part", slot), pieces);
					Need(Child("Price", slot).gameObject, typeof(UILabel));
					slot.gameObject.AddComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => wardrobe.Shop_Open(slot)));
				}
			}
		}

		/// <summary>A part's sprite and the sprites of its pieces under it.</summary>
		static void Sprites(Transform part, int pieces)
		{
			Need(part.gameObject, typeof(UI2DSprite));
			for (int i = 0; i < pieces; i++)
				Need(At(part, i).gameObject, typeof(UI2DSprite));
		}

		/// <summary>
		/// The multiplayer profile: three of each part (ids by kind, as the server prices them) and the pieces their
		/// sprites are matched with by name or index.
		/// </summary>
		static void MathlingProfile()
		{
			List<object> settings = new List<object>();
			foreach ((string list, string kind) in new[] { ("hatList", "H"), ("eyeList", "E"), ("skinList", "S"), ("clothesList", "C") })
			{
				ZapZapMulti_PartsList parts = ScriptableObject.CreateInstance<ZapZapMulti_PartsList>();
				parts.list_Parts = Enumerable.Range(1, 3).Select(i => new PartData { id = kind + "_" + i, sprite = new Sprite { name = kind + "_" + i } }).ToList();
				settings.AddRange(new object[] { list, parts });
			}
			Build(typeof(ZapZapMulti_Profile), null, null, new List<Component>(), profile =>
			{
				foreach (string pieces in new[] { "Eyebrow", "Arm", "Leg", "Pants", "Skirt", "Sleeve", "ShoeM", "ShoeF", "Front", "Back" })
					((List<Sprite>)FindField(typeof(ZapZapMulti_Profile), "list_" + pieces).GetValue(profile)).AddRange(Enumerable.Range(1, 3).Select(i => new Sprite { name = pieces + "_" + i }));
			}, settings.ToArray());
		}

		/// <summary>
		/// The intro slides, the whole of their scene (closing removes it): three pages side by side a page's width apart on
		/// the movable panel, the box a drag moves (its drag start and end told to it), drawn 1100 by 600 over the page between
		/// the arrows, the skip button on the close label at the upper right, arrows to the next and the previous page at the
		/// screen's right and left, and on the last page the button going on to the login below its middle; the skip button,
		/// the arrows and that button drawn at a button's size.
		/// </summary>
		static void Intro(IntroManager intro)
		{
			Object.DestroyImmediate(intro.panelIntroPanelRoot);
			intro.panelIntroPanelRoot = intro.gameObject;
			intro.sceneNameNext = GameSetting.SCENE_OF_PLAYER_LOGIN;
			for (int i = 0; i < intro.numberOfPages; i++)
				Child("Page" + i, intro.panelMovable.transform).localPosition = new Vector3(i * intro.pageWidth, 0f, 0f);
			TappedAt(Child("StartButton", intro.panelMovable.transform.GetChild(intro.numberOfPages - 1)).gameObject, new Vector3(0f, -300f, 0f), intro, nameof(IntroManager.GoToNextScene));
			TappedAt(intro.labelCloseButton.gameObject, new Vector3(750f, 450f, 0f), intro, nameof(IntroManager.ClosePanel));
			GameObject box = intro.draggableBox.gameObject;
			box.transform.localPosition = new Vector3(0f, 100f, 0f);
			box.AddComponent<BoxCollider>();
			DrawnAt(box, 1100, 600, 0);
			box.AddComponent<UIDragObject>();
			UIEventTrigger drag = box.AddComponent<UIEventTrigger>();
			drag.onDragStart.Add(new EventDelegate(intro.draggableBox, nameof(DraggableBox.IsDraggingOn)));
			drag.onDragEnd.Add(new EventDelegate(intro.draggableBox, nameof(DraggableBox.IsDraggingOff)));
			foreach ((string name, CurrentPageScaleAdjust.InteractType kind, int page, float x) in new[] { ("Next", CurrentPageScaleAdjust.InteractType.moveToNextPage, intro.numberOfPages - 1, 750f),
				("Previous", CurrentPageScaleAdjust.InteractType.moveToPreviousPage, 0, -750f) })
			{
				CurrentPageScaleAdjust arrow = (CurrentPageScaleAdjust)Create(typeof(CurrentPageScaleAdjust), name, intro.transform, new List<Component> { intro }, "buttonType", kind, "pageNumber", page);
				TappedAt(arrow.gameObject, new Vector3(x, 0f, 0f), arrow, nameof(CurrentPageScaleAdjust.TappedOn));
			}
		}

		/// <summary>
		/// The carousel: four planets laid round its pivot as its code lays them (each with its sprite, a tap where it is drawn
		/// picks it), seen by the planet camera 6 behind the pivot that turns it. That camera carries a UICamera after the UI's
		/// (drawn under it); the pivot stands at the scene's top, 50 beyond the UI's plane, out of the UI camera's view. And the
		/// area a drag moves, drawn 1600 by 240 across the screen below the planets on its collider, its press and release told
		/// to the carousel.
		/// </summary>
		static void Carousel(Component screen)
		{
			PlanetController carousel = (PlanetController)screen;
			Transform pivot = carousel.planetCameraPivot.transform;
			pivot.SetParent(null, false);
			pivot.position = new Vector3(0f, 0f, 50f);
			carousel.planetCamera.transform.SetParent(pivot, false);
			carousel.planetCamera.transform.localPosition = new Vector3(0f, 0f, -6f);
			carousel.planetCamera.depth = -1f;
			carousel.planetCamera.gameObject.AddComponent<UICamera>();
			for (int i = 0; i < 4; i++)
			{
				GameObject planet = Child("Planet" + i, null).gameObject;
				planet.transform.rotation = Quaternion.Euler(0f, -90f * i, 0f);
				planet.transform.position = pivot.position;
				planet.transform.Translate(0f, 0f, -carousel.planetDistanceFromPivot);
				planet.AddComponent<SpriteRenderer>();
				planet.AddComponent<BoxCollider>();
				PlanetController.PlanetInfo info = planet.AddComponent<PlanetController.PlanetInfo>();
				(info.planetQueue, info.planetID, info.planetName, info.planetManager) = (i, 110 + i, "Planet " + (110 + i), carousel);
				planet.AddComponent<UIEventTrigger>().onClick.Add(new EventDelegate(info, nameof(PlanetController.PlanetInfo.isTouched)));
				carousel.objectPlanetList.Add(info);
			}
			GameObject area = carousel.objectDraggableArea;
			area.AddComponent<BoxCollider>();
			area.transform.localPosition = new Vector3(0f, -380f, 0f);
			UIWidget drawn = area.AddComponent<UIWidget>();
			drawn.SetDimensions(1600, 240);
			drawn.autoResizeBoxCollider = true;
			drawn.ResizeCollider();
			area.AddComponent<UIDragObject>();
			UIEventTrigger press = area.AddComponent<UIEventTrigger>();
			press.onPress.Add(new EventDelegate(carousel, nameof(PlanetController.onPressTrue)));
			press.onRelease.Add(new EventDelegate(carousel, nameof(PlanetController.onPressFalse)));
		}
	}
}
