using Galrevia.GameServer;
using Galrevia.Player;
using Galrevia.Tests.Support;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class PurchaseTests
	{
		[Fact]
		public void TheStoreAnswersUnpaidAndAnOwnedProductsReceiptIsRefusedSoThePlayerStaysBasic()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				server.Store.Parents.Add(new Parent { Id = "p1", Name = "Rae", Email = "rae@example.com", Password = "secret9", Role = "parent", Token = "token-rae" });
				SignedIn.Student(server, "Rio", "2");
				SappEngineRoom room = (SappEngineRoom)SceneBuilder.OpenScreen(typeof(SappEngineRoom));
				EngineLoop.Run(0.5f);

				// The parent signs in on the screen, typing where the fields are drawn: a wrong password keeps no token.
				GameObject panel = room.PanelParentConfirmation.gameObject;
				AppScreen.Type(room.ParentLoginEmail, "rae@example.com");
				AppScreen.Type(room.ParentLoginPassword, "wrong");
				AppScreen.Tap(panel.transform.Find("LoginButton").gameObject);
				EngineLoop.Run(2f);
				Assert.False(PlayerPrefs.HasKey("LoginAccessToken"));
				AppScreen.Type(room.ParentLoginPassword, "secret9");
				AppScreen.Tap(panel.transform.Find("LoginButton").gameObject);
				EngineLoop.Run(2f);
				Assert.Equal("token-rae", PlayerPrefs.GetString("LoginAccessToken"));

				// The store answers unpaid: the purchase does not go through and no receipt is posted.
				GameObject subscribe = panel.transform.Find("SubscribeButton").gameObject;
				AppScreen.Tap(subscribe);
				EngineLoop.Run(3f);
				Assert.Equal("", room.ParentLoginPassword.value);
				Assert.Equal("Purchase Failed", AppScreen.LastMessageBox()[0]);
				Assert.DoesNotContain(server.Store.Requests, r => r.Contains("google-receipt"));
				// Its box's OK puts it away.
				AppScreen.Tap(Scene.Get<UIButton[]>(Object.FindObjectOfType<GameMessageBox>(), "buttonList")[0]);
				EngineLoop.RunFrames(1);
				Assert.False(GameMessageBox.HasMessageBox());

				// Only the test's own call makes the product owned; its receipt is then refused by the server.
				try
				{
					UnityPurchasing.SimulateOwnedProduct(B2C_IAP_DATA.YEARLY_PRODUCT_ID, "{\"Payload\":\"receipt-1\"}");
					AppScreen.Tap(subscribe);
					EngineLoop.Run(5f);
					Assert.Contains(server.Store.Requests, r => r.EndsWith("subscription/validation/google-receipt"));
					Assert.Contains(server.Store.Errors, e => e.Fields["error_message"].Contains("The receipt is not valid."));
				}
				finally
				{
					UnityPurchasing.ClearSimulatedProducts();
				}
			}
		}
	}
}
