using Galrevia.Player;
using UnityEngine;

namespace Galrevia.Tests.Support
{
	/// <summary>The spaceship scene as the player opens it (its coin reward system with the spaceship), and a user's input on it.</summary>
	public static class SpaceshipScene
	{
		/// <summary>Opens the scene and runs it until the server's spaceship is shown (the start mode).</summary>
		public static Spaceship Open()
		{
			Spaceship spaceship = (Spaceship)SceneBuilder.OpenScreen(typeof(Spaceship));
			EngineLoop.Step();
			EngineLoop.RunUntil(() => spaceship.GetCurrentTransitionMode() == Spaceship.TransitionModes.START, 10f);
			return spaceship;
		}

		/// <summary>Presses the wheel of a gate or gachapon, drags clockwise around it the given degrees a little each frame, and lets go.</summary>
		public static void Turn(Component holder, float degrees)
		{
			RotatingGesture wheel = Scene.Get<RotatingGesture>(holder, "rotator");
			Vector3 centre = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
			Input.SetMousePosition(GameScene.Aimed(centre + Vector3.right * 100f, wheel.name));
			EventDelegate.Execute(wheel.GetComponent<UIEventTrigger>().onPress);
			for (float turned = 0f; turned <= degrees + 30f; turned += 30f)
			{
				Input.SetMousePosition(GameScene.Aimed(centre + new Vector3(Mathf.Cos(-turned * Mathf.Deg2Rad), Mathf.Sin(-turned * Mathf.Deg2Rad), 0f) * 100f, wheel.name));
				EngineLoop.Step();
			}
			EventDelegate.Execute(wheel.GetComponent<UIEventTrigger>().onRelease);
			EngineLoop.Step();
		}

		/// <summary>Taps an item of the shop and turns the gachapon all the way: the item bought is shown on the preview board.</summary>
		public static void Buy(Spaceship spaceship, SpaceshipShopItem item)
		{
			item.ClickToSelect();
			EngineLoop.Run(1f);
			Turn(spaceship.GetGachapon(), 271 * 45f);
			EngineLoop.Run(1f);
		}

		/// <summary>Waits for a gift box to show and play in, taps it and lets it play open.</summary>
		public static void OpenBox(SpaceshipGiftBox box)
		{
			EngineLoop.RunUntil(() => box.gameObject.activeInHierarchy, 5f);
			EngineLoop.Run(1f);
			UICamera.Notify(box.gameObject, "OnClick", null);
			EngineLoop.Run(1.5f);
		}

		/// <summary>The place in its group of the item each group of the floor shows (-1: none).</summary>
		public static int[] Shown(SpaceshipFloor floor)
		{
			SpaceshipFloor.AnimatorGroup[] groups = Scene.Get<SpaceshipFloor.AnimatorGroup[]>(floor, "animatorGroups");
			return System.Array.ConvertAll(groups, group => System.Array.FindIndex(new[] { 0, 1, 2, 3 }, i => group.GetAnimationData(i).GetContainerObject().activeSelf));
		}

		public static void PressBack()
		{
			Input.SetKey(KeyCode.Escape, true);
			EngineLoop.Step();
			Input.SetKey(KeyCode.Escape, false);
			EngineLoop.Step();
		}
	}
}
