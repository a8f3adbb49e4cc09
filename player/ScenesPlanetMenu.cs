using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Galrevia.Player
{
	/// <summary>
	/// What the planet menu holds beyond PlanetWindow's parts and the listings' Number Bridge and Mega Builder: the window's
	/// parts shown later (the table of contents' buttons) and the game planets the server's map lists.
	/// </summary>
	public static partial class SceneBuilder
	{
		/// <summary>The V4 planet menu's pop-up boxes (practice mode's description and notice, the failed connection's, the collected coins' and
		/// the normal mode's), each a box of its own, and its claim-coin and reconnect buttons, hidden until its code shows one.</summary>
		static readonly bool ScenesPlanetMenuV4 = AddScene(typeof(PlanetSelectionMenuV4), menu =>
		{
			foreach (FieldInfo field in typeof(PlanetSelectionMenuV4).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(field => field.FieldType == typeof(PopUpMessageBox)
				|| field.Name == "claimCoinButton" || field.Name == "reconnectButton"))
				((Component)field.GetValue(menu)).gameObject.SetActive(false);
		});

		/// <summary>The game classes of the game's code (no base class), by the planet id each is played on.</summary>
		static ILookup<string, Type> gamesByPlanet;

		/// <summary>
		/// The planet window's parts besides PlanetWindow's, each drawn at a button's size where the window shows it: on the table
		/// of contents (its buttons' holder, which its code shows with it), its close button at its right below its type toggles
		/// (clear of the system boxes' row), tapped to HideTableOfContents, and its page arrows at its lower corners, tapped to
		/// TableOfContentsSwitchPageLeft and TableOfContentsSwitchPageRight; its pages, drawn over its middle in front of the
		/// planets (behind the scroll view the code moves), held (TableOfContentsDragOn) and let go (TableOfContentsDragOff). The
		/// profile's, the tray's, the multiplayer pop-up's and the practice mode's buttons below.
		/// </summary>
		static void PlanetWindowParts(UserInformationWindow window)
		{
			GameObject contents = window.panelTableOfContentsButton;
			contents.transform.SetParent(window.panelTableOfContents.transform, false);
			TappedButton(contents, nameof(UserInformationWindow.HideTableOfContents), new Vector3(800f, -230f, 0f), window, nameof(UserInformationWindow.HideTableOfContents));
			string[] pages = { nameof(UserInformationWindow.TableOfContentsSwitchPageLeft), nameof(UserInformationWindow.TableOfContentsSwitchPageRight) };
			for (int i = 0; i < pages.Length; i++)
				TappedButton(contents, pages[i], new Vector3(1600f * i - 800f, -420f, 0f), window, pages[i]);
			GameObject scroll = Child("Pages", window.panelTableOfContents.transform).gameObject;
			DrawnTappable(scroll, 1200, 600);
			scroll.transform.localPosition = new Vector3(0f, 0f, -1f);
			UIEventTrigger held = scroll.AddComponent<UIEventTrigger>();
			held.onPress.Add(new EventDelegate(window, nameof(UserInformationWindow.TableOfContentsDragOn)));
			held.onRelease.Add(new EventDelegate(window, nameof(UserInformationWindow.TableOfContentsDragOff)));
			// The profile's two windows, unpaid and paid, show with the user window (their code picks the one for an unpaid profile or a paid one,
			// the paid one hidden until it shows it), in front of the planets: the unpaid one holds in a row above its middle the link-profile
			// button (ClickToLogInToLinkProfile),
			// the subscription's (ClickToPurchaseSubscription) and its terms and pricing's (ShowSubscriptionMoreInfo); those stand in
			// front of it, their privacy policy's (ViewPrivacyPolicy) and terms of use's (ViewTermsOfUse) buttons below their
			// middle and their close button at their upper right (HideSubscriptionMoreInfo). The user window's close button at its
			// upper right below the top bar, in front of the screen's parts, tapped to HideUserFeatures.
			window.windowUserFeatures = new[] { "Unpaid", "Paid" }.Select(profile => Child(profile + "Features", window.panelUserFeatures.transform).gameObject).ToArray();
			foreach (GameObject features in window.windowUserFeatures)
				features.transform.localPosition = new Vector3(0f, 0f, -1f);
			window.windowUserFeatures[1].SetActive(false);
			string[] unpaid = { nameof(UserInformationWindow.ClickToLogInToLinkProfile), nameof(UserInformationWindow.ClickToPurchaseSubscription),
				nameof(UserInformationWindow.ShowSubscriptionMoreInfo) };
			for (int i = 0; i < unpaid.Length; i++)
				TappedButton(window.windowUserFeatures[0], unpaid[i], new Vector3(400f * i - 400f, 100f, 0f), window, unpaid[i]);
			TappedButton(window.panelUserFeatures, nameof(UserInformationWindow.HideUserFeatures), new Vector3(700f, 400f, -1f), window, nameof(UserInformationWindow.HideUserFeatures));
			Window(window, window.panelUserTermsAndPricingInfo, -2f, null, nameof(UserInformationWindow.ViewPrivacyPolicy), nameof(UserInformationWindow.ViewTermsOfUse));
			TappedButton(window.panelUserTermsAndPricingInfo, nameof(UserInformationWindow.HideSubscriptionMoreInfo), new Vector3(700f, 400f, 0f), window,
				nameof(UserInformationWindow.HideSubscriptionMoreInfo));
			// The tray's sign-up button at the top's middle, tapped to ShowSignUpPanel, and the sign-up form's close button at its upper
			// right below the top bar, in front of the screen's parts, tapped to ClickToClose (the sign-up and log-in forms hidden until
			// shown, and the older sign-up form, which no code shows); the multiplayer pop-up, which grows by its scale
			// tween (shown to a student the first time), holds its button left of the planets, in front of them, tapped to
			// SceneTransferButtonMultiplayer.
			TappedAt(window.panelButtonTraySignUpButtonObject, new Vector3(0f, 470f, 0f), window, nameof(UserInformationWindow.ShowSignUpPanel));
			TappedButton(window.signUpFormRef.gameObject, nameof(SignUpForm.ClickToClose), new Vector3(700f, 300f, -1f), window.signUpFormRef, nameof(SignUpForm.ClickToClose));
			window.signUpFormRef.gameObject.SetActive(false);
			window.logInFormRef.gameObject.SetActive(false);
			window.submissionFormSignUp.gameObject.SetActive(false);
			window.tweenerMultiplayerPopup = Child("MultiplayerPopUp", window.transform).gameObject.AddComponent<TweenScale>();
			TappedButton(window.tweenerMultiplayerPopup.gameObject, nameof(UserInformationWindow.SceneTransferButtonMultiplayer), new Vector3(-600f, -100f, -1f), window,
				nameof(UserInformationWindow.SceneTransferButtonMultiplayer));
			// Practice mode's information button above the reconnect button (shown with it), tapped to ClickToShowPracticeModeInformation.
			// The pop-up boxes of the practice mode's description and of its reconnection are boxes of their own, hidden until shown,
			// each growing in its base in front of the screen's parts with its close button at its upper right (Close); the
			// reconnection's holds its reconnect button below its middle (ClickToReconnectToInternetInPracticeMode).
			TappedButton(Get<UIButton>(window, "reconnectButton").gameObject, nameof(UserInformationWindow.ClickToShowPracticeModeInformation), new Vector3(0f, 150f, 0f), window,
				nameof(UserInformationWindow.ClickToShowPracticeModeInformation));
			foreach (string popUp in new[] { nameof(UserInformationWindow.PanelPracticeModeDescription), "panelEnterNormalModePopUp" })
			{
				PopUpMessageBox box = (PopUpMessageBox)Create(typeof(PopUpMessageBox), popUp, window.transform, new List<Component>());
				box.gameObject.SetActive(false);
				Put(window, popUp, box);
				GameObject boxBase = Get<GameObject>(box, "panelBase");
				TappedButton(boxBase, nameof(PopUpMessageBox.Close), new Vector3(600f, 300f, -2f), box, nameof(PopUpMessageBox.Close));
				if (popUp != nameof(UserInformationWindow.PanelPracticeModeDescription))
					TappedButton(boxBase, nameof(UserInformationWindow.ClickToReconnectToInternetInPracticeMode), new Vector3(0f, -200f, -2f), window,
						nameof(UserInformationWindow.ClickToReconnectToInternetInPracticeMode));
			}
			PrePostTestWindows(window);
		}

		/// <summary>The pre/post test's windows, each hidden until its code shows it, in front of the planets, with its button below
		/// its middle: the pre-test's begin button, tapped to BeginPreTest, and its finish window's, tapped to EndPreTest; the
		/// post-test's begin button, tapped to BeginPostTest, and its finish window's, tapped to EndPostTest. A finish window's
		/// button also closes it (the End handlers only mark the test done).</summary>
		static void PrePostTestWindows(UserInformationWindow window)
		{
			foreach ((IndividualWindow shown, string handler) in new[] { (window.panelPreTest, nameof(UserInformationWindow.BeginPreTest)),
				(window.panelPreTestFinish, nameof(UserInformationWindow.EndPreTest)), (window.panelPostTest, nameof(UserInformationWindow.BeginPostTest)),
				(window.panelPostTestFinish, nameof(UserInformationWindow.EndPostTest)) })
			{
				shown.transform.localPosition = new Vector3(0f, 0f, -1f);
				GameObject button = TappedButton(shown.gameObject, handler, new Vector3(0f, -200f, 0f), window, handler);
				if (shown == window.panelPreTestFinish || shown == window.panelPostTestFinish)
					Tapped(button, shown, nameof(IndividualWindow.CloseWindow));
			}
		}

		/// <summary>
		/// The system menu's windows and their buttons, each drawn at a button's size where the menu shows it (its code
		/// hides each window at its start and shows it on its button; the records hold three tab pages, the ships' the
		/// three ships it shows in a row, 300 apart, the one before, the chosen one and the one after, and its two use
		/// buttons, a locked ship's and an unlocked one's): along the screen's bottom, beside the enter button, the
		/// records' (PanelRecordsOpen) and the jigsaw pieces' (PanelJigsawPuzzlePiecesOpen) buttons at the left and the
		/// settings' button (PanelSettingsOpen) at the right. Each window stands in front of the map's planets; the
		/// records hold their three tabs along their top (PanelRecordsSwitchTab0 to 2) and their cancel button at the
		/// upper right (PanelRecordsCloseNoShipChange); the ships' tab its arrows either side of the ship
		/// (PanelRecordsChangeShipPrev, PanelRecordsChangeShipNext) and, below it, the use button an unlocked ship
		/// shows (PanelRecordsClose). The jigsaw pieces hold their back button at the upper left
		/// (PanelJigsawPuzzlePiecesClose), their page arrows at the left and right (PanelJigsawPuzzlePiecesPagePrev,
		/// PanelJigsawPuzzlePiecesPageNext) and the puzzle between them, tapped to zoom in and out
		/// (PanelJigsawPuzzlePiecesZoom). The settings hold in a column the name change's
		/// (PanelSettingsNameChangeOpen), the language's (PanelSettingsLanguageSelectionOpen), the reset's
		/// (PanelResetConfirmOpen) and the credits' (GoToCreditsScene) buttons, and their close button at the upper
		/// right (PanelSettingsClose). In front of them the name change holds its name field (Fields) above its OK
		/// (PanelSettingsNameChangeClose) and cancel (PanelSettingsNameChangeCloseNoAlter) buttons; the reset's
		/// confirmation (growing by its scale tween) its yes (PerformGameReset) and no (PanelResetConfirmClose)
		/// buttons; in front of that, the parent gate its answer field above its submit (SubmitParentGateAnswer) and
		/// cancel (ParentGateCancel) buttons. The holder its code puts the language pop-up under (uiRootReference) stands in
		/// front of them all at the screen's scale (switched off: a root of its own scales the pop-up down to the middle
		/// again), so the pop-up's languages and close are drawn where it places them.
		/// </summary>
		static void SystemMenuParts(SystemMenuV4 menu)
		{
			string[] hud = { nameof(SystemMenuV4.PanelRecordsOpen), nameof(SystemMenuV4.PanelJigsawPuzzlePiecesOpen), nameof(SystemMenuV4.PanelSettingsOpen) };
			float[] across = { -750f, -400f, 750f };
			for (int i = 0; i < hud.Length; i++)
				TappedButton(menu.gameObject, hud[i], new Vector3(across[i], -470f, 0f), menu, hud[i]);
			GameObject records = menu.objectPanelPlayerRecords, jigsaw = menu.panelJigsawPuzzlePieces.gameObject, settings = menu.panelSettings.gameObject;
			foreach (GameObject window in new[] { records, jigsaw, settings })
				window.transform.localPosition = new Vector3(0f, 0f, -1f);
			menu.objectPanelPlayerRecordsTab = Enumerable.Range(0, 3).Select(tab => Child("TabPage" + tab, records.transform).gameObject).ToArray();
			menu.objectPanelPlayerRecordsShipType = Enumerable.Range(0, 3).Select(ship => Child("Ship" + ship, menu.objectPanelPlayerRecordsTab[1].transform).gameObject.AddComponent<UI2DSprite>()).ToArray();
			for (int ship = 0; ship < 3; ship++)
				menu.objectPanelPlayerRecordsShipType[ship].transform.localPosition = new Vector3(300f * ship - 300f, 0f, 0f);
			menu.objectPlayerShipUseButton = new[] { Child("ShipLocked", menu.objectPanelPlayerRecordsTab[1].transform).gameObject, Child("UseShip", menu.objectPanelPlayerRecordsTab[1].transform).gameObject };
			for (int tab = 0; tab < 3; tab++)
				TappedButton(records, "Tab" + tab, new Vector3(400f * tab - 600f, 400f, 0f), menu, "PanelRecordsSwitchTab" + tab);
			TappedButton(records, nameof(SystemMenuV4.PanelRecordsCloseNoShipChange), new Vector3(700f, 400f, 0f), menu, nameof(SystemMenuV4.PanelRecordsCloseNoShipChange));
			GameObject ships = menu.objectPanelPlayerRecordsTab[1];
			TappedButton(ships, nameof(SystemMenuV4.PanelRecordsChangeShipPrev), new Vector3(-500f, 0f, 0f), menu, nameof(SystemMenuV4.PanelRecordsChangeShipPrev));
			TappedButton(ships, nameof(SystemMenuV4.PanelRecordsChangeShipNext), new Vector3(500f, 0f, 0f), menu, nameof(SystemMenuV4.PanelRecordsChangeShipNext));
			TappedAt(menu.objectPlayerShipUseButton[1], new Vector3(0f, -300f, 0f), menu, nameof(SystemMenuV4.PanelRecordsClose));
			menu.objectJigsawPuzzleButtonBack.transform.SetParent(jigsaw.transform, false);
			TappedAt(menu.objectJigsawPuzzleButtonBack, new Vector3(-700f, 400f, 0f), menu, nameof(SystemMenuV4.PanelJigsawPuzzlePiecesClose));
			TappedButton(jigsaw, nameof(SystemMenuV4.PanelJigsawPuzzlePiecesPagePrev), new Vector3(-800f, 0f, 0f), menu, nameof(SystemMenuV4.PanelJigsawPuzzlePiecesPagePrev));
			TappedButton(jigsaw, nameof(SystemMenuV4.PanelJigsawPuzzlePiecesPageNext), new Vector3(800f, 0f, 0f), menu, nameof(SystemMenuV4.PanelJigsawPuzzlePiecesPageNext));
			DrawnTappable(TappedButton(jigsaw, "Puzzle", Vector3.zero, menu, nameof(SystemMenuV4.PanelJigsawPuzzlePiecesZoom)), 1000, 600);
			string[] column = { nameof(SystemMenuV4.PanelSettingsNameChangeOpen), nameof(SystemMenuV4.PanelSettingsLanguageSelectionOpen),
				nameof(SystemMenuV4.PanelResetConfirmOpen), nameof(SystemMenuV4.GoToCreditsScene) };
			for (int i = 0; i < column.Length; i++)
				TappedButton(settings, column[i], new Vector3(0f, 250f - 150f * i, 0f), menu, column[i]);
			TappedButton(settings, nameof(SystemMenuV4.PanelSettingsClose), new Vector3(700f, 400f, 0f), menu, nameof(SystemMenuV4.PanelSettingsClose));
			Window(menu, menu.panelSettingsNameChange.gameObject, -2f, nameof(SystemMenuV4.inputSettingsNameChange),
				nameof(SystemMenuV4.PanelSettingsNameChangeClose), nameof(SystemMenuV4.PanelSettingsNameChangeCloseNoAlter));
			menu.tweenerWindowResetConfirm = Child("WindowResetConfirm", menu.transform).gameObject.AddComponent<TweenScale>();
			Window(menu, menu.tweenerWindowResetConfirm.gameObject, -2f, null, nameof(SystemMenuV4.PerformGameReset), nameof(SystemMenuV4.PanelResetConfirmClose));
			Window(menu, menu.objectWindowResetParentGate, -3f, nameof(SystemMenuV4.inputWindowParentGateAnswer),
				nameof(SystemMenuV4.SubmitParentGateAnswer), nameof(SystemMenuV4.ParentGateCancel));
			menu.uiRootReference.enabled = false;
			menu.uiRootReference.transform.localPosition = new Vector3(0f, 0f, -4f);
		}

		/// <summary>A window that stands in front of the one it opens from (nearer the camera by the depth given): its field (if any)
		/// above its middle (Fields) and its two buttons side by side below it, tapped to their handlers.</summary>
		static void Window(MonoBehaviour screen, GameObject window, float z, string field, params string[] buttons)
		{
			window.transform.localPosition = new Vector3(0f, 0f, z);
			if (field != null)
				Fields(screen, window.transform, 100f, field);
			for (int i = 0; i < buttons.Length; i++)
				TappedButton(window, buttons[i], new Vector3(500f * i - 250f, -200f, 0f), screen, buttons[i]);
		}

		/// <summary>
		/// The planets a grade's listing holds besides Number Bridge and Mega Builder: every game planet the server's map lists
		/// (the game bundles questions for it, ids from 100), at the grade the code's own planet table (WebGLPlanetAssetBundle) gives
		/// it, or, for one the table lacks, its bundled questions' grade (its system's hundreds). Each is named, as its scene and
		/// its art, for the game the player opens for it: the planet's normal-mode game (the first by name), or its adaptive-learning
		/// one where it has no other, or the scene that names the planet where no game's class does.
		/// </summary>
		static List<PlanetData> GamePlanetsOfGrade(int grade)
		{
			string bundled = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", "AdaptiveLearningQuestions");
			Dictionary<int, WebGLPlanetInfo> table = (Dictionary<int, WebGLPlanetInfo>)typeof(WebGLPlanetAssetBundle)
				.GetProperty("planetsDict", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			gamesByPlanet = gamesByPlanet ?? typeof(GameSetup).Assembly.GetTypes()
				.Where(type => typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && IsGame(type)).ToLookup(type => PlanetID(type));
			List<PlanetData> planets = new List<PlanetData>();
			foreach (string folder in Directory.Exists(bundled) ? Directory.GetDirectories(bundled).OrderBy(f => f, StringComparer.Ordinal).ToArray() : new string[0])
			{
				int id = int.TryParse(System.IO.Path.GetFileName(folder), out int number) ? number : 0;
				if (id < 100 || id == 110 || id == 107)
					continue;
				int planetGrade = table.TryGetValue(id, out WebGLPlanetInfo info) ? (info.grade == "K" ? 0 : int.Parse(info.grade))
					: (int)JObject.Parse(File.ReadAllText(Directory.GetFiles(folder, "*.json").Min()))["data"]["planet"]["system_id"] / 100;
				Type game = gamesByPlanet[id.ToString()].OrderBy(type => AdaptiveLearning(type)).ThenBy(type => type.Name, StringComparer.Ordinal).FirstOrDefault();
				// A planet whose number no game's class carries is played in the scene whose name carries it (P10_TapOnes_501_AL).
				string scene = game?.Name ?? NamedScenes.Where(named => named.Value.Length == 1 && FindType(named.Value[0]) is Type held && IsGame(held)
					&& PlanetID(held, named.Key) == id.ToString()).Select(named => named.Key).FirstOrDefault();
				if (planetGrade == grade && scene != null)
					planets.Add(new PlanetData { planetID = id, planetSceneName = scene, planetSpriteFileName = scene });
			}
			return planets;
		}
	}
}
