using System.Collections.Generic;
using Galrevia.GameServer;
using Galrevia.Player;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class UserInformationWindowTests
	{
		/// <summary>A system box of the scene (it slides into place): its four subsystem buttons, sign-up gift boxes and free-play marks.</summary>
		static SubsystemSelectModifier SystemBox()
		{
			SubsystemSelectModifier box = SceneBuilder.Create<SubsystemSelectModifier>("SystemBoxPrefab");
			box.gameObject.AddComponent<UIWidget>();
			box.gameObject.AddComponent<UIDragScrollView>();
			box.gameObject.AddComponent<TweenPosition>();
			box.subsystemButtonList = new SubsystemSelect[4];
			box.signUpGiftBoxList = new GiftBoxClick[4];
			box.objectFreeIndicatorBack = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				// Their window is the one the screen hands them.
				box.subsystemButtonList[i] = new GameObject("Subsystem" + i).AddComponent<SubsystemSelect>();
				box.subsystemButtonList[i].gameObject.AddComponent<UI2DSprite>();
				box.subsystemButtonList[i].dragScrollView = box.subsystemButtonList[i].gameObject.AddComponent<UIDragScrollView>();
				box.signUpGiftBoxList[i] = new GameObject("GiftBox" + i).AddComponent<GiftBoxClick>();
				box.signUpGiftBoxList[i].gameObject.AddComponent<UIDragScrollView>();
				box.objectFreeIndicatorBack[i] = new GameObject("Free" + i);
			}
			box.gameObject.SetActive(false);
			return box;
		}

		/// <summary>The planet display's art, work-in-progress marks, star and difficulty circles, as its scene holds them.</summary>
		static void PlanetDisplay(PlanetDisplayAndSelect planets)
		{
			planets.planetSpriteList = new[] { new Sprite() };
			planets.planetList = new PlanetListing[0];
			planets.spriteWIP = new[] { new GameObject("WIP0"), new GameObject("WIP1") };
			planets.spriteStarSelectBack = new UI2DSprite[5];
			planets.spriteStarSelectBackBtm = new UI2DSprite[5];
			planets.spriteCircleDifficulty = new UI2DSprite[5];
			for (int circle = 0; circle < 5; circle++)
				planets.spriteCircleDifficulty[circle] = new GameObject("Difficulty" + circle).AddComponent<UI2DSprite>();
			planets.planetPrefab.sRenderer = planets.planetPrefab.gameObject.AddComponent<SpriteRenderer>();
		}

		/// <summary>The planet selection scene's window with its system box, planet display and the game's planet listings.</summary>
		public static UserInformationWindow Open(PlanetListing[] planetListings)
		{
			UserInformationWindow window = SceneBuilder.Create<UserInformationWindow>();
			SceneTweens.Give(window);
			SceneTweens.On(Scene.Get<GameObject>(window, "panelIntroduction"));
			Scene.Set(window, "systemBoxGradeColor", new Color[7]);
			window.systemBoxPrefab = new[] { null, SystemBox() };
			window.planetList = planetListings;
			PlanetDisplay(window.planetManager);
			EngineLoop.Run(3f);
			return window;
		}

		static string Shown(UserInformationWindow window, string label)
		{
			return Scene.Get<UILabel>(window, label).text;
		}

		[Fact]
		public void UserInformationShowsTheProfileTheGradesTopicsKeepsASettingAndSavesAClassCodeAfterTwoWrongOnes()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				Student student = SignedIn.Student(server, "Ana", "1", 300);
				student.Nickname1 = "Brave";
				student.Nickname2 = "Aki";
				HubScene.PostResult("110", true, 2);
				UserInformationWindow window = Open(new PlanetListing[0]);
				Assert.Equal(new[] { "Ana", "Brave Aki", "GRADE 1", "2", "350" },
					new[] { Shown(window, "labelUserName"), Shown(window, "labelUserInfo1"), Shown(window, "labelUserInfo2"), Shown(window, "labelUserInfo3"), Shown(window, "labelUserInfo4") });
				// Grades: the student's grade lists its system of the map; grade 2 has none.
				UIPanel systems = Scene.Get<UIPanel>(window, "systemBoxScrollViewPanel");
				Assert.Equal("Grade 1", systems.transform.Find("SystemBox0").GetComponent<SubsystemSelectModifier>().labelSystemName.text);
				window.CreateTopicListGrade2();
				Assert.False(systems.transform.Find("SystemBox0").gameObject.activeSelf);

				// A setting: the pre/post test is switched on for this student and kept.
				window.TogglePrePost();
				Assert.Equal(1, PlayerPrefs.GetInt(student.ParentId + " PrePostToggleBool"));

				window.inputClassCode.value = " ";
				window.ClassQuizSubmit();
				Assert.Equal("Please put in your class code to continue.", window.labelWindowMessageBody.text);
				window.inputClassCode.value = "CLS";
				window.ClassQuizSubmit();
				EngineLoop.Run(1f);
				Assert.Equal("Please put in a valid class code to continue.", window.labelWindowMessageBody.text);
				window.inputClassCode.value = "CLS042";
				window.ClassQuizSubmit();
				EngineLoop.Run(1f);
				Assert.Equal("You've successfully joined the class", window.labelWindowMessageBody.text);
				Assert.Equal("CLS042", student.ClassCode);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}
	}
}
