using System.Collections.Generic;
using Galrevia.Player;
using UnityEngine;

namespace Galrevia.Tests.Support
{
	/// <summary>
	/// The hub scene: its scene manager and the parts it reaches through their statics, each from the player's
	/// SceneBuilder into one scene, with the mathling the hub walks (its animated child, its tweens).
	/// </summary>
	public static class HubScene
	{
		public static readonly string[] Parts = { "Hub_GetAPI", "Hub_ChangeClothes", "Hub_FastTravel", "Hub_GuidedTutorial", "Hub_Shop", "Hub_RewardSystem",
			"Hub_Noticeboard", "DailyMission", "DailyLoginRewardSystem", "Hub_Settings", "Hub_JoinClass", "Hub_EngineRoom", "Hub_TrackingTimers" };

		/// <summary>Opens the hub and runs it until its server calls are answered and its parts set up.</summary>
		public static List<Component> Open()
		{
			List<Component> scene = new List<Component>();
			// As the app launches: no guided tutorial of an earlier hub is running, no scene was left for the hub.
			Hub_SceneManager.isGuidedTutorial = false;
			Hub_FastTravel.lastScene = null;
			Transform mathling = SceneBuilder.Create<ZapZapMulti_MathlingParts>("Mathling").transform;
			mathling.GetChild(0).gameObject.AddComponent<Animator>();
			mathling.gameObject.AddComponent<TweenPosition>();
			mathling.gameObject.AddComponent<TweenScale>();
			mathling.gameObject.AddComponent<TweenAlpha>();
			// The hub's NGUI root: its UI camera (orthographic, as NGUI's is), the scene camera the walk area reads the
			// pointer through, and the walk area over the hub's three containers with the bounds the scene gives the mathling.
			GameObject root = new GameObject("UI Root");
			root.SetActive(false);
			root.AddComponent<UIRoot>();
			Transform camera = new GameObject("Camera").transform;
			camera.SetParent(root.transform, false);
			camera.gameObject.AddComponent<Camera>().orthographic = true;
			camera.GetComponent<Camera>().orthographicSize = 1f;
			camera.gameObject.AddComponent<UICamera>();
			camera.gameObject.AddComponent<TweenPosition>();
			mathling.SetParent(root.transform, false);
			Hub_AreaManager area = (Hub_AreaManager)SceneBuilder.Create(typeof(Hub_AreaManager), null, root.transform, scene, "maxXPos", 3000f);
			for (int i = 0; i < 3; i++)
				area.list_Containers.Add(new GameObject("Container" + i).transform);
			root.SetActive(true);
			SceneBuilder.Create(typeof(Hub_SceneManager), null, null, scene, "mathling", mathling, "sceneCamera", camera);
			// The interior's rooms are the walk area's containers: the exit, the start and the shop; the multiplayer door
			// leads to the lobby's scene (Hub_Multiplayer). The shop's four part pickers are pickers of their own kinds.
			Dictionary<string, object[]> settings = new Dictionary<string, object[]>
			{
				["Hub_ChangeClothes"] = new object[] { "partsList", PartsList() },
				["Hub_FastTravel"] = new object[] { "room_Start", area.list_Containers[1].gameObject, "room_ExitToInterior", area.list_Containers[0].gameObject,
					"room_Shop", area.list_Containers[2].gameObject, "multiplayer", "Hub_Multiplayer" },
				["Hub_Shop"] = new object[] { "selection_Hat", Picker(Hub_PartSelection.PartType.Hat), "selection_Eye", Picker(Hub_PartSelection.PartType.Eye),
					"selection_Skin", Picker(Hub_PartSelection.PartType.Skin), "selection_Clothes", Picker(Hub_PartSelection.PartType.Clothes) },
			};
			// A part one made before points at is that one (the scene manager's daily mission, noticeboard, rewards).
			foreach (string part in Parts)
				if (!scene.Exists(c => c.GetType().Name == part))
					SceneBuilder.Create(SceneBuilder.FindType(part), null, null, scene, settings.TryGetValue(part, out object[] set) ? set : new object[0]);
			Hub_SceneManager hub = Part<Hub_SceneManager>(scene);
			hub.list_CoinLabels.Add(new GameObject("Label_Coins").AddComponent<UILabel>());
			Floors(Part<Hub_RewardSystem>(scene));
			Chests(Part<DailyLoginRewardSystem>(scene));
			Shop(Part<Hub_Shop>(scene));
			// The guided tutorial's first step says hello.
			Part<Hub_GuidedTutorial>(scene).list_TutorialSteps.Add(new TutorialTextList { list_TutorialTexts = { new TutorialText { text = "Hello!" } } });
			Hub_FastTravel travel = Part<Hub_FastTravel>(scene);
			travel.room_NotUnlocked = Color.grey;
			travel.list_Areas.Add(area.gameObject);
			Transform[] buttons = { travel.button_RewardSystem1, travel.button_RewardSystem2, travel.button_RewardSystem3, travel.button_RewardSystem4 };
			foreach (Transform button in buttons)
			{
				button.SetParent(travel.fastTravel_ButtonsParent, false);
				button.gameObject.AddComponent<UI2DSprite>();
				button.gameObject.AddComponent<BoxCollider2D>();
			}
			EngineLoop.Step();
			EngineLoop.RunUntil(() => Hub_GetAPI.isApiReady && !Hub_SceneManager.isAnimating, 20f);
			EngineLoop.Run(1f);
			return scene;
		}

		/// <summary>A student whose avatar was made (gender and outfit) and who has been through the hub's guided tutorial.</summary>
		public static void Regular(Galrevia.GameServer.Student student)
		{
			student.Gender = "M";
			student.CurrentOutfit = new List<string> { "H_1", "E_1", "S_1", "C_1" };
			student.GuidedTutorial["hub"] = "1";
		}

		/// <summary>A game's result posted as the frame posts it: its planet, score, pass and difficulty.</summary>
		public static void PostResult(string planetID, bool passed, int difficulty = 1)
		{
			GameObject poster = new GameObject("ResultPoster");
			poster.AddComponent<UIRoot>().StartCoroutine(new ServerRequest().wwwPOSTGameResult(planetID,
				"{\"score\":\"" + (passed ? 900 : 200) + "\",\"status\":\"" + (passed ? "true" : "false") + "\",\"difficulty\":\"" + difficulty + "\"}"));
			EngineLoop.Run(1f);
			Object.Destroy(poster);
		}

		/// <summary>The daily login panel's seven chests, one a day, each with its lid, body, reward animation and tick.</summary>
		static void Chests(DailyLoginRewardSystem daily)
		{
			for (int day = 1; day <= 7; day++)
			{
				daily.chestanim.Add(new GameObject("Chest" + day).AddComponent<Animator>());
				daily.energyandcoinanim.Add(new GameObject("Reward" + day).AddComponent<Animator>());
				daily.chesttop.Add(new GameObject("Lid" + day));
				daily.chestbody.Add(new GameObject("Body" + day));
				daily.tick.Add(new GameObject("Tick" + day).AddComponent<TweenScale>());
			}
			daily.todayenergybooster.AddComponent<UI2DSprite>();
		}

		/// <summary>
		/// The shop's four part pickers, each five slots with the centre one its centre object, every
		/// slot a lock, a price tag and the part's sprites; one item window of the purchase pop-up and its shortfall label.
		/// </summary>
		static void Shop(Hub_Shop shop)
		{
			foreach (Hub_PartSelection picker in new[] { shop.selection_Hat, shop.selection_Eye, shop.selection_Skin, shop.selection_Clothes })
			{
				for (int i = 0; i < 5; i++)
				{
					GameObject slot = i == 2 ? picker.centerObj : new GameObject("Slot" + i);
					slot.AddComponent<BoxCollider2D>();
					Transform item = new GameObject("Item").AddComponent<UI2DSprite>().transform;
					for (int part = 0; part < 7; part++)
						new GameObject("Part" + part).AddComponent<UI2DSprite>().transform.SetParent(item, false);
					UILabel price = new GameObject("Price").AddComponent<UILabel>();
					price.transform.SetParent(new GameObject("PriceTag").transform, false);
					picker.list_ItemParents.Add(new Hub_PartSelection.ItemParent { obj = slot, lock_Obj = new GameObject("Lock"), itemParent = item,
						highlight = new GameObject("Highlight").AddComponent<UI2DSprite>(), price = price });
				}
			}
			shop.list_ItemWindows.Add(SceneBuilder.Create<Hub_ItemWindow>());
			new GameObject("Label").AddComponent<UILabel>().transform.SetParent(shop.purchase_NotEnough.transform, false);
		}

		static Hub_PartSelection Picker(Hub_PartSelection.PartType kind)
		{
			return (Hub_PartSelection)SceneBuilder.Create(typeof(Hub_PartSelection), kind + "Picker", null, new List<Component>(), "partType", kind);
		}

		/// <summary>The spaceship's four floors in the hub, each a building and a gift box over the sixteen items the server numbers on it.</summary>
		static void Floors(Hub_RewardSystem rewards)
		{
			for (int f = 1; f <= 4; f++)
			{
				Floor floor = new Floor { id = f.ToString(), room = new GameObject("Room" + f), unlockedObj = new GameObject("Unlocked" + f),
					building_Locked = new GameObject("Locked" + f), building_Unlocked = new GameObject("Built" + f) };
				floor.building_Unlocked.AddComponent<TweenScale>();
				GameObject giftbox = new GameObject("GiftBox" + f);
				giftbox.AddComponent<AudioSource>();
				giftbox.AddComponent<Animator>();
				giftbox.AddComponent<Hub_GiftBox>();
				ItemType items = new ItemType { giftbox = giftbox };
				for (int i = 1; i <= 16; i++)
					items.list_Items.Add(new Item { id = ((f - 1) * 16 + i).ToString(), icon = new Sprite(), obj = new GameObject("Item" + ((f - 1) * 16 + i)) });
				floor.list_ItemTypes.Add(items);
				rewards.list_Floors.Add(floor);
			}
		}

		/// <summary>The hub's parts list asset: two of each part, ids by kind as the shop reads them.</summary>
		public static Hub_PartsList PartsList()
		{
			Hub_PartsList parts = ScriptableObject.CreateInstance<Hub_PartsList>();
			parts.list_Hats = new List<Hat> { new Hat { id = "H_1", hat = new Sprite(), helmet = new Sprite() }, new Hat { id = "H_2", hat = new Sprite(), helmet = new Sprite() } };
			parts.list_Eyes = new List<Eye> { new Eye { id = "E_1", eye = new Sprite(), eyeBrow = new Sprite() }, new Eye { id = "E_2", eye = new Sprite(), eyeBrow = new Sprite() } };
			parts.list_Skins = new List<Skin> { new Skin { id = "S_1", body = new Sprite(), arm = new Sprite(), leg = new Sprite() }, new Skin { id = "S_2", body = new Sprite(), arm = new Sprite(), leg = new Sprite() } };
			parts.list_ClothesM = new List<Clothes> { new Clothes { id = "C_1", shirt = new Sprite(), sleeve = new Sprite(), pants = new Sprite(), shoe = new Sprite() },
				new Clothes { id = "C_3", shirt = new Sprite(), sleeve = new Sprite(), pants = new Sprite(), shoe = new Sprite() } };
			parts.list_ClothesF = new List<Clothes> { new Clothes { id = "C_2", shirt = new Sprite(), sleeve = new Sprite(), pants = new Sprite(), shoe = new Sprite() },
				new Clothes { id = "C_4", shirt = new Sprite(), sleeve = new Sprite(), pants = new Sprite(), shoe = new Sprite() } };
			return parts;
		}

		public static T Part<T>(List<Component> scene) where T : Component
		{
			return (T)scene.Find(c => c is T);
		}
	}
}
