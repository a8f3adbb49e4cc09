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

		/// <summary>Presses the wheel of a gate or gachapon where it is drawn, 100 px right of its middle (the UI camera's ray there
		/// meets it), drags clockwise around it the given degrees a little each frame, and lets go.</summary>
		public static void Turn(Component holder, float degrees)
		{
			GameObject wheel = Scene.Get<RotatingGesture>(holder, "rotator").gameObject;
			Vector3 centre = UICamera.mainCamera.WorldToScreenPoint(wheel.transform.position);
			Input.SetMousePosition(GameScene.Aimed(centre + Vector3.right * 100f, wheel.name));
			Input.SetMouseButton(0, true);
			EngineLoop.Step();
			Xunit.Assert.Same(wheel, UICamera.hoveredObject);
			UICamera.Notify(wheel, "OnPress", true);
			for (float turned = 0f; turned <= degrees + 30f; turned += 30f)
			{
				Input.SetMousePosition(GameScene.Aimed(centre + new Vector3(Mathf.Cos(-turned * Mathf.Deg2Rad), Mathf.Sin(-turned * Mathf.Deg2Rad), 0f) * 100f, wheel.name));
				EngineLoop.Step();
			}
			Input.SetMouseButton(0, false);
			UICamera.Notify(wheel, "OnPress", false);
			EngineLoop.Step();
		}

		/// <summary>Taps an item of the shop where it is drawn and turns the gachapon all the way: the item bought is shown on the preview board.</summary>
		public static void Buy(Spaceship spaceship, SpaceshipShopItem item)
		{
			AppScreen.Tap(item);
			EngineLoop.Run(1f);
			Turn(spaceship.GetGachapon(), 271 * 45f);
			EngineLoop.Run(1f);
		}

		/// <summary>Waits for a gift box to show and play in, taps it where it is drawn and lets it play open.</summary>
		public static void OpenBox(SpaceshipGiftBox box)
		{
			EngineLoop.RunUntil(() => box.gameObject.activeInHierarchy, 5f);
			EngineLoop.Run(1f);
			AppScreen.Tap(box);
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
