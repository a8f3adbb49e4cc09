using System.Reflection;
using UnityEngine;

namespace Galrevia.Tests.Support
{
	/// <summary>A fresh engine, no input held and empty preferences for each test, as a new launch of the app.</summary>
	public static class Scene
	{
		public static void Fresh()
		{
			EngineLoop.Reset();
			// The input a test left (a release at some frame) would come again when the new engine reaches that frame.
			Input.ResetStandIn();
			PlayerPrefs.DeleteAll();
		}

		/// <summary>Reads or writes a field the way a scene's serialized data would.</summary>
		public static T Get<T>(object owner, string field)
		{
			return (T)Find(owner, field).GetValue(owner);
		}

		public static void Set(object owner, string field, object value)
		{
			Find(owner, field).SetValue(owner, value);
		}

		static FieldInfo Find(object owner, string field)
		{
			for (System.Type type = owner.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
				if (info != null)
					return info;
			}
			throw new System.MissingFieldException(owner.GetType().Name, field);
		}
	}
}
