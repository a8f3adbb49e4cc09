using System.Reflection;
using UnityEngine;

namespace Galrevia.Tests.Support
{
	/// <summary>The tweens a scene gives a screen's fields typed as NGUI's abstract UITweener (the builder leaves those empty).</summary>
	public static class SceneTweens
	{
		public static void Give(Component screen)
		{
			foreach (FieldInfo field in screen.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (field.FieldType == typeof(UITweener) && field.GetValue(screen) as UITweener == null)
					field.SetValue(screen, new GameObject(field.Name).AddComponent<TweenScale>());
		}

		/// <summary>Gives the object a tween, for a screen that gets its UITweener.</summary>
		public static void On(GameObject holder)
		{
			holder.AddComponent<TweenScale>();
		}
	}
}
