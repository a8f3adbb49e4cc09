using System.Linq;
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

		[Fact]
		public void TheEngineRoomsLinksPlansAdvertAndSalesPageButtonsDoWhatTheirCodeSays()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				SappEngineRoom room = (SappEngineRoom)SceneBuilder.OpenScreen(typeof(SappEngineRoom));
				EngineLoop.Run(0.5f);
				int opened = Application.OpenedURLs.Count;
				AppScreen.Tap(room.transform.Find("TermsButton").gameObject);
				AppScreen.Tap(room.transform.Find("PrivacyButton").gameObject);
				Assert.Equal(new[] { "https://www.mathgame.example/terms", "https://www.mathgame.example/privacy" }, Application.OpenedURLs.Skip(opened));
				// A plan picked shows its tick alone.
				AppScreen.Tap(room.transform.Find("MonthlyButton").gameObject);
				Assert.Equal(new[] { false, true }, new[] { room.SelectYearly.activeSelf, room.SelectMonthly.activeSelf });
				AppScreen.Tap(room.transform.Find("YearlyButton").gameObject);
				Assert.Equal(new[] { true, false }, new[] { room.SelectYearly.activeSelf, room.SelectMonthly.activeSelf });

				// The advertisement's pages dragged across its strip are put back at its start by its reset button.
				Transform strip = room.AdvertisementScrollView.transform;
				GameObject pages = strip.Find("Pages").gameObject;
				Vector3 start = strip.localPosition;
				GameScene.Finger(new Vector2(1200f, 120f), TouchPhase.Began);
				Assert.Same(pages, UICamera.hoveredObject);
				UICamera.currentTouch = new UICamera.MouseOrTouch { pressed = pages, delta = new Vector2(-600f, 0f) };
				UICamera.Notify(pages, "OnPress", true);
				UICamera.Notify(pages, "OnDrag", UICamera.currentTouch.delta);
				GameScene.Finger(new Vector2(600f, 120f), TouchPhase.Ended);
				UICamera.Notify(pages, "OnPress", false);
				UICamera.currentTouch = null;
				Input.SetTouches();
				Assert.Equal(start.x - 600f, strip.localPosition.x, 1);
				AppScreen.Tap(room.Advertisement.transform.Find("ResetButton").gameObject);
				Assert.Equal(start, strip.localPosition);
				// Before the guided tutorial is played, the sales page's button puts the advertisement away.
				AppScreen.Tap(room.transform.Find("SalesPageButton").gameObject);
				Assert.False(room.Advertisement.gameObject.activeSelf);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}
	}
}
