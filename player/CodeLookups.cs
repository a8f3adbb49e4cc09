using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;

namespace Galrevia.Player
{
	/// <summary>
	/// What a controller's own code looks up in its scene, read from its compiled methods (and their coroutines and
	/// lambdas): the component it asks of its own object, of an object a field holds (also through .gameObject,
	/// .transform, a child by index or each element of an array or list), and of the objects it finds by name or tag;
	/// the length an array or list must have where the code reads it at a fixed index; the object a field holds that
	/// the code puts its own object under. The scene builder gives the scenes of the games of group M1 (their own
	/// managers) those, as their scene files hold them.
	/// </summary>
	public static class CodeLookups
	{
		public sealed class Lookup
		{
			public FieldInfo Field;   // the object is the one this field holds, or
			public string Name;       // the object found by this name, or
			public string Tag;        // the object found by this tag;
			public bool Self;         // the owner's own object, or
			public bool Elements;     // (each object of the array the field holds)
			public int Length;        // the array holds at least this many (it is read at a fixed index)
			public bool Varying;      // (it is read at an index the code computes:
			public FieldInfo Index;   //  the one this number field holds, where it is one)
			public bool Parent;       // the owner's own object is put under it (transform.parent = field.transform)
			public List<int> Children = new List<int>();   // then the child at each index of this path;
			public Type Component;    // the component asked of it (null: the object alone).

			public Lookup Child(int index)
			{
				Lookup child = new Lookup { Self = Self, Field = Field, Name = Name, Tag = Tag, Elements = Elements };
				child.Children.AddRange(Children);
				child.Children.Add(index);
				return child;
			}
		}

		static readonly Dictionary<short, OpCode> codes = new Dictionary<short, OpCode>();
		static readonly Dictionary<Type, List<Lookup>> scanned = new Dictionary<Type, List<Lookup>>();

		static CodeLookups()
		{
			foreach (FieldInfo field in typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static))
			{
				OpCode code = (OpCode)field.GetValue(null);
				codes[code.Value] = code;
			}
		}

		/// <summary>The look-ups of a class's own code (its base classes up to MonoBehaviour included).</summary>
		public static List<Lookup> Of(Type type)
		{
			if (scanned.TryGetValue(type, out List<Lookup> found))
				return found;
			found = new List<Lookup>();
			foreach (MethodBase method in Methods(type))
				Scan(method, found);
			scanned[type] = found;
			return found;
		}

		/// <summary>A class's own methods and constructors, with those of its nested classes (coroutines, lambdas) and
		/// of its base classes up to MonoBehaviour.</summary>
		static IEnumerable<MethodBase> Methods(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t.Assembly != typeof(Component).Assembly; t = t.BaseType)
				foreach (MethodBase method in Declared(t))
					yield return method;
		}

		static IEnumerable<MethodBase> Declared(Type type)
		{
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			return type.GetMethods(all).Concat<MethodBase>(type.GetConstructors(all))
				.Concat(type.GetNestedTypes(BindingFlags.NonPublic | BindingFlags.Public).SelectMany(Declared));
		}

		/// <summary>
		/// The steps of a tutorial list read at an index the code computes: from 0 up to the first index the code
		/// skips. A step shown moves the index on, so 0 and 1; then each index the code sets the field it reads at to
		/// (tutorialIndex = 2); one set past a gap (tutorialIndex = 8 on a right answer) ends the tutorial. None for a
		/// list the code makes itself (outside a constructor).
		/// </summary>
		public static int Steps(Type type, Lookup lookup)
		{
			HashSet<int> indexes = new HashSet<int> { 0, 1 };
			foreach (MethodBase method in Methods(type))
			{
				int? constant = null;
				foreach (Instruction instruction in Read(method))
				{
					if (instruction.Code == OpCodes.Stfld && instruction.Member is FieldInfo field)
					{
						if (Same(field, lookup.Field) && !method.IsConstructor)
							return 0;
						if (Same(field, lookup.Index) && constant >= 0)
							indexes.Add(constant.Value);
					}
					constant = instruction.Constant;
				}
			}
			int steps = 0;
			while (indexes.Contains(steps))
				steps++;
			return steps;
		}

		/// <summary>Whether the class's Start adds to the list the field holds: the code fills it itself.</summary>
		public static bool FilledInStart(Type type, FieldInfo list)
		{
			MethodInfo start = type.GetMethod("Start", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			FieldInfo loaded = null;
			foreach (Instruction instruction in start == null ? new Instruction[0] : Read(start))
				if (instruction.Member is FieldInfo field)
					loaded = field;
				else if ((instruction.Member as MethodInfo)?.Name == "Add" && Same(list, loaded))
					return true;
			return false;
		}

		/// <summary>The field holding the object whose children the code makes the list's entries (foreach (Transform step
		/// in tutorial_Objects.transform) list.Add(step.gameObject)), or null.</summary>
		public static FieldInfo ChildrenOf(Type type, FieldInfo list)
		{
			foreach (MethodBase method in Methods(type))
			{
				FieldInfo loaded = null, parent = null;
				bool adding = false;   // the list was loaded after the enumeration began
				foreach (Instruction instruction in Read(method))
				{
					FieldInfo field = instruction.Member as FieldInfo;
					MethodInfo called = instruction.Member as MethodInfo;
					if (adding && called?.Name == "Add")
						return parent;
					if (called?.Name == "GetEnumerator" && loaded != null)
						parent = loaded;
					adding |= parent != null && field != null && Same(field, list);
					loaded = instruction.Code == OpCodes.Ldfld && (field?.FieldType == typeof(GameObject) || field?.FieldType == typeof(Transform)) ? field
						: called?.Name == "get_transform" ? loaded : null;
				}
			}
			return null;
		}

		static bool Same(FieldInfo field, FieldInfo other)
		{
			return other != null && field.MetadataToken == other.MetadataToken && field.Module == other.Module;
		}

		static void Scan(MethodBase method, List<Lookup> found)
		{
			Module module = method.Module;
			Lookup source = null;   // what the last instructions put on the stack, if it is an object of the scene
			int? number = null;     // the constant pushed after it
			Dictionary<int, Lookup> locals = new Dictionary<int, Lookup>();
			Lookup array = null;    // an array field loaded just before, whose element an ldelem may take
			Dictionary<int, Lookup> arrays = new Dictionary<int, Lookup>();
			int sinceArray = 0;
			int? constant = null;   // the value the last instruction pushed, if it was a constant
			Lookup below = null;    // what the stack held when the last ldarg.0 began a load (what a call on that load acts on)
			FieldInfo index = null;    // the number field the last instruction loaded
			foreach (Instruction instruction in Read(method))
			{
				OpCode code = instruction.Code;
				int token = instruction.Token;
				Lookup next = null;
				if (code == OpCodes.Ldarg_0)
					below = source;
				int? pushed = null;
				int local = code == OpCodes.Ldloca || code == OpCodes.Ldloca_S ? -1 : instruction.Local;
				MethodInfo called = code == OpCodes.Call || code == OpCodes.Callvirt ? instruction.Member as MethodInfo : null;
				if ((code == OpCodes.Ldelem_Ref || called?.Name == "get_Item") && array != null && sinceArray <= 4)
				{
					next = new Lookup { Field = array.Field, Elements = true };
					if (constant >= 0)
						found.Add(new Lookup { Field = array.Field, Elements = true, Length = constant.Value + 1 });
					else if (constant == null)
						found.Add(new Lookup { Field = array.Field, Elements = true, Varying = true, Index = index });
				}
				else if (local >= 0 && code.Name.StartsWith("stloc"))
				{
					locals[local] = source;
					arrays[local] = sinceArray == 1 ? array : null;   // a foreach keeps the array in a local
				}
				else if (local >= 0)
				{
					locals.TryGetValue(local, out next);
					if (arrays.TryGetValue(local, out Lookup kept) && kept != null)
					{
						array = kept;
						sinceArray = 0;
					}
				}
				else if (instruction.Constant != null && source != null)
				{
					pushed = instruction.Constant;
					next = source;
				}
				else if (code == OpCodes.Ldarg_0 && !method.IsStatic && !method.DeclaringType.IsNested)
					next = new Lookup { Self = true };
				else if (code == OpCodes.Ldfld || code == OpCodes.Ldsfld)
				{
					FieldInfo field = instruction.Member as FieldInfo;
					if (field != null && field.Name == "<>4__this")
						next = new Lookup { Self = true };
					else if (field != null && (field.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(field.FieldType)))
						next = new Lookup { Field = field };
					else if (field != null && ElementOf(field.FieldType) != null)
					{
						array = new Lookup { Field = field };
						sinceArray = 0;
					}
					// A name or tag the game keeps in a static string (Tagger.uImanager).
					else if (field != null && field.IsStatic && field.FieldType == typeof(string))
						next = new Lookup { Name = Resolve(() => (string)field.GetValue(null)) };
				}
				else if (code == OpCodes.Ldstr)
					next = new Lookup { Name = Resolve(() => module.ResolveString(token)) };
				else if (called != null)
				{
					if (source?.Field != null && !source.Elements && source.Children.Count == 0 && below?.Self == true && below.Children.Count == 0
						&& (called.Name == "set_parent" || called.Name == "SetParent"))
						found.Add(new Lookup { Field = source.Field, Parent = true });
					else if (source != null)
						next = called.Name == "GetChild" && number >= 0 ? source.Child(number.Value) : Called(called, source, found);
				}
				source = next;
				number = pushed;
				sinceArray++;
				constant = instruction.Constant;
				index = code == OpCodes.Ldfld && instruction.Member is FieldInfo loaded && loaded.FieldType == typeof(int) ? loaded : null;
			}
		}

		/// <summary>What a call on the object (or with the string) of the stack gives, recording the look-up.</summary>
		static Lookup Called(MethodInfo called, Lookup source, List<Lookup> found)
		{
			if (called.DeclaringType == typeof(GameObject) && source.Field == null && source.Name != null && called.IsStatic)
			{
				Lookup lookup = called.Name == "Find" ? new Lookup { Name = source.Name }
					: called.Name == "FindWithTag" || called.Name == "FindGameObjectWithTag" ? new Lookup { Tag = source.Name } : null;
				if (lookup != null)
					found.Add(lookup);
				return lookup;
			}
			if (!source.Self && source.Field == null && source.Tag == null && (source.Name == null || called.IsStatic))
				return null;
			if (source.Self && called.Name != "GetComponent" && called.Name != "get_gameObject" && called.Name != "get_transform")
				return null;
			if ((called.Name == "get_gameObject" || called.Name == "get_transform") && !called.IsStatic)
				return source;
			if ((called.Name == "GetComponent" || called.Name == "GetComponentInChildren") && called.IsGenericMethod && called.GetParameters().Length == 0)
			{
				Type component = called.GetGenericArguments()[0];
				// An engine or library part asked by its base (UITweener) is one of its kinds (given where none is there);
				// a game's base class is not guessed.
				if (component.IsAbstract && (component.Assembly == typeof(GameSetup).Assembly || KindOf(component) == null))
					component = null;
				if (component != null && typeof(Component).IsAssignableFrom(component) && !component.ContainsGenericParameters)
				{
					Lookup lookup = source.Child(0);
					lookup.Children.RemoveAt(lookup.Children.Count - 1);
					lookup.Component = component;
					found.Add(lookup);
				}
			}
			else if (source.Children.Count > 0)
				found.Add(source);
			return null;
		}

		/// <summary>The first by name of the kinds of an engine or library part's abstract base (UITweener).</summary>
		public static Type KindOf(Type abstractType)
		{
			return Array.Find(abstractType.Assembly.GetTypes().OrderBy(t => t.Name).ToArray(), t => abstractType.IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters);
		}

		/// <summary>The objects' type of an array or list of the scene's objects or assets, or null.</summary>
		public static Type ElementOf(Type type)
		{
			Type element = type.IsArray && type.GetArrayRank() == 1 ? type.GetElementType()
				: type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
			return element != null && typeof(UnityEngine.Object).IsAssignableFrom(element) ? element : null;
		}

		/// <summary>One instruction of a method's compiled code.</summary>
		public struct Instruction
		{
			public OpCode Code;
			public int Token;           // its four bytes of operand (a token, a constant), 0 where it has none
			public int? Constant;       // the value an ldc.i4 pushes
			public int Local;           // the local variable it loads, stores or takes the address of, or -1
			public MemberInfo Member;   // the field or method it names, where that resolves
		}

		/// <summary>The instructions of a method's compiled code, up to the first of an unknown code.</summary>
		public static IEnumerable<Instruction> Read(MethodBase method)
		{
			byte[] il = Resolve(() => method.GetMethodBody()?.GetILAsByteArray());
			for (int i = 0; il != null && i < il.Length; )
			{
				short value = il[i] == 0xFE && i + 1 < il.Length ? (short)(0xFE00 | il[i + 1]) : il[i];
				if (!codes.TryGetValue(value, out OpCode code))
					yield break;
				i += code.Size;
				Instruction instruction = new Instruction { Code = code, Local = -1 };
				if (code.OperandType != OperandType.InlineNone)
					instruction.Token = BitConverter.ToInt32(il, Math.Min(i, il.Length - 4));
				if (code.Name.StartsWith("ldc.i4"))
					instruction.Constant = code == OpCodes.Ldc_I4_S ? (sbyte)il[i] : code == OpCodes.Ldc_I4 ? instruction.Token : code == OpCodes.Ldc_I4_M1 ? -1 : code.Name[7] - '0';
				if (code.Name.StartsWith("ldloc") || code.Name.StartsWith("stloc"))
					instruction.Local = code.OperandType == OperandType.ShortInlineVar ? il[i] : code.OperandType == OperandType.InlineVar ? BitConverter.ToUInt16(il, i) : code.Name[6] - '0';
				int token = instruction.Token;
				if (code.OperandType == OperandType.InlineField || code.OperandType == OperandType.InlineMethod)
					instruction.Member = Resolve(() => method.Module.ResolveMember(token, method.DeclaringType.GetGenericArguments(), method.IsGenericMethod ? method.GetGenericArguments() : null));
				yield return instruction;
				i += OperandSize(code, il, i);
			}
		}

		static T Resolve<T>(Func<T> resolve) where T : class
		{
			try { return resolve(); }
			catch (Exception) { return null; }
		}

		static int OperandSize(OpCode code, byte[] il, int at)
		{
			switch (code.OperandType)
			{
				case OperandType.InlineNone: return 0;
				case OperandType.ShortInlineBrTarget:
				case OperandType.ShortInlineI:
				case OperandType.ShortInlineVar: return 1;
				case OperandType.InlineVar: return 2;
				case OperandType.InlineI8:
				case OperandType.InlineR: return 8;
				case OperandType.InlineSwitch: return 4 + 4 * BitConverter.ToInt32(il, at);
				default: return 4;
			}
		}
	}

	public static partial class SceneBuilder
	{
		/// <summary>The games of group M1, each on its own manager: their scenes hold what their code looks up.</summary>
		static readonly bool ScenesM1 = new[]
		{
			typeof(BridgeGameManager), typeof(BridgeGameManager1), typeof(EscapeRoomScriptManager), typeof(GameManager2_JunkRecycler),
			typeof(GameManager3_JunkRecycler), typeof(GameManagerP00), typeof(GameManagerP00_Vertical), typeof(GameManagerP03_1),
			typeof(GameManagerP03_i), typeof(GameManagerP07), typeof(GameManagerP10), typeof(GameManagerP10_Bridge), typeof(GameManagerP120),
			typeof(GameManagerP124), typeof(GameManagerP18), typeof(GameManagerP_Hex), typeof(GameManagerPlanetMenu), typeof(GameManagerTemplate),
			typeof(GameManager_AlienFeeder), typeof(GameManager_AlienFeeder_AL), typeof(GameManager_CorrectCollector1),
			typeof(GameManager_DatabarFactory), typeof(GameManager_DatalienFactory), typeof(GameManager_DatalienMission),
			typeof(GameManager_DatalienSpy), typeof(GameManager_JunkConverter), typeof(GameManager_JunkRecycler), typeof(GameManager_JunkUniter),
			typeof(GameManager_KPlanet1), typeof(GameManager_NewGame), typeof(GameManager_Seperator), typeof(GameManager_StandardAlgorithm),
			typeof(GameManager_TellingTime), typeof(GameMangerP197), typeof(MultiSelector_GameManager),
		}.All(game => AddScene(game, Furnish))
			&& AddScene(typeof(GameManagerP10_Bridge), bridge =>
			{
				Furnish(bridge);
				TutorialAnimation(((GameManagerP10_Bridge)bridge).tutorialAnimationRef);
			});

		/// <summary>
		/// The tutorial animation's prefab, the one child of a GameTutorialAnimation: the objects at the paths it
		/// finds (animator, mode label, next, replay and exit buttons).
		/// </summary>
		static void TutorialAnimation(GameTutorialAnimation tutorial)
		{
			// The objects its fields point at are elsewhere in the scene, not under it.
			while (tutorial.transform.childCount > 0)
				tutorial.transform.GetChild(0).SetParent(tutorial.transform.parent, false);
			Transform root = Child("TutorialAnimation", tutorial.transform);
			foreach (string field in new[] { "tutorialAnimatorPath", "tutorialModeLabelPath", "nextButtonPath", "replayButtonPath", "exitButtonPath" })
			{
				Transform part = root;
				foreach (string name in ((string)typeof(GameTutorialAnimation).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tutorial)).Split('/'))
					part = part.Find(name) ?? Child(name, part);
				if (field == "tutorialAnimatorPath")
					part.gameObject.AddComponent<Animator>();
				if (field == "tutorialModeLabelPath")
					part.gameObject.AddComponent<UILabel>();
			}
		}

		/// <summary>Gives the scene what the code of the game and its parts looks up (CodeLookups): the components it
		/// asks of the objects its fields hold, and the objects it finds by name or tag, with theirs; again once a test
		/// has sized an array as the game's scene holds it.</summary>
		public static void Furnish(Component owner)
		{
			Furnish(owner, true);
		}

		/// <param name="byName">Whether the objects the code finds by name are given (an app screen's scene holds
		/// those of its own only, and its code asks for others that may not be there).</param>
		static void Furnish(Component owner, bool byName)
		{
			List<Component> built = new List<Component> { owner };
			foreach (MonoBehaviour part in owner.GetComponentsInChildren<MonoBehaviour>(true))
				if (part.GetType().Assembly == typeof(GameSetup).Assembly)
					Furnish(part, part == owner ? 0 : 1, built, byName);
		}

		static void Furnish(Component owner, int depth, List<Component> built, bool byName)
		{
			// A list the scene holds (serialized) is sized; one the code fills itself (in its Start) is not.
			Size(owner, field => IsSerialized(field) && !CodeLookups.FilledInStart(owner.GetType(), field));
			FillSlots(owner);
			Kinds(owner);
			foreach (CodeLookups.Lookup lookup in CodeLookups.Of(owner.GetType()))
			{
				if (lookup.Self)
				{
					if (!IsLeftOut(owner.GetType(), lookup.Component))
						Furnish(owner, lookup, owner.gameObject, depth, built);
				}
				else if (lookup.Field == null || !lookup.Field.DeclaringType.IsInstanceOfType(owner) || lookup.Field.IsStatic)
				{
					if (byName || lookup.Name == null)
						Furnish(owner, lookup, null, depth, built);
				}
				else if (!lookup.Elements)
					Furnish(owner, lookup, lookup.Field.GetValue(owner), depth, built);
				else if (lookup.Field.GetValue(owner) is System.Collections.IList objects)
					foreach (object element in objects)
						Furnish(owner, lookup, element, depth, built);
			}
		}

		/// <summary>
		/// Every game's tutorial (its steps, results and labels): each of its arrays and lists that the code reads at a
		/// fixed index holds that many objects of its own, one read at an index the code computes its steps
		/// (CodeLookups.Steps); all hidden until the code shows them (those its scene gave it too).
		/// </summary>
		static void Tutorial(Component game)
		{
			Size(game, field => field.Name.IndexOf("tutorial", StringComparison.OrdinalIgnoreCase) >= 0, true);
		}

		/// <summary>Each array or list of these fields that the owner's code reads at a fixed index holds that many, the
		/// added ones objects of their own (hidden: each of its objects inactive, and one read at an index the code
		/// computes holds its steps).</summary>
		static void Size(Component owner, Predicate<FieldInfo> fields, bool hidden = false)
		{
			foreach (CodeLookups.Lookup lookup in CodeLookups.Of(owner.GetType()))
				if ((lookup.Length > 0 || hidden && lookup.Varying) && lookup.Field.DeclaringType.IsInstanceOfType(owner) && !lookup.Field.IsStatic && fields(lookup.Field))
				{
					int length = lookup.Varying ? CodeLookups.Steps(owner.GetType(), lookup) : lookup.Length;
					// Steps the code takes from an object's children are its children (where the scene gave it none).
					if (lookup.Varying && CodeLookups.ChildrenOf(owner.GetType(), lookup.Field)?.GetValue(owner) is UnityEngine.Object parent)
					{
						Transform steps = parent is GameObject holder ? holder.transform : (Transform)parent;
						int given = steps.childCount;
						for (int i = 0; given == 0 && i < length; i++)
							Child(lookup.Field.Name + i, steps).gameObject.SetActive(false);
						continue;
					}
					Func<int, object> added = i =>
					{
						object value = MakeValue(CodeLookups.ElementOf(lookup.Field.FieldType), lookup.Field.Name + i, owner.transform, MaxDepth - 1, new List<Component>());
						(value as GameObject ?? (value as Component)?.gameObject)?.SetActive(!hidden);
						return value;
					};
					if (lookup.Field.GetValue(owner) is Array slots && slots.Length < length)
					{
						Array sized = Array.CreateInstance(slots.GetType().GetElementType(), length);
						Array.Copy(slots, sized, slots.Length);
						for (int i = slots.Length; i < sized.Length; i++)
							sized.SetValue(added(i), i);
						lookup.Field.SetValue(owner, sized);
					}
					else if (lookup.Field.GetValue(owner) is System.Collections.IList list && !list.IsFixedSize)
						while (list.Count < length)
							list.Add(added(list.Count));
					if (hidden && lookup.Field.GetValue(owner) is System.Collections.IList entries)
						foreach (object entry in entries)
							if ((entry as GameObject ?? (entry as Component)?.gameObject) is GameObject shown && shown != owner.gameObject)
								shown.SetActive(false);
				}
		}

		/// <summary>The tutorial's text panels a game shows through TutorialObjectsManagerScript: each label object holds its label.</summary>
		static readonly bool TutorialLabels = AddScene(typeof(TutorialObjectsManagerScript), part =>
		{
			TutorialObjectsManagerScript tutorial = (TutorialObjectsManagerScript)part;
			foreach (GameObject label in new[] { tutorial.tutorialLabelObject, tutorial.tutorialLabel2Object, tutorial.continueGameLabelObject })
				Need(label, typeof(UILabel));
		});

		static void Furnish(Component owner, CodeLookups.Lookup lookup, object value, int depth, List<Component> built)
		{
			GameObject target = value is GameObject gameObject ? gameObject : value is Component component && component != null ? component.gameObject : null;
			if (lookup.Field != null && (target == null || target == owner.gameObject))
				return;
			if (lookup.Name != null)
				target = GameObject.Find(lookup.Name) ?? Path(lookup.Name);
			else if (lookup.Tag != null && (target = GameObject.FindWithTag(lookup.Tag)) == null)
			{
				target = new GameObject(lookup.Tag);
				target.tag = lookup.Tag;
			}
			target = At(target.transform, lookup.Children.ToArray()).gameObject;
			if (lookup.Component == null || target.GetComponent(lookup.Component) != null)
				return;
			Component added = target.AddComponent(lookup.Component.IsAbstract ? CodeLookups.KindOf(lookup.Component) : lookup.Component);
			if (added != null && lookup.Component.Assembly == typeof(GameSetup).Assembly && depth < MaxDepth)
			{
				built.Add(added);
				Wire(added, depth + 1, built);
			}
		}

		/// <summary>A serialized field asking for an engine or NGUI part by its base (UITweener) holds one of its kinds.</summary>
		static void Kinds(Component owner)
		{
			for (Type type = owner.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerialized(field) && field.FieldType.IsAbstract && typeof(Component).IsAssignableFrom(field.FieldType)
						&& field.FieldType.Assembly != typeof(GameSetup).Assembly && IsNull(field.GetValue(owner))
						&& CodeLookups.KindOf(field.FieldType) is Type kind)
						field.SetValue(owner, Child(field.Name, owner.transform).gameObject.AddComponent(kind));
		}

		/// <summary>Each empty slot of a serialized array of objects (sized by its declaration) gets an object.</summary>
		static void FillSlots(Component owner)
		{
			for (Type type = owner.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerialized(field) && field.FieldType.IsArray && field.FieldType.GetArrayRank() == 1 && field.GetValue(owner) is Array slots)
						for (int i = 0; i < slots.Length; i++)
							if (IsNull(slots.GetValue(i)) && MakeValue(field.FieldType.GetElementType(), field.Name + i, owner.transform, MaxDepth - 1, new List<Component>()) is object value)
								slots.SetValue(value, i);
		}

		/// <summary>An object at the scene's root found by a path of names.</summary>
		static GameObject Path(string path)
		{
			Transform parent = null;
			foreach (string name in path.Trim('/').Split('/'))
			{
				Transform child = parent == null ? GameObject.Find(name)?.transform : parent.Find(name);
				if (child == null)
				{
					child = new GameObject(name).transform;
					child.SetParent(parent, false);
				}
				parent = child;
			}
			return parent.gameObject;
		}
	}
}
