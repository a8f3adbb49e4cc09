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
		public void TurningAFloorsGateUnlocksItAndTheGachaponAnItemWithCoinsOnTheServerAndAGateWithoutEnoughCoinsStops()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				server.Store.AnnouncementVersion = null;
				Student student = SignedIn.Student(server, "Ana", "1", 650);
				Spaceship spaceship = SpaceshipScene.Open();
				CoinRewardSystem system = Object.FindObjectOfType<CoinRewardSystem>();
				List<SpaceshipFloor> floors = Scene.Get<List<SpaceshipFloor>>(spaceship, "floorList");
				Assert.Equal("650", Scene.Get<UILabel>(system, "playerCoinLabel").text);
				Assert.False(floors[0].GetIsUnlocked());

				// The gate: zoom in, focus the first floor and turn its wheel until the bar is full.
				spaceship.ClickToZoomIn();
				EngineLoop.Run(1f);
				floors[0].Focus();
				EngineLoop.Run(1f);
				Assert.Equal(Spaceship.TransitionModes.FLOOR_FOCUSED, spaceship.GetCurrentTransitionMode());
				SpaceshipScene.Turn(floors[0].GetGate(), 500 * 45f);
				EngineLoop.Run(1f);
				Assert.Equal(new[] { "1" }, student.UnlockedFloors);
				Assert.Equal(150, student.Coins);
				Assert.Equal("150", Scene.Get<UILabel>(system, "playerCoinLabel").text);
				Assert.True(Scene.Get<GameObject>(floors[0], "floorObjectContainer").activeSelf);
				// The gate's open animation ends, the first gift box appears and the view backs out of the floor.
				floors[0].GetGate().OnGateOpeningComplete();
				Scene.Get<SpaceshipGiftBox[]>(floors[0], "giftBoxes")[0].OnShowingBoxComplete();
				EngineLoop.Run(1f);
				Assert.False(floors[0].GetGate().gameObject.activeSelf);
				Assert.Equal(Spaceship.TransitionModes.ZOOM_IN, spaceship.GetCurrentTransitionMode());

				// The shop of the floor: a locked item is bought by turning the gachapon's twister.
				floors[0].ClickToSelectFloor();
				EngineLoop.Run(1f);
				SpaceshipShop shop = Scene.Get<SpaceshipShop>(spaceship, "itemShop");
				Assert.True(shop.shopItems[15].gameObject.activeSelf);
				Assert.True(shop.shopItems[1].GetIsLocked());
				shop.shopItems[1].ClickToSelect();
				EngineLoop.Run(1f);
				Assert.Equal("100", Scene.Get<UILabel>(spaceship.GetGachapon(), "priceLabel").text);
				SpaceshipScene.Turn(spaceship.GetGachapon(), 271 * 45f);
				EngineLoop.Run(1f);
				Assert.Equal(new[] { "2" }, student.UnlockedItems);
				Assert.Equal(50, student.Coins);
				Assert.False(shop.shopItems[1].GetIsLocked());
				Assert.True(shop.shopItems[1].GetIsSelected());
				Assert.Equal("50", Scene.Get<UILabel>(system, "playerCoinLabel").text);

				// The item preview board: while it shows, the back key is held off; closed, it backs out of the shop,
				// which saves the floor's chosen item on the server.
				SpaceshipItemPreviewBoard preview = spaceship.GetItemPreviewBoard();
				preview.Show("Item 2", new Sprite());
				Assert.Equal("Item 2", Scene.Get<UILabel>(preview, "nameLabel").text);
				SpaceshipScene.PressBack();
				Assert.Equal(Spaceship.TransitionModes.FLOOR_SELECTED, spaceship.GetCurrentTransitionMode());
				preview.ClickToClose();
				EngineLoop.Run(1f);
				Assert.False(preview.GetIsShowing());
				Assert.False(Scene.Get<GameObject>(preview, "darkLayerObject").activeSelf);
				SpaceshipScene.PressBack();
				EngineLoop.Run(2f);
				Assert.Equal(new[] { "2" }, student.SelectedItems["1"]);
				Assert.Equal(Spaceship.TransitionModes.ZOOM_IN, spaceship.GetCurrentTransitionMode());

				// The second floor's gate turns only as far as 50 coins go: it stops there with a message, and the floor stays locked.
				floors[1].Focus();
				EngineLoop.Run(1f);
				SpaceshipScene.Turn(floors[1].GetGate(), 500 * 45f);
				EngineLoop.Run(1f);
				Assert.Equal("Not enough coins! Play games to get more coins!", Object.FindObjectOfType<GameMessageBox>().GetMessageLabel().text);
				Assert.False(floors[1].GetIsUnlocked());
				Assert.Equal(new[] { "1" }, student.UnlockedFloors);
				Assert.Equal(50, student.Coins);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}
	}
}
