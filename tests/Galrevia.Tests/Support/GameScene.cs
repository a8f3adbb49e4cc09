using System;
using System.Linq;
using Galrevia.Player;
using UnityEngine;

namespace Galrevia.Tests.Support
{
	/// <summary>
	/// A mini-game's scene opened through the player's SceneBuilder, and the steps every mini-game test takes:
	/// the tutorial dialog box, running until the round starts or ends, the result page.
	/// </summary>
	public static class GameScene
	{
		/// <summary>Opens the game's scene; with questionsServed the game asks the server instead of its dummy set.</summary>
		public static T Open<T>(bool adaptiveLearning = false, bool questionsServed = false) where T : Component
		{
			return (T)SceneBuilder.OpenGame(typeof(T), adaptiveLearning, questionsServed);
		}

		/// <summary>The tap (a Restart, a Retry) reloads the game's scene: runs until a scene loads, which leaves no game, and opens
		/// what the player opens by the loaded scene's name (Program.Open), which must be a game of the same class.</summary>
		public static T Reopened<T>(Action tap) where T : Component
		{
			string loaded = null;
			UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
			tap();
			Xunit.Assert.True(EngineLoop.RunUntil(() => loaded != null, 10f), "No scene was loaded");
			Xunit.Assert.Null(UnityEngine.Object.FindObjectOfType<T>());
			Program.Open(new[] { loaded });
			T game = UnityEngine.Object.FindObjectOfType<T>();
			Xunit.Assert.True(game != null, "The scene '" + loaded + "' opens no " + typeof(T).Name);
			return game;
		}

		public static GameManager_ZapZapMath.GameStatus Status(GameManager_ZapZapMath game)
		{
			return Scene.Get<GameManager_ZapZapMath.GameStatus>(game, "currentGameStatus");
		}

		/// <summary>Waits for the tutorial dialog box, then taps its No button where it is drawn (skip the tutorial).</summary>
		public static void SkipTutorial(float maxSeconds = 10f)
		{
			M1Games.TapButton(TutorialDialog(maxSeconds), nameof(ConfirmationDialogBox.ClickNo));
		}

		/// <summary>Waits for the tutorial dialog box, then taps its Yes button where it is drawn (play the tutorial).</summary>
		public static void PlayTutorial(float maxSeconds = 10f)
		{
			M1Games.TapButton(TutorialDialog(maxSeconds), nameof(ConfirmationDialogBox.ClickYes));
		}

		static GameObject TutorialDialog(float maxSeconds)
		{
			GameObject dialog = UiManager_ZapZapMath.Instance.GetTutorialDialogBox();
			ConfirmationDialogBox box = dialog.GetComponent<ConfirmationDialogBox>();
			if (!EngineLoop.RunUntil(() => dialog.activeSelf && box.onNoCallback != null, maxSeconds))
				throw new TimeoutException("The tutorial dialog box was not shown.");
			return dialog;
		}

		/// <summary>Adaptive-learning mode: waits for the instruction or a hint animation and taps its close button where it is
		/// drawn (Tap), at a user's aim off its centre (OffCentre); the press must meet the button, so the hint stops playing.</summary>
		public static void CloseHint(float maxSeconds = 20f)
		{
			AdaptiveLearningHintController hint = AdaptiveLearningManager.Instance.GetHintController();
			if (!EngineLoop.RunUntil(() => hint.GetIsPlayingHintAnimation(), maxSeconds))
				throw new TimeoutException("No instruction or hint animation was shown.");
			Tap(Scene.Get<UIButton>(hint, "closeButton").gameObject, off: OffCentre);
			GameObject met = UICamera.hoveredObject;
			Xunit.Assert.True(EngineLoop.RunUntil(() => !hint.GetIsPlayingHintAnimation(), 1f), "The tap on the hint's close button met " + (met != null ? met.name : "nothing"));
		}

		/// <summary>
		/// Drags the item by the screen pixels from where it starts to the place, makes the contacts there once what it moves is
		/// over the place's collider (the handler's own trigger handler called with each partner's collider), then lets go.
		/// </summary>
		public static void DragInto(GameObject item, GameObject place, GameObject handler, params GameObject[] partners)
		{
			DragInto(item, place, Vector2.zero, handler, partners);
		}

		/// <summary>As DragInto, let go off the place's centre by the screen pixels given, as a user's aim falls (OffCentre).</summary>
		public static void DragInto(GameObject item, GameObject place, Vector2 off, GameObject handler, params GameObject[] partners)
		{
			Transform moved = item.GetComponent<UIDragObject>()?.target ?? item.transform;
			Drag(item, () => Towards(moved, place, item) + off, () =>
			{
				if (place.GetComponent<Collider2D>()?.OverlapPoint(moved.position) == true)
					foreach (GameObject partner in partners)
						handler.SendMessage("OnTriggerEnter2D", partner.GetComponent<Collider2D>());
			});
		}

		/// <summary>A user's aim at a part on the screen: 20 pixels off its centre.</summary>
		public static readonly Vector2 OffCentre = new Vector2(12f, -16f);

		/// <summary>A user can aim at the part: its place (off it by the screen pixels given) is drawn on the 1920x1080 screen.</summary>
		public static void AssertOnScreen(GameObject part, Vector2 off = default)
		{
			Aimed((Vector3)(OnScreen(part.transform.position) + off), part.name);
		}

		/// <summary>
		/// Drags the piece as NGUI sends a user's drag: pressed where what it moves is drawn (the UI camera's ray there meets
		/// the piece's collider), then a frame a step from there to the share of the way to the place's centre, held there a
		/// frame and let go off it by the screen pixels given, the pointer moving along (NGUI drops a dragged item where its ray
		/// then meets); on each step the engine's contacts are made as its physics makes them, in the order the
		/// drag meets them (Contacts): the live colliders of what the piece moves (and of the piece) against each part's own.
		/// True if any part was met.
		/// </summary>
		public static bool DragThrough(GameObject piece, GameObject place, float share, Vector2 off, params GameObject[] parts)
		{
			return DragSteps(piece, place, share, off, null, parts);
		}

		/// <summary>As DragThrough onto the place, what the piece moves kept under the pointer at every step (NGUI moves a
		/// dragged item with the finger, its grid leaving it out of the layout until it is let go).</summary>
		public static void DragUnderPointer(GameObject piece, GameObject place, Vector2 off)
		{
			DragSteps(piece, place, 1f, off, moved =>
			{
				Vector2 at = OnScreen(moved.position);
				Xunit.Assert.True(Vector2.Distance(at, Input.mousePosition) < 1f, piece.name + " is drawn at " + at + ", the pointer at " + Input.mousePosition);
			}, new GameObject[0]);
		}

		/// <summary>As DragThrough by the screen pixels given, pressed at the screen point given where the piece is drawn (a part
		/// larger than the screen, its middle off it).</summary>
		public static void DragFrom(GameObject piece, Vector2 at, Vector2 pixels)
		{
			DragSteps(piece, null, 0f, pixels, null, new GameObject[0], at);
		}

		/// <summary>DragThrough, what the piece moves seen once each step's frame has run; pressed at its place or the screen point
		/// given.</summary>
		static bool DragSteps(GameObject piece, GameObject place, float share, Vector2 off, Action<Transform> held, GameObject[] parts, Vector2? at = null)
		{
			Transform moved = piece.GetComponent<UIDragObject>()?.target ?? piece.transform;
			Input.SetMouseButton(0, true);
			if (at == null)
				PointAt(moved.gameObject);
			else
			{
				Input.SetMousePosition(at.Value);
				EngineLoop.RunFrames(2);
			}
			Xunit.Assert.Same(piece, UICamera.hoveredObject);
			Vector3 start = Input.mousePosition;
			Vector2 pixels = place == null ? off : Towards(moved, place, piece) * share + off;
			Contacts contacts = new Contacts(moved.GetComponentsInChildren<Collider2D>().Concat(piece.GetComponents<Collider2D>()).Distinct(), parts);
			const int steps = 12;
			UICamera.Notify(piece, "OnPress", true);
			UICamera.Notify(piece, "OnDragStart", null);
			for (int step = 0; step < steps; step++)
			{
				UICamera.Notify(piece, "OnDrag", pixels / steps);
				Input.SetMousePosition(Aimed(start + (Vector3)(pixels * (step + 1) / steps), piece.name));
				EngineLoop.RunFrames(1);
				contacts.Step();
				held?.Invoke(moved);
			}
			// Held there a frame before it is let go, as a hand stops before it lifts: the scripts' Update sees the last contacts.
			EngineLoop.RunFrames(1);
			UICamera.Notify(piece, "OnDragEnd", null);
			UICamera.Notify(piece, "OnPress", false);
			Input.SetMouseButton(0, false);
			return contacts.Met;
		}

		/// <summary>Drags the piece from where it is drawn onto the place as a user does (DragThrough), the finger lifted where
		/// it let go; the piece then shows on the screen.</summary>
		public static void Place(Component piece, Component place)
		{
			DragThrough(piece.gameObject, place.gameObject, 1f, Vector2.zero);
			Input.SetMousePosition(Aimed(UICamera.mainCamera.WorldToScreenPoint(place.transform.position), place.name));
			Aimed(UICamera.mainCamera.WorldToScreenPoint(piece.transform.position), piece.name + " placed");
		}

		/// <summary>
		/// The engine's contacts between moving colliders and parts' own, as its physics makes them (the stand-in has none):
		/// two live colliders that come to overlap call OnTriggerEnter2D on both objects (and each one's rigidbody's), each with
		/// the other's collider, OnTriggerStay2D while they overlap, and OnTriggerExit2D once they part; where neither is a
		/// trigger, OnCollisionEnter2D, Stay2D and Exit2D too, each with the collision (the other's collider). A collider turned
		/// off or on a hidden object meets nothing.
		/// </summary>
		public sealed class Contacts
		{
			readonly Collider2D[] movers;
			readonly Collider2D[] parts;
			readonly System.Collections.Generic.HashSet<(Collider2D, Collider2D)> touching = new System.Collections.Generic.HashSet<(Collider2D, Collider2D)>();

			public bool Met { get; private set; }

			public Contacts(System.Collections.Generic.IEnumerable<Collider2D> movers, params GameObject[] parts)
			{
				this.movers = movers.ToArray();
				this.parts = parts.Select(part => part.GetComponent<Collider2D>()).Where(collider => collider != null).ToArray();
			}

			/// <summary>Makes the contacts begun, held and ended since the last step.</summary>
			public void Step()
			{
				foreach (Collider2D mover in movers)
					foreach (Collider2D part in parts.Where(part => part != mover))
					{
						bool now = mover != null && part != null && mover.IsTouching(part), was = touching.Contains((mover, part));
						if (now && !was)
							touching.Add((mover, part));
						else if (!now && was)
							touching.Remove((mover, part));
						if (now || was)
						{
							string message = now && was ? "OnTriggerStay2D" : now ? "OnTriggerEnter2D" : "OnTriggerExit2D";
							Send(mover, message, part);
							Send(part, message, mover);
							Met |= now && !was;
						}
					}
			}

			static void Send(Collider2D to, string message, Collider2D other)
			{
				if (to == null)
					return;
				to.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
				if (to.attachedRigidbody != null && to.attachedRigidbody.gameObject != to.gameObject)
					to.attachedRigidbody.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
				if (!to.isTrigger && !other.isTrigger)
					to.gameObject.SendMessage(message.Replace("OnTrigger", "OnCollision"), new Collision2D(other, to), SendMessageOptions.DontRequireReceiver);
			}
		}

		/// <summary>
		/// Contacts' 3D counterpart: a moving collider and a part's own that come to overlap (the point of one nearest the
		/// other's centre lies in the other) call OnTriggerEnter on both objects, each with the other's collider, and
		/// OnTriggerExit once they part. A collider turned off or on a hidden object meets nothing. First is the first part met.
		/// </summary>
		public sealed class Contacts3D
		{
			readonly Collider[] movers;
			readonly Collider[] parts;
			readonly System.Collections.Generic.HashSet<(Collider, Collider)> touching = new System.Collections.Generic.HashSet<(Collider, Collider)>();

			public Collider First { get; private set; }

			/// <summary>True while the part touches a mover.</summary>
			public bool Touches(Collider part)
			{
				return touching.Any(pair => pair.Item2 == part);
			}

			public Contacts3D(System.Collections.Generic.IEnumerable<Collider> movers, System.Collections.Generic.IEnumerable<Collider> parts)
			{
				this.movers = movers.ToArray();
				this.parts = parts.ToArray();
			}

			/// <summary>Makes the contacts begun and ended since the last step.</summary>
			public void Step()
			{
				foreach (Collider mover in movers)
					foreach (Collider part in parts.Where(part => part != mover))
					{
						bool now = Live(mover) && Live(part) && (In(mover, part) || In(part, mover)), was = touching.Contains((mover, part));
						if (now == was)
							continue;
						if (now)
							touching.Add((mover, part));
						else
							touching.Remove((mover, part));
						First = First ?? (now ? part : null);
						if (mover != null)
							mover.gameObject.SendMessage(now ? "OnTriggerEnter" : "OnTriggerExit", part, SendMessageOptions.DontRequireReceiver);
						if (part != null)
							part.gameObject.SendMessage(now ? "OnTriggerEnter" : "OnTriggerExit", mover, SendMessageOptions.DontRequireReceiver);
					}
			}

			static bool Live(Collider collider)
			{
				return collider != null && collider.enabled && collider.gameObject.activeInHierarchy;
			}

			static bool In(Collider one, Collider other)
			{
				Vector3 nearest = one.ClosestPoint(other.bounds.center);
				return (other.ClosestPoint(nearest) - nearest).sqrMagnitude < 1e-8f;
			}
		}

		/// <summary>The screen pixels that take what is moved onto the place.</summary>
		static Vector2 Towards(Transform moved, GameObject place, GameObject item)
		{
			return OnScreen(place.transform.position) - OnScreen(moved.position);
		}

		/// <summary>Where the world place is drawn on the screen, in pixels.</summary>
		static Vector2 OnScreen(Vector3 place)
		{
			return UICamera.mainCamera.WorldToScreenPoint(place);
		}

		/// <summary>The screen point a user's finger aims at (a tap, a press, a drag's way and release), which must lie on the
		/// 1920x1080 screen: the stand-in's ray meets a part off it, where no finger reaches.</summary>
		public static Vector3 Aimed(Vector3 at, string aim)
		{
			Xunit.Assert.True(at.x >= 0f && at.y >= 0f && at.x <= Screen.width && at.y <= Screen.height, aim + " is aimed at " + at + ", off the screen");
			return at;
		}

		/// <summary>The pointer the game moves while the screen is held (in the field given) touches the part: the part's
		/// trigger handler called with the pointer's own collider.</summary>
		public static void Touch(Component game, GameObject part, string pointer = "undraggableObject")
		{
			part.SendMessage("OnTriggerEnter2D", Scene.Get<GameObject>(game, pointer).GetComponent<Collider2D>());
		}

		/// <summary>
		/// Taps the part as NGUI does: the pointer at its place on the screen, a frame for NGUI's ray through the pointer,
		/// then what the ray meets pressed and, held the seconds given (held: what is seen meanwhile), released and clicked.
		/// </summary>
		public static void Tap(GameObject part, float hold = 0f, Vector2 off = default, Action held = null)
		{
			Input.SetMousePosition(Aimed(UICamera.mainCamera.WorldToScreenPoint(part.transform.position) + (Vector3)off, part.name));
			Input.SetMouseButton(0, true);
			EngineLoop.RunFrames(1);
			GameObject hit = UICamera.hoveredObject;
			UICamera.Notify(hit, "OnPress", true);
			EngineLoop.Run(hold);
			held?.Invoke();
			Input.SetMouseButton(0, false);
			UICamera.Notify(hit, "OnPress", false);
			UICamera.Notify(hit, "OnClick", null);
		}

		/// <summary>A finger swiped 200 pixels the way given from the screen's middle, as a hand makes it: put down, moved over a few
		/// frames and lifted, then a frame with the screen untouched.</summary>
		public static void Swipe(Vector2 way)
		{
			Vector2 middle = new Vector2(Screen.width / 2f, Screen.height / 2f);
			for (int step = 0; step <= 3; step++)
				Finger(middle + way * (200f * step / 3f), step == 0 ? TouchPhase.Began : step < 3 ? TouchPhase.Moved : TouchPhase.Ended);
			Input.SetTouches();
			EngineLoop.RunFrames(1);
		}

		/// <summary>A finger on the screen at the point, in the phase given, for a frame (Input's touches; the first drives the
		/// mouse, so NGUI's ray follows it).</summary>
		public static void Finger(Vector2 at, TouchPhase phase)
		{
			Input.SetTouches(new Touch { position = at, phase = phase });
			EngineLoop.RunFrames(1);
		}

		/// <summary>Drags the slider's thumb, pressed where it is drawn, along the slider's foreground to the share of the way given.</summary>
		public static void Slide(UISlider slider, float share)
		{
			AssertPressable(slider.thumb.gameObject);
			Vector3[] track = slider.foregroundWidget.worldCorners;
			DragOnto(slider.thumb.gameObject, Vector3.Lerp((track[0] + track[1]) / 2f, (track[2] + track[3]) / 2f, share));
		}

		/// <summary>Drags the item by the screen pixels from its place to the given world place, as a user aims at a part they see.</summary>
		public static void DragOnto(GameObject item, Vector3 place, Action over = null)
		{
			DragBy(item, OnScreen(place) - OnScreen(item.transform.position), over);
		}

		/// <summary>Drags the piece by the screen distance that takes it to that local place (in its parent once pressed; its
		/// press may put it under another).</summary>
		public static void DragTo(GameObject piece, Vector3 place, Action over = null)
		{
			Drag(piece, () => OnScreen(piece.transform.parent.TransformPoint(place)) - OnScreen(piece.transform.position), over);
		}

		public static void DragBy(GameObject item, Vector2 pixels, Action over = null)
		{
			Drag(item, () => pixels, over);
		}

		/// <summary>
		/// Drags the item as NGUI sends it (pressed, drag started, dragged by these screen pixels, drag ended, released);
		/// over (a contact the item makes where it is dragged) happens before it is let go.
		/// </summary>
		static void Drag(GameObject item, Func<Vector2> pixels, Action over)
		{
			Vector2 press = Aimed(OnScreen(item.transform.position), item.name);
			UICamera.Notify(item, "OnPress", true);
			UICamera.Notify(item, "OnDragStart", null);
			Vector2 by = pixels();
			Aimed(press + by, item.name + "'s release");
			UICamera.Notify(item, "OnDrag", by);
			over?.Invoke();
			UICamera.Notify(item, "OnDragEnd", null);
			UICamera.Notify(item, "OnPress", false);
		}

		/// <summary>The finger put on the part where the screen shows it (Input.mousePosition), as a game that moves its piece
		/// under the finger reads it; off its place by the screen pixels given (OffCentre).</summary>
		public static void PointAt(GameObject part, Vector2 off = default)
		{
			Input.SetMousePosition(Aimed(UICamera.mainCamera.WorldToScreenPoint(part.transform.position) + (Vector3)off, part.name));
			EngineLoop.RunFrames(2);
		}

		/// <summary>A press reaches the piece where the screen shows it (its place, or the part given: a dial's window): the UI
		/// camera's ray there, and at a user's aim off it (OffCentre), meets the piece (UICamera.hoveredObject).</summary>
		public static void AssertPressable(GameObject piece, GameObject shownAt = null)
		{
			foreach (Vector2 off in new[] { Vector2.zero, OffCentre })
			{
				PointAt(shownAt ?? piece, off);
				Xunit.Assert.Same(piece, UICamera.hoveredObject);
			}
		}

		/// <summary>The part is drawn on the 1920x1080 screen: shown, its widget of a size and wholly on the screen.</summary>
		public static void AssertDrawn(GameObject part)
		{
			Xunit.Assert.NotNull(part);
			UIWidget widget = part.GetComponent<UIWidget>();
			Xunit.Assert.True(part.activeInHierarchy && widget != null && widget.enabled && widget.width > 1 && widget.height > 1, part.name + " is not drawn");
			Xunit.Assert.All(widget.worldCorners.Select(OnScreen), at => Xunit.Assert.True(new Rect(0f, 0f, Screen.width, Screen.height).Contains(at), part.name + " is drawn at " + at));
		}

		/// <summary>
		/// The first of the pieces a user can touch, as a user takes one: pressed where it is drawn, the UI camera's ray there
		/// meets it (no other lies over it). Where others lie over them all, the one over the first (reached so in turn) is
		/// dragged aside first, let go 150 px above it.
		/// </summary>
		public static GameObject Reachable(System.Collections.Generic.IEnumerable<GameObject> pieces)
		{
			GameObject[] all = pieces.ToArray();
			GameObject over = null;
			Input.SetMouseButton(0, true);
			GameObject reached = all.FirstOrDefault(piece => { PointAt(piece); over = over ?? UICamera.hoveredObject; return UICamera.hoveredObject == piece; });
			Input.SetMouseButton(0, false);
			if (reached != null)
				return reached;
			DragThrough(Reachable(new[] { over }), all[0], 1f, new Vector2(0f, 150f));
			return Reachable(all);
		}

		/// <summary>
		/// Drags each piece onto its place (DragThrough, let go off it by the screen pixels given), the pieces in the order a user
		/// reaches them (Reachable: the first pressed where it is drawn), the parts' contacts made from the colliders' overlap.
		/// </summary>
		public static void DragEach(System.Collections.Generic.IEnumerable<(GameObject piece, GameObject place)> moves, Vector2 off, params GameObject[] parts)
		{
			System.Collections.Generic.List<(GameObject piece, GameObject place)> left = moves.ToList();
			while (left.Count > 0)
			{
				GameObject piece = Reachable(left.Select(move => move.piece));
				DragThrough(piece, left.First(move => move.piece == piece).place, 1f, off, parts);
				left.RemoveAll(move => move.piece == piece);
				EngineLoop.RunFrames(2);
			}
		}

		/// <summary>
		/// Every piece a user may drag now (an active UIDragObject on its live collider) whose target the screen shows is pressed
		/// where it is drawn: the UI camera's ray there meets the piece (PointAt). Gives how many there are.
		/// </summary>
		public static int PressedWhereDrawn()
		{
			int pieces = 0;
			foreach (UIDragObject drag in UnityEngine.Object.FindObjectsOfType<UIDragObject>())
			{
				Vector3 at = UICamera.mainCamera.WorldToScreenPoint(drag.target.position);
				bool live = drag.GetComponent<Collider2D>() is Collider2D flat ? flat.enabled : drag.GetComponent<Collider>()?.enabled == true;
				if (!drag.enabled || !live || drag.target.lossyScale.x < 1e-4f || at.x < 0f || at.y < 0f || at.x > Screen.width || at.y > Screen.height)
					continue;
				PointAt(drag.target.gameObject);
				Xunit.Assert.True(UICamera.hoveredObject == drag.gameObject, drag.name + " is pressed as " + UICamera.hoveredObject?.name);
				pieces++;
			}
			return pieces;
		}

		/// <summary>
		/// The finger moved by the screen pixels from where it is the share of the way to the place, the game moving its piece
		/// under it; once the piece is over the place's collider (or, given the parts, over each one's), the piece's trigger
		/// handler meets it. True if it met.
		/// </summary>
		public static bool MoveOver(GameObject piece, GameObject place, float share = 1f, params GameObject[] parts)
		{
			Vector3 from = Input.mousePosition;
			Input.SetMousePosition(Aimed(from + (UICamera.mainCamera.WorldToScreenPoint(place.transform.position) - from) * share, piece.name));
			EngineLoop.RunFrames(2);
			return Meet(piece, piece.transform, parts.Length > 0 ? parts : new[] { place });
		}

		/// <summary>
		/// The button pressed where it is drawn (the UI camera's ray there meets it) and held while the finger moves the share of
		/// the way to the place, the game moving its piece under it and the place (or the parts given) meeting it (MoveOver),
		/// then let go. True if the piece met any.
		/// </summary>
		public static bool PressAndMoveOver(GameObject button, GameObject piece, GameObject place, float share = 1f, params GameObject[] parts)
		{
			Input.SetMouseButton(0, true);
			PointAt(button);
			Xunit.Assert.Same(button, UICamera.hoveredObject);
			UICamera.Notify(button, "OnPress", true);
			bool met = MoveOver(piece, place, share, parts);
			UICamera.Notify(button, "OnPress", false);
			Input.SetMouseButton(0, false);
			return met;
		}

		/// <summary>The parts whose colliders what the piece moves is over meet the piece's trigger handler (each one's own
		/// collider). True if any did.</summary>
		public static bool Meet(GameObject piece, Transform moved, params GameObject[] parts)
		{
			bool met = false;
			foreach (GameObject part in parts)
				if (part.GetComponent<Collider2D>().OverlapPoint(moved.position))
				{
					piece.SendMessage("OnTriggerEnter2D", part.GetComponent<Collider2D>());
					met = true;
				}
			return met;
		}

		/// <summary>Drags the piece by the screen pixels that take what it moves the share of the way to the place, and lets it
		/// go there; the parts it is then over meet it first (Meet). True if any did.</summary>
		public static bool DragPart(GameObject piece, GameObject place, float share, params GameObject[] parts)
		{
			Transform moved = piece.GetComponent<UIDragObject>()?.target ?? piece.transform;
			bool met = false;
			Drag(piece, () => Towards(moved, place, piece) * share, () => met = Meet(piece, moved, parts));
			return met;
		}

		public static bool RunUntilStarted(GameManager_ZapZapMath game, float maxSeconds = 10f)
		{
			return EngineLoop.RunUntil(() => Status(game) == GameManager_ZapZapMath.GameStatus.GAME_STARTED, maxSeconds);
		}

		public static bool RunToEnd(GameManager_ZapZapMath game, float maxSeconds = 300f)
		{
			return EngineLoop.RunUntil(() => Status(game) == GameManager_ZapZapMath.GameStatus.GAME_ENDED, maxSeconds);
		}

		/// <summary>The result page of this type (the normal or the adaptive-learning one) once it is shown (null until then).</summary>
		public static T ResultPage<T>() where T : Component
		{
			T page = UnityEngine.Object.FindObjectOfType<T>();
			return page != null && page.gameObject.activeInHierarchy ? page : null;
		}

		/// <summary>Runs until the result page of this type is shown.</summary>
		public static T RunUntilResultPage<T>(float maxSeconds = 10f) where T : Component
		{
			EngineLoop.RunUntil(() => ResultPage<T>() != null, maxSeconds);
			return ResultPage<T>();
		}

		/// <summary>
		/// Drags the piece onto the place as NGUI sends a user's drag: pressed, drag started, dragged by the screen pixels that
		/// take what it moves (its drag's target) to the place, drag ended, released. Once it is over the place's collider it
		/// meets the parts given (no physics solver: each one's trigger handler called with the other's own collider) before
		/// it is let go, and NGUI drops it on the place after the release.
		/// </summary>
		public static void DragOver(GameObject piece, GameObject place, params GameObject[] parts)
		{
			DragOverPartway(piece, place, 1f, parts);
		}

		/// <summary>As DragOver, let go off the place's centre by the screen pixels given (OffCentre).</summary>
		public static void DragOver(GameObject piece, GameObject place, Vector2 off, params GameObject[] parts)
		{
			DragOverPartway(piece, place, 1f, parts, off);
		}

		/// <summary>
		/// The screen held over each part in turn: the game moves its pointer (in the field given) under the finger, onto the
		/// part, which meets it (Touch); then let go.
		/// </summary>
		public static void HoldOver(Component game, string pointer, System.Collections.Generic.IEnumerable<GameObject> parts)
		{
			Input.SetMouseButton(0, true);
			foreach (GameObject part in parts)
			{
				Input.SetMousePosition(Aimed(UICamera.mainCamera.WorldToScreenPoint(part.transform.position), part.name));
				EngineLoop.RunFrames(2);
				Xunit.Assert.True(part.GetComponent<Collider2D>().OverlapPoint(Scene.Get<GameObject>(game, pointer).transform.position));
				Touch(game, part, pointer);
			}
			Input.SetMouseButton(0, false);
		}

		/// <summary>
		/// The screen held and the finger moved to each place in turn (world positions), as a user traces a path: the game moves
		/// its pointer (in the field given) under the finger, and each of the parts then under the pointer meets it (Touch), met
		/// hearing of it. The screen stays held.
		/// </summary>
		public static void HoldAcross(Component game, string pointer, System.Collections.Generic.IEnumerable<Vector3> places, GameObject[] parts, Action<GameObject> met = null)
		{
			Input.SetMouseButton(0, true);
			foreach (Vector3 place in places)
			{
				Input.SetMousePosition(Aimed(UICamera.mainCamera.WorldToScreenPoint(place), pointer));
				EngineLoop.RunFrames(2);
				Vector3 at = Scene.Get<GameObject>(game, pointer).transform.position;
				foreach (GameObject part in Array.FindAll(parts, part => part.GetComponent<Collider2D>().OverlapPoint(at)))
				{
					Touch(game, part, pointer);
					met?.Invoke(part);
				}
			}
		}

		/// <summary>
		/// The screen held and the finger drawn from part to part in turn (through) as a hand draws lines: a frame a step of 10
		/// screen pixels along arcs bowed the pixels given to the left of the straight way; the game moves its pointer (in the
		/// field given) under the finger, and the engine's contacts between the pointer's live collider and the parts' own are
		/// made on the way (Contacts). The screen stays held.
		/// </summary>
		public static void HoldAlong(Component game, string pointer, float bow, GameObject[] parts, params GameObject[] through)
		{
			Contacts contacts = new Contacts(Scene.Get<GameObject>(game, pointer).GetComponents<Collider2D>(), parts);
			Input.SetMouseButton(0, true);
			for (int i = 1; i < through.Length; i++)
			{
				Vector2 start = UICamera.mainCamera.WorldToScreenPoint(through[i - 1].transform.position);
				Vector2 way = (Vector2)UICamera.mainCamera.WorldToScreenPoint(through[i].transform.position) - start;
				for (int step = 1, steps = Mathf.CeilToInt(way.magnitude / 10f); step <= steps; step++)
				{
					float share = (float)step / steps;
					Input.SetMousePosition(Aimed(start + way * share + new Vector2(-way.y, way.x).normalized * bow * Mathf.Sin(share * Mathf.PI), pointer));
					EngineLoop.RunFrames(1);
					contacts.Step();
				}
			}
		}

		/// <summary>
		/// The screen held at the place (world position), where the game moves the piece it holds (in the field given) under the
		/// finger as the piece grows to its size; each part whose place the piece's collider then covers meets it (the piece's
		/// trigger handler called with the part's own collider); then let go.
		/// </summary>
		public static void HoldPieceOver(Component game, string piece, Vector3 place, System.Collections.Generic.IEnumerable<GameObject> parts)
		{
			Input.SetMousePosition(Aimed(UICamera.mainCamera.WorldToScreenPoint(place), piece));
			Input.SetMouseButton(0, true);
			EngineLoop.Run(0.2f);
			GameObject held = Scene.Get<GameObject>(game, piece);
			foreach (GameObject part in parts)
				if (held.GetComponentInChildren<Collider2D>().OverlapPoint(part.transform.position))
					held.SendMessage("OnTriggerEnter2D", part.GetComponent<Collider2D>());
			EngineLoop.RunFrames(2);
			Input.SetMouseButton(0, false);
			EngineLoop.RunFrames(2);
		}

		/// <summary>A drag let go partway: the piece dragged by that share of the screen pixels that take what it moves onto the
		/// place; as in DragOver, it meets the parts given, and is dropped on the place, only if it is then over the place's
		/// collider.</summary>
		public static void DragOverPartway(GameObject piece, GameObject place, float share, params GameObject[] parts)
		{
			DragOverPartway(piece, place, share, parts, Vector2.zero);
		}

		static void DragOverPartway(GameObject piece, GameObject place, float share, GameObject[] parts, Vector2 off)
		{
			Transform moved = piece.GetComponent<UIDragObject>()?.target ?? piece.transform;
			bool over = false;
			Drag(piece, () => Towards(moved, place, piece) * share + off, () =>
			{
				over = place.GetComponent<Collider2D>()?.OverlapPoint(moved.position) == true;
				foreach (GameObject part in over ? parts : new GameObject[0])
				{
					piece.SendMessage("OnTriggerEnter2D", part.GetComponent<Collider2D>(), SendMessageOptions.DontRequireReceiver);
					if (piece.GetComponent<Collider2D>() is Collider2D own)
						part.SendMessage("OnTriggerEnter2D", own, SendMessageOptions.DontRequireReceiver);
				}
				EngineLoop.RunFrames(2);
			});
			if (over)
				UICamera.Notify(place, "OnDrop", piece);
		}
	}
}
