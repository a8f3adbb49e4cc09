using System.Collections.Generic;
using Galrevia.Player;
using UnityEngine;

namespace Galrevia.Tests.Support
{
	/// <summary>
	/// The spaceship scene: its coin reward system and spaceship from the player's SceneBuilder, with the four floors
	/// the scene lays out, each with four gift boxes over four item groups of four items, and the shop's sixteen slots.
	/// </summary>
	public static class SpaceshipScene
	{
		/// <summary>Opens the scene and runs it until the server's spaceship is shown (the start mode).</summary>
		public static List<Component> Open()
		{
			List<Component> scene = new List<Component>();
			SceneBuilder.Create(typeof(SpaceshipSoundController), null, null, scene);
			List<SpaceshipFloor> floors = new List<SpaceshipFloor>();
			for (int f = 1; f <= 4; f++)
			{
				// Each floor holds its own gate, wheel and boxes.
				floors.Add((SpaceshipFloor)SceneBuilder.Create(typeof(SpaceshipFloor), "Floor" + f, null, new List<Component>()));
				Scene.Set(floors[f - 1], "giftBoxes", GiftBoxes(f));
				Scene.Set(floors[f - 1], "animatorGroups", Groups(f));
			}
			Spaceship spaceship = (Spaceship)SceneBuilder.Create(typeof(Spaceship), null, null, scene);
			Scene.Set(spaceship, "floorList", floors);
			SpaceshipShop shop = Scene.Get<SpaceshipShop>(spaceship, "itemShop");
			shop.shopItems = new SpaceshipShopItem[16];
			for (int i = 0; i < 16; i++)
				shop.shopItems[i] = (SpaceshipShopItem)SceneBuilder.Create(typeof(SpaceshipShopItem), "ShopItem" + i, shop.transform, scene);
			SceneBuilder.Create(typeof(CoinRewardSystem), null, null, scene, "spaceshipRef", spaceship);
			EngineLoop.Step();
			EngineLoop.RunUntil(() => spaceship.GetCurrentTransitionMode() == Spaceship.TransitionModes.START, 10f);
			return scene;
		}

		/// <summary>Presses the wheel of a gate or gachapon, drags clockwise around it the given degrees a little each frame, and lets go.</summary>
		public static void Turn(Component holder, float degrees)
		{
			RotatingGesture wheel = Scene.Get<RotatingGesture>(holder, "rotator");
			Vector3 centre = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
			Input.SetMousePosition(centre + Vector3.right * 100f);
			EventDelegate.Execute(wheel.GetComponent<UIEventTrigger>().onPress);
			for (float turned = 0f; turned <= degrees + 30f; turned += 30f)
			{
				Input.SetMousePosition(centre + new Vector3(Mathf.Cos(-turned * Mathf.Deg2Rad), Mathf.Sin(-turned * Mathf.Deg2Rad), 0f) * 100f);
				EngineLoop.Step();
			}
			EventDelegate.Execute(wheel.GetComponent<UIEventTrigger>().onRelease);
			EngineLoop.Step();
		}

		public static void PressBack()
		{
			Input.SetKey(KeyCode.Escape, true);
			EngineLoop.Step();
			Input.SetKey(KeyCode.Escape, false);
			EngineLoop.Step();
		}

		static SpaceshipGiftBox[] GiftBoxes(int floor)
		{
			SpaceshipGiftBox[] boxes = new SpaceshipGiftBox[4];
			for (int b = 0; b < 4; b++)
			{
				GameObject box = new GameObject("GiftBox" + floor + b);
				box.AddComponent<Animator>();
				boxes[b] = box.AddComponent<SpaceshipGiftBox>();
				Scene.Set(boxes[b], "particlePoint", box.transform);
			}
			return boxes;
		}

		static SpaceshipFloor.AnimatorGroup[] Groups(int floor)
		{
			SpaceshipFloor.AnimatorGroup[] groups = new SpaceshipFloor.AnimatorGroup[4];
			for (int g = 0; g < 4; g++)
			{
				SpaceshipFloor.AnimatorData[] items = new SpaceshipFloor.AnimatorData[4];
				for (int i = 0; i < 4; i++)
				{
					items[i] = new SpaceshipFloor.AnimatorData();
					GameObject item = new GameObject("Item" + floor + g + i);
					item.SetActive(false);
					Scene.Set(items[i], "containerObject", item);
					Scene.Set(items[i], "animators", new[] { item.AddComponent<Animator>() });
					Scene.Set(items[i], "effectPoints", new Transform[0]);
				}
				groups[g] = new SpaceshipFloor.AnimatorGroup();
				Scene.Set(groups[g], "objectAnimatorData", items);
			}
			return groups;
		}
	}
}
