using System.Collections.Generic;
using Galrevia.GameServer;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class SpaceshipTests
	{
		[Fact]
		public void AFloorBoughtWithItsFirstItemAndItemsOfTwoGroupsPlacedThereAreSavedAndShownOnTheNextVisitAndAGateWithoutEnoughCoinsStops()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				server.Store.AnnouncementVersion = null;
				Student student = SignedIn.Student(server, "Ana", "1", 700);
				HubScene.Regular(student);
				Spaceship spaceship = SpaceshipScene.Open();
				CoinRewardSystem system = Object.FindObjectOfType<CoinRewardSystem>();
				List<SpaceshipFloor> floors = Scene.Get<List<SpaceshipFloor>>(spaceship, "floorList");
				Assert.Equal("700", Scene.Get<UILabel>(system, "playerCoinLabel").text);
				AppScreen.Tap(Object.FindObjectOfType<SpaceshipIntroduction>().GetComponent<UIButton>());
				EngineLoop.Step();
				Assert.Null(Object.FindObjectOfType<SpaceshipIntroduction>());

				// The gate: zoom in (the back button stays on the screen), focus the first floor and turn its wheel until the bar is
				// full. The floor comes with its first item, shown once its gift box is opened.
				AppScreen.Tap(Scene.Get<BoxCollider2D>(spaceship, "zoomInCollider"));
				EngineLoop.Run(1f);
				GameScene.AssertDrawn(Scene.Get<UIButton>(spaceship, "backButton").gameObject);
				AppScreen.Tap(Scene.Get<Collider2D>(floors[0].GetGate(), "gateCollider"));
				EngineLoop.Run(1f);
				SpaceshipScene.Turn(floors[0].GetGate(), 500 * 45f);
				EngineLoop.Run(1f);
				Assert.Equal(new[] { "1" }, student.UnlockedFloors);
				Assert.Equal(new[] { "1" }, student.SelectedItems["1"]);
				Assert.Equal("200", Scene.Get<UILabel>(system, "playerCoinLabel").text);
				SpaceshipGiftBox[] boxes = Scene.Get<SpaceshipGiftBox[]>(floors[0], "giftBoxes");
				Assert.Equal(new[] { -1, -1, -1, -1 }, SpaceshipScene.Shown(floors[0]));
				SpaceshipScene.OpenBox(boxes[0]);
				Assert.Equal(Spaceship.TransitionModes.ZOOM_IN, spaceship.GetCurrentTransitionMode());
				Assert.Equal(new[] { 0, -1, -1, -1 }, SpaceshipScene.Shown(floors[0]));

				// The shop: the first item is there, placed; a bought item is previewed, then placed at once in its group's
				// place, or in a new gift box for a group that had none.
				AppScreen.Tap(Scene.Get<GameObject>(floors[0], "editButtonObject").transform);
				EngineLoop.Run(1f);
				SpaceshipShop shop = Scene.Get<SpaceshipShop>(spaceship, "itemShop");
				Assert.True(shop.shopItems[0].GetIsSelected());
				SpaceshipItemPreviewBoard preview = spaceship.GetItemPreviewBoard();
				SpaceshipScene.Buy(spaceship, shop.shopItems[3]);
				Assert.Equal("Item 4", Scene.Get<UILabel>(preview, "nameLabel").text);
				Assert.Same(shop.shopItems[3].itemImage, Scene.Get<UI2DSprite>(preview, "imageUiSprite").sprite2D);
				SpaceshipScene.PressBack();
				Assert.Equal(Spaceship.TransitionModes.FLOOR_SELECTED, spaceship.GetCurrentTransitionMode());
				AppScreen.Tap(preview.gameObject, nameof(SpaceshipItemPreviewBoard.ClickToClose));
				EngineLoop.Run(1f);
				Assert.Equal(new[] { 3, -1, -1, -1 }, SpaceshipScene.Shown(floors[0]));
				SpaceshipScene.Buy(spaceship, shop.shopItems[9]);
				AppScreen.Tap(preview.gameObject, nameof(SpaceshipItemPreviewBoard.ClickToClose));
				EngineLoop.Run(1f);
				Assert.True(boxes[2].gameObject.activeSelf);
				Assert.False(boxes[1].gameObject.activeSelf);
				SpaceshipScene.OpenBox(boxes[2]);
				Assert.Equal(new[] { 3, -1, 1, -1 }, SpaceshipScene.Shown(floors[0]));
				Assert.Equal(new[] { "1", "4", "10" }, student.UnlockedItems);
				Assert.Equal(0, student.Coins);

				// No coins left: the gachapon is refused with a message; once it is closed, Back takes the gachapon away
				// and again closes the shop, which saves the floor's placed items.
				AppScreen.Tap(shop.shopItems[12]);
				EngineLoop.Run(1f);
				Assert.Equal(new[] { "Whoops!", "Not enough coins! Play games to get more coins!" }, AppScreen.LastMessageBox());
				AppScreen.Tap(Scene.Get<UIButton[]>(Object.FindObjectOfType<GameMessageBox>(), "buttonList")[0]);
				AppScreen.Tap(Scene.Get<UIButton>(spaceship, "backButton"));
				EngineLoop.Run(1f);
				Assert.Equal(Spaceship.TransitionModes.FLOOR_SELECTED, spaceship.GetCurrentTransitionMode());
				SpaceshipScene.PressBack();
				EngineLoop.Run(2f);
				Assert.Equal(new[] { "4", "10" }, student.SelectedItems["1"]);
				Assert.Equal(Spaceship.TransitionModes.ZOOM_IN, spaceship.GetCurrentTransitionMode());

				// The second floor's gate turns only as far as the coins go: it stops there with a message, the floor locked.
				AppScreen.Tap(Scene.Get<Collider2D>(floors[1].GetGate(), "gateCollider"));
				EngineLoop.Run(1f);
				SpaceshipScene.Turn(floors[1].GetGate(), 360f);
				EngineLoop.Run(1f);
				Assert.Equal(new[] { "Whoops!", "Not enough coins! Play games to get more coins!" }, AppScreen.LastMessageBox());
				Assert.False(floors[1].GetIsUnlocked());
				Assert.Equal(new[] { "1" }, student.UnlockedFloors);
				AppScreen.Tap(Scene.Get<UIButton[]>(Object.FindObjectOfType<GameMessageBox>(), "buttonList")[0]);
				EngineLoop.Step();

				// Back steps out of the floor and the ship to the planet menu; the next visit shows the placed items, and
				// Back leaves at once.
				string loaded = null;
				UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
				for (int press = 0; press < 3; press++)
				{
					SpaceshipScene.PressBack();
					EngineLoop.Run(1f);
				}
				Assert.Equal("PlanetSelectionMenuV3.1", loaded);
				loaded = null;
				spaceship = SpaceshipScene.Open();
				Assert.Equal(new[] { 3, -1, 1, -1 }, SpaceshipScene.Shown(Scene.Get<List<SpaceshipFloor>>(spaceship, "floorList")[0]));
				SpaceshipScene.PressBack();
				EngineLoop.Run(1f);
				Assert.Equal("PlanetSelectionMenuV3.1", loaded);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}
	}
}
