// Stand-in for the Unity engine (UnityEngine): Input. The host queues what the player does
// (keys, taps, swipes) frame by frame; the game reads it back through Unity's Input API. A touch
// also moves the mouse, as on a device, and mouse presses raise OnMouseDown/Drag/Up on the
// collider under the pointer.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
		Mouse0 = 323, Mouse1 = 324
	}

	public static class Input
	{
		/// <summary>What the player does in one frame.</summary>
		public sealed class FrameInput
		{
			public readonly List<Touch> touches = new List<Touch>();
			public readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
			public Vector3? mouse;
			public bool mouseDown, mouseUp;
		}

		static readonly List<FrameInput> queue = new List<FrameInput>();
		static FrameInput now = new FrameInput();
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static bool mouseHeld;
		static Vector3 mousePos;
		static GameObject mouseTarget, hoverTarget;

		/// <summary>The input of the n-th frame from now (0 = the next frame).</summary>
		public static FrameInput At(int frame)
		{
			while (queue.Count <= frame) queue.Add(new FrameInput());
			return queue[frame];
		}
		public static int QueuedFrames { get { return queue.Count; } }

		/// <summary>Press and release a key: down in the next frame, up in the one after.</summary>
		public static void PressKey(KeyCode key)
		{
			int f = queue.Count;
			At(f).down.Add(key);
			At(f + 1).up.Add(key);
		}

		/// <summary>A tap at a screen point: touch begins in one frame, ends in the next.</summary>
		public static void Tap(Vector2 p)
		{
			int f = queue.Count;
			Finger(f, p, TouchPhase.Began);
			Finger(f + 1, p, TouchPhase.Ended);
		}

		/// <summary>A one-finger swipe (or mouse drag) from a to b: down, moved, held a few frames
		/// at b, up.</summary>
		public static void Swipe(Vector2 a, Vector2 b)
		{
			int f = queue.Count;
			Finger(f, a, TouchPhase.Began);
			Finger(f + 1, b, TouchPhase.Moved, b - a);
			for (int i = 2; i < 5; i++) Finger(f + i, b, TouchPhase.Stationary);
			Finger(f + 5, b, TouchPhase.Ended);
		}

		/// <summary>One finger in frame f; it also moves, presses or releases the mouse.</summary>
		static void Finger(int f, Vector2 p, TouchPhase phase, Vector2 delta = default(Vector2))
		{
			At(f).touches.Add(new Touch { position = p, deltaPosition = delta, phase = phase, tapCount = 1 });
			At(f).mouse = p;
			if (phase == TouchPhase.Began) At(f).mouseDown = true;
			if (phase == TouchPhase.Ended) At(f).mouseUp = true;
		}

		internal static void Reset()
		{
			queue.Clear(); held.Clear(); now = new FrameInput();
			mouseHeld = false; mousePos = Vector3.zero; mouseTarget = hoverTarget = null;
		}

		internal static void BeginFrame()
		{
			if (queue.Count > 0) { now = queue[0]; queue.RemoveAt(0); }
			else now = new FrameInput();
			foreach (KeyCode k in now.down) held.Add(k);
			if (now.mouse.HasValue) mousePos = now.mouse.Value;
			if (now.mouseDown) mouseHeld = true;
		}

		internal static void EndFrame()
		{
			foreach (KeyCode k in now.up) held.Remove(k);
			if (now.mouseUp) mouseHeld = false;
		}

		public static int touchCount { get { return now.touches.Count; } }
		public static Touch[] touches { get { return now.touches.ToArray(); } }
		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= now.touches.Count) throw new ArgumentException("Index out of bounds.");
			return now.touches[index];
		}
		public static Vector3 mousePosition { get { return mousePos; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && now.mouseDown; }
		public static bool GetKeyDown(KeyCode key) { return now.down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return now.up.Contains(key); }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKey(string name) { return GetKey(KeyByName(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyByName(name)); }
		static KeyCode KeyByName(string name)
		{
			switch (name)
			{
				case "escape": return KeyCode.Escape;
				case "space": return KeyCode.Space;
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				default: return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
			}
		}

		public static float GetAxis(string axis)
		{
			switch (axis)
			{
				case "Horizontal": return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
				case "Vertical": return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1f : 0f);
				default: return 0f;
			}
		}

		// OnMouse* messages go to the collider under the pointer, as Unity sends them.
		internal static void RaiseMouseEvents()
		{
			Camera cam = Camera.main;
			GameObject under = null;
			if (cam != null)
			{
				Vector2 world = cam.ScreenToWorldPoint(mousePos);
				Collider2D hit = Physics2D.OverlapPointAll(world).OrderBy(c => c.transform.position.z).FirstOrDefault();
				if (hit != null) under = hit.gameObject;
			}
			if (under != hoverTarget)
			{
				if (hoverTarget != null) Send(hoverTarget, "OnMouseExit");
				if (under != null) Send(under, "OnMouseEnter");
				hoverTarget = under;
			}
			else if (under != null) Send(under, "OnMouseOver");
			if (now.mouseDown && under != null) { mouseTarget = under; Send(under, "OnMouseDown"); }
			else if (mouseHeld && !now.mouseUp && mouseTarget != null) Send(mouseTarget, "OnMouseDrag");
			if (now.mouseUp && mouseTarget != null)
			{
				GameObject t = mouseTarget;
				mouseTarget = null;
				Send(t, "OnMouseUp");
				if (t == under) Send(t, "OnMouseUpAsButton");
			}
		}

		static void Send(GameObject go, string message)
		{
			if (go == null || !go.activeInHierarchy) return;
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
				if (mb.isActiveAndEnabled) EngineLoop.Invoke(mb, message, null);
		}
	}
}
