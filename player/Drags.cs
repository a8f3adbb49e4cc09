using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;

namespace Galrevia.Player
{
	public static partial class SceneBuilder
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>Pieces that take a tap or a hold and are not dragged (the animal tapped, the held button, the battery
		/// tapped to charge or pick, the cell held to split or tapped to collect, whose press the finger slid off ends).</summary>
		static readonly bool Taps = new[] { typeof(TapAnimal_Proto), typeof(longpress), typeof(BatteryChargeAndTransfer), typeof(BatteryChargeAndTransfer_AL),
			typeof(P10_CellController_New), typeof(P10_CellController_Proto), typeof(P10CellController) }
			.All(type => LeaveOut(type, typeof(UIDragObject)));

		/// <summary>
		/// The pieces a user drags, as a game's scene holds them: a piece whose class takes a press and a release (NGUI's
		/// OnPress, or the OnPress…/OnRelease… pair of handlers an event trigger on it calls) and judges where it was let
		/// go (or gets the UIDragObject that drags it), with no OnDrag of its own, is moved between the two by NGUI's
		/// UIDragObject, which drags the object whose place its code sets (its own, or the sprite it moves: P44's
		/// optionSpriteObject). Where that object stands below the piece, the UIDragObject and the trigger (calling the
		/// piece's pair) sit on it, so that a press is taken where it is drawn; else on the piece. Each UIDragObject of the
		/// scene sits on a collider of its own.
		/// </summary>
		static void Draggable(IEnumerable<GameObject> roots)
		{
			foreach (MonoBehaviour piece in roots.SelectMany(root => root.GetComponentsInChildren<MonoBehaviour>(true)).ToList())
			{
				MethodInfo[] pair = Pressed(piece.GetType());
				if (pair == null)
					continue;
				Transform moved = Moved(piece, pair.Last()) ?? piece.transform;
				GameObject held = pair.Length == 2 && moved.IsChildOf(piece.transform) ? moved.gameObject : piece.gameObject;
				if (pair.Length == 2 && held.GetComponent<UIEventTrigger>() == null)
				{
					UIEventTrigger trigger = held.AddComponent<UIEventTrigger>();
					trigger.onPress.Add(new EventDelegate(piece, pair[0].Name));
					trigger.onRelease.Add(new EventDelegate(piece, pair[1].Name));
				}
				if (held.GetComponent<UIDragObject>() == null)
					held.AddComponent<UIDragObject>().target = moved;
			}
			// NGUI sends a press and a drag only to the object whose collider its ray meets: a UIDragObject (a piece's, or one
			// the wiring gave a field, as the clock games' listDragClock) with none there gets NGUI's box.
			foreach (UIDragObject drag in roots.SelectMany(root => root.GetComponentsInChildren<UIDragObject>(true)))
				if (drag.GetComponent<Collider>() == null && drag.GetComponent<Collider2D>() == null)
					drag.gameObject.AddComponent<BoxCollider>();
		}

		/// <summary>The handlers a dragged piece's class (as Draggable finds it) is pressed and let go with: its OnPress(bool),
		/// or its OnPress…/OnReleas… pair; null for a class that is no such piece.</summary>
		static MethodInfo[] Pressed(Type type)
		{
			if (type.Assembly != typeof(GameSetup).Assembly || IsGame(type) || IsLeftOut(type, typeof(UIDragObject)) || Handles(type, "OnDrag") != null)
				return null;
			MethodInfo press = Handles(type, "OnPress", typeof(bool));
			MethodInfo[] pair = new[] { "OnPress", "OnReleas" }.Select(name => type.GetMethods(BindingFlags.Instance | BindingFlags.Public)
				.FirstOrDefault(m => m.Name.StartsWith(name) && m.GetParameters().Length == 0 && m.DeclaringType.Assembly == type.Assembly)).ToArray();
			if ((press ?? pair[1]) == null || press == null && pair[0] == null || !Places(type) && !GetsDrag(type))
				return null;
			return press != null ? new[] { press } : pair;
		}

		/// <summary>A collider a dragged piece's code names (TimeMachineDrag_AL.selfcollider, turned off and on while it is
		/// judged): the piece's own, the one NGUI's touch meets, not another object's; null for any other field.</summary>
		static Component Own(Component owner, Type type)
		{
			if (!typeof(Collider).IsAssignableFrom(type) && !typeof(Collider2D).IsAssignableFrom(type) || type.IsAbstract || Pressed(owner.GetType()) == null)
				return null;
			return owner.GetComponent(type) ?? owner.gameObject.AddComponent(type);
		}

		/// <summary>
		/// The engine sends a contact only to a collider's object and its rigidbody's: a part whose class handles one
		/// (OnTriggerEnter2D, OnTriggerStay2D, OnCollisionEnter2D; OnTriggerEnter) and has no collider of its own gets one
		/// of its handler's kind (a box, sized by Fitted), or, where colliders stand below it (those its code names:
		/// P53_ChipScript_259_AL's mainParent, P31_CakeScript_207_AL's colliderWidget), a kinematic rigidbody over them.
		/// </summary>
		static void Meets(IEnumerable<GameObject> roots)
		{
			foreach (MonoBehaviour part in roots.SelectMany(root => root.GetComponentsInChildren<MonoBehaviour>(true)).ToList())
			{
				Type type = part.GetType();
				bool is2D = new[] { "OnTriggerEnter2D", "OnTriggerStay2D", "OnCollisionEnter2D" }.Any(name => Handles(type, name) != null);
				if (type.Assembly != typeof(GameSetup).Assembly || !is2D && Handles(type, "OnTriggerEnter") == null
					|| part.GetComponent<Collider>() != null || part.GetComponent<Collider2D>() != null)
					continue;
				if (!is2D)
				{
					if (part.GetComponentInChildren<Collider>(true) == null)
						part.gameObject.AddComponent<BoxCollider>();
					else if (part.GetComponent<Rigidbody>() == null)
						part.gameObject.AddComponent<Rigidbody>().isKinematic = true;
				}
				else if (part.GetComponentInChildren<Collider2D>(true) == null)
					part.gameObject.AddComponent<BoxCollider2D>();
				else if (part.GetComponent<Rigidbody2D>() == null)
					part.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
			}
		}

		/// <summary>A part a trigger handler meets (the stand-in has no physics solver: a contact is the handler called with
		/// this part's collider): it carries the tag the handler compares, on a collider of the handler's kind.</summary>
		static GameObject Carries(GameObject part, string tag, Type collider = null)
		{
			part.tag = tag;
			if (part.GetComponent<Collider2D>() == null && part.GetComponent<Collider>() == null)
				part.AddComponent(collider ?? typeof(BoxCollider2D));
			return part;
		}

		/// <summary>The size of a new NGUI widget (UIWidget's width and height), as the scene draws a part.</summary>
		static readonly Vector3 Drawn = new Vector3(100f, 100f, 0f);

		/// <summary>
		/// Each collider the scene gives a part spans what a user sees there, as NGUI sizes a widget's collider
		/// (NGUITools.UpdateWidgetCollider): the widget on its object, which keeps resizing it (the first box there) as the
		/// code sizes the widget; else the widgets under it; else, where nothing is drawn, a 2D one (a part a trigger handler
		/// meets) the part it stands for as NGUI draws a new widget (Drawn), while a 3D one (taking NGUI's touches, a button
		/// the scene leaves at the middle) covers nothing else; a round one the circle in that rectangle. A collider the scene
		/// sized keeps its size.
		/// </summary>
		static void Fitted(IEnumerable<GameObject> roots)
		{
			foreach (Component collider in roots.SelectMany(root => root.GetComponentsInChildren<Component>(true)).Where(Unsized).ToList())
			{
				UIWidget widget = collider.GetComponent<UIWidget>();
				Bounds seen = widget != null ? widget.CalculateBounds(null) : NGUIMath.CalculateRelativeWidgetBounds(collider.transform);
				if (seen.size.x <= 0f || seen.size.y <= 0f)
				{
					if (collider is Collider)
						continue;
					seen = new Bounds(Vector3.zero, Drawn);
				}
				if (widget != null && collider == ((Component)widget.GetComponent<BoxCollider>() ?? widget.GetComponent<BoxCollider2D>()))
				{
					widget.autoResizeBoxCollider = true;
					widget.ResizeCollider();
				}
				else if (collider is BoxCollider box)
				{
					box.center = seen.center;
					box.size = new Vector3(seen.size.x, seen.size.y, 0f);
				}
				else if (collider is BoxCollider2D box2D)
				{
					box2D.offset = seen.center;
					box2D.size = seen.size;
				}
				else if (collider is SphereCollider sphere)
				{
					sphere.center = seen.center;
					sphere.radius = Mathf.Min(seen.extents.x, seen.extents.y);
				}
				else if (collider is CircleCollider2D circle)
				{
					circle.offset = seen.center;
					circle.radius = Mathf.Min(seen.extents.x, seen.extents.y);
				}
			}
		}

		/// <summary>A collider at the engine's default size (a unit box, a half-unit radius).</summary>
		static bool Unsized(Component collider)
		{
			return collider is BoxCollider box && box.size == Vector3.one || collider is BoxCollider2D box2D && box2D.size == Vector2.one
				|| collider is SphereCollider sphere && sphere.radius == 0.5f || collider is CircleCollider2D circle && circle.radius == 0.5f;
		}

		/// <summary>The class's own handler of that name (with those parameters), from its base classes of the game too.</summary>
		static MethodInfo Handles(Type type, string name, params Type[] parameters)
		{
			for (; type != null && type.Assembly == typeof(GameSetup).Assembly; type = type.BaseType)
				if (type.GetMethods(Declared).FirstOrDefault(m => m.Name == name && (parameters.Length == 0 || m.GetParameters().Select(p => p.ParameterType).SequenceEqual(parameters))) is MethodInfo found)
					return found;
			return null;
		}

		/// <summary>Whether the class's code (its coroutines too: HighFive_Hand's release moves the hand in its own) reads or sets
		/// a place (a position, or a distance between two).</summary>
		static bool Places(Type type)
		{
			for (; type != null && type.Assembly == typeof(GameSetup).Assembly; type = type.BaseType)
				if (type.GetNestedTypes(BindingFlags.NonPublic).Append(type).SelectMany(owner => owner.GetMethods(Declared))
					.Any(method => CodeLookups.Read(method).Any(instruction => instruction.Member is MethodInfo called
					&& (called.Name.EndsWith("_localPosition") || called.Name.EndsWith("_position") || called.Name == "Distance"))))
					return true;
			return false;
		}

		/// <summary>Whether the class's code (its coroutines too) gets its own UIDragObject, switching or slowing the drag
		/// that moves it where a contact judges the drop (P286's zapple, P301's battery).</summary>
		static bool GetsDrag(Type type)
		{
			return type.GetMethods(Declared).Concat(type.GetNestedTypes(BindingFlags.NonPublic).SelectMany(nested => nested.GetMethods(Declared)))
				.Any(method => CodeLookups.Read(method).Any(instruction => instruction.Member is MethodInfo called && called.IsGenericMethod
					&& called.GetGenericArguments()[0] == typeof(UIDragObject)));
		}

		/// <summary>
		/// The object whose place the release handler (else any method of the class) sets: the object a field holds, read
		/// through .transform (optionSpriteObject.transform.localPosition = …), or null for the piece's own; another
		/// object's (manager.panel) is not the piece's.
		/// </summary>
		static Transform Moved(Component piece, MethodInfo release)
		{
			foreach (MethodInfo method in new[] { release }.Concat(piece.GetType().GetMethods(Declared)))
			{
				Stack<FieldInfo> owners = new Stack<FieldInfo>();
				FieldInfo loaded = null;
				foreach (CodeLookups.Instruction instruction in CodeLookups.Read(method))
				{
					MethodInfo called = instruction.Member as MethodInfo;
					if (instruction.Code == OpCodes.Ldfld)
						loaded = instruction.Member is FieldInfo field && field.DeclaringType.IsInstanceOfType(piece) ? field : Self;
					else if (called?.Name == "get_transform")
						owners.Push(loaded);
					else if (called?.Name == "get_localPosition" || called?.Name == "get_position")
						owners.TryPop(out _);
					else if ((called?.Name == "set_localPosition" || called?.Name == "set_position") && owners.Count > 0 && owners.Peek() != Self)
						return owners.Peek()?.GetValue(piece) is UnityEngine.Object moved && moved != null
							? (moved as GameObject)?.transform ?? (moved as Component)?.transform : null;
					else if (called != null && called.Name != "get_gameObject" && called.DeclaringType != typeof(Vector3) && called.DeclaringType != typeof(Vector2))
						owners.Clear();
					if (instruction.Code != OpCodes.Ldfld && called?.Name != "get_gameObject")
						loaded = null;
				}
			}
			return null;
		}
	}
}
