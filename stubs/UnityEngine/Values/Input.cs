// Stand-in for Unity's Input: key and mouse state that the host (or a test) sets between frames; a press
// or release shows in GetKeyDown/GetMouseButtonDown/Up during the next frame only.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		// The frame a key or button event belongs to: the next one Player.Step runs.
		static readonly Dictionary<KeyCode, int> keyFrames = new Dictionary<KeyCode, int>();
		static readonly bool[] held = new bool[3];
		static readonly int[] pressFrames = new int[3], releaseFrames = new int[3];

		public static Vector3 mousePosition { get; private set; }
		public static bool multiTouchEnabled { get; set; } = true;

		static int NextFrame { get { return Time.frameCount + 1; } }

		static Input()
		{
			Player.Resetting += () =>
			{
				keyFrames.Clear();
				for (int i = 0; i < held.Length; i++)
				{
					held[i] = false;
					pressFrames[i] = releaseFrames[i] = 0;
				}
			};
		}

		public static bool GetKeyDown(KeyCode key)
		{
			int frame;
			return keyFrames.TryGetValue(key, out frame) && frame == Time.frameCount;
		}

		public static bool GetMouseButton(int button) { return held[button]; }
		public static bool GetMouseButtonDown(int button) { return pressFrames[button] == Time.frameCount; }
		public static bool GetMouseButtonUp(int button) { return releaseFrames[button] == Time.frameCount; }

		/// <summary>Host/test: the key goes down for the next frame.</summary>
		public static void PressKey(KeyCode key)
		{
			keyFrames[key] = NextFrame;
		}

		/// <summary>Host/test: moves the pointer (screen pixels) and holds or releases a button (0 = left).</summary>
		public static void SetMouse(Vector2 position, bool down, int button = 0)
		{
			mousePosition = position;
			if (down && !held[button]) pressFrames[button] = NextFrame;
			if (!down && held[button]) releaseFrames[button] = NextFrame;
			held[button] = down;
		}
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}
}
