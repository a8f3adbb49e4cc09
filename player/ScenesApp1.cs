using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Galrevia.Player
{
	/// <summary>
	/// What the scenes of the app's login, account and parent screens hold beyond the generic wiring and what their
	/// code looks up: the values the scene sets on them.
	/// </summary>
	public static partial class SceneBuilder
	{
		static readonly bool ScenesApp1 =
			// The student/parent switch turns its pivot half round.
			AddScene(typeof(LoginManagerGeneral), login =>
			{
				TweenRotation turn = ((GameObject)FindField(typeof(LoginManagerGeneral), "pivot").GetValue(login)).AddComponent<TweenRotation>();
				turn.to = new Vector3(0f, 180f, 0f);
				turn.enabled = false;
				// The debug panel shows once the developer console's password is right.
				((LoginManagerGeneral)login).DebugPanel.SetActive(false);
			})
			// The message panel, hidden until shown, with an icon per category (in the order of Category).
			&& AddScene(typeof(PanelGeneralMessageScript), panel =>
			{
				List<GameObject> icons = new List<GameObject>();
				foreach (string category in Enum.GetNames(typeof(PanelGeneralMessageScript.Category)))
					icons.Add(Child("Icon_" + category, panel.transform).gameObject);
				FindField(typeof(PanelGeneralMessageScript), "iconTypes").SetValue(panel, icons.ToArray());
				panel.gameObject.SetActive(false);
			})
			// The sign-up pages, one a step.
			&& AddScene(typeof(LoginManagerStudent), login => Pages(login, "ParentEmail", "Name", "AgeGrade", "Country"))
			&& AddScene(typeof(ProfileLogin), component =>
			{
				ProfileLogin screen = (ProfileLogin)component;
				Pages(screen, "ParentEmail", "Name", "AgeGrade", "Country");
				// The profile tiles are cloned into the scroll view from the tile prefab, a button.
				GameObject scrollView = (GameObject)FindField(typeof(ProfileLogin), "ProfileScrollView").GetValue(screen);
				if (scrollView.GetComponent<UIScrollView>() == null)
					scrollView.AddComponent<UIScrollView>();
				FieldInfo prefab = FindField(typeof(ProfileLogin), "ProfilePrefab");
				Profile tile = (Profile)prefab.GetValue(screen) ?? (Profile)Create(typeof(Profile), "ProfilePrefab", screen.transform, new List<Component> { screen });
				prefab.SetValue(screen, tile);
				Add(tile.gameObject, typeof(UIButton));
				Prefab(tile.gameObject, screen.transform);
				// The language panel's back button follows its anchor.
				GameObject back = (GameObject)FindField(typeof(ProfileLogin), "BtnLanguageBack").GetValue(screen);
				AnchorFollower follower = back.GetComponent<AnchorFollower>() ?? back.AddComponent<AnchorFollower>();
				follower.anchor = follower.anchor ?? Child("LanguageBackAnchor", screen.transform);
			})
			// Four slots of its own: the three profiles and the selected one, each telling its manager its number.
			&& AddScene(typeof(SappLogin), component =>
			{
				SappLogin sapp = (SappLogin)component;
				foreach (string slot in new[] { "profile1", "profile2", "profile3", "selectedprofile" })
				{
					SappProfile profile = (SappProfile)Create(typeof(SappProfile), slot, sapp.transform, new List<Component> { sapp });
					// Unity's serializer also fills the nested serializable avatar of the slot's details.
					profile.profiledetails.avatar = new ParentProfileResponse_Data_Profile_Avatar();
					profile.profilenum = slot == "selectedprofile" ? 0 : slot[7] - '0';
					FindField(typeof(SappLogin), slot).SetValue(sapp, profile);
				}
				// The terms and marketing ticks start unticked.
				sapp.Tick1.SetActive(false);
				sapp.Tick2.SetActive(false);
			})
			// The pupils' demo login: its PIN keypad; the success panel shows on a right PIN.
			&& AddScene(typeof(KidLogin), component =>
			{
				KidLogin kids = (KidLogin)component;
				Keypad(kids.transform);
				kids.successpanel.SetActive(false);
			})
			&& AddScene(typeof(LoginManagerParent), login => Pages(login, "Country", "Name", "Email", "Password"));

		/// <summary>The screen's sign-up pages, in their order.</summary>
		static void Pages(Component screen, params string[] names)
		{
			List<GameObject> pages = new List<GameObject>();
			foreach (string name in names)
				pages.Add(Child(name, screen.transform).gameObject);
			FindField(screen.GetType(), "pages").SetValue(screen, pages.ToArray());
		}

		/// <summary>A prefab the screen clones: kept under an inactive holder, so that only its clones wake.</summary>
		static void Prefab(GameObject prefab, Transform screen)
		{
			Transform prefabs = screen.Find("Prefabs") ?? Child("Prefabs", screen);
			prefabs.gameObject.SetActive(false);
			prefab.transform.SetParent(prefabs, false);
		}

		/// <summary>A PIN keypad: the keys Key, Key (1) ... Key (8), which the demo logins read by name.</summary>
		static void Keypad(Transform screen)
		{
			Transform keypad = Child("Keypad", screen);
			Child("Key", keypad);
			for (int i = 1; i <= 8; i++)
				Child("Key (" + i + ")", keypad);
		}
	}
}
