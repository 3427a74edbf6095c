// This project's own stand-in for the Unity engine (not Unity's code): input, screen, time and the orthographic camera.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Delete,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt
	}

	public static class Input
	{
		internal static Vector3 mouse;
		internal static bool[] held = new bool[3], down = new bool[3], up = new bool[3];
		internal static HashSet<string> keys = new HashSet<string>(), keysDown = new HashSet<string>();
		public static Vector3 mousePosition => mouse;
		public static bool GetMouseButton(int button) => held[button];
		public static bool GetMouseButtonDown(int button) => down[button];
		public static bool GetMouseButtonUp(int button) => up[button];
		public static bool GetKey(string name) => keys.Contains(name);
		public static bool GetKey(KeyCode key) => keys.Contains(Name(key));
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(Name(key));
		internal static string Name(KeyCode k)
		{
			string s = k.ToString();
			if (s.StartsWith("Alpha")) return s.Substring(5);
			if (s.EndsWith("Arrow")) return s.Substring(0, s.Length - 5).ToLowerInvariant();
			foreach (string m in new[] { "Shift", "Control", "Alt" })
			{
				if (s.EndsWith(m) && s.Length > m.Length) return (s.Substring(0, s.Length - m.Length) + " " + (m == "Control" ? "ctrl" : m)).ToLowerInvariant();
			}
			return s.ToLowerInvariant();
		}
		internal static void Clear(bool all)
		{
			keysDown.Clear();
			for (int i = 0; i < 3; i++)
			{
				down[i] = up[i] = false;
				if (all) held[i] = false;
			}
			if (!all) return;
			keys.Clear();
			mouse = new Vector3(Screen.width / 2f, Screen.height / 2f);
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1024;
		public static int height { get; internal set; } = 768;
	}

	public static class Time
	{
		internal static bool inFixed;
		public static float timeScale { get; set; } = 1;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float deltaTime => inFixed ? fixedDeltaTime : Engine.Step * timeScale;
		public static float unscaledDeltaTime => Engine.Step;
		public static float time => (float)Engine.time;
		public static float realtimeSinceStartup => (float)Engine.real;
		public static int frameCount { get; internal set; }
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5;
		public static Camera main => Engine.cams.Find(c => !c.dead && c.en && c.go.activeInHierarchy);
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float k = orthographicSize / (Screen.height / 2f);
			return new Vector3(c.x + (p.x - Screen.width / 2f) * k, c.y + (p.y - Screen.height / 2f) * k, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float k = (Screen.height / 2f) / orthographicSize;
			return new Vector3(Screen.width / 2f + (p.x - c.x) * k, Screen.height / 2f + (p.y - c.y) * k, p.z - c.z);
		}
	}
}
