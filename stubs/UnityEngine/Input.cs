// This project's own stand-in for the Unity engine (not Unity's code): input, screen, time and the orthographic camera.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		R,
		RightShift,
		LeftShift
	}

	public static class Input
	{
		internal static Vector3 mousePoint;
		internal static bool[] buttonsHeld = new bool[3];
		internal static bool[] buttonsDown = new bool[3];
		internal static bool[] buttonsUp = new bool[3];
		internal static HashSet<string> keysHeld = new HashSet<string>();
		internal static HashSet<string> keysDown = new HashSet<string>();

		public static Vector3 mousePosition
		{
			get { return mousePoint; }
		}

		public static bool GetMouseButton(int button)
		{
			return buttonsHeld[button];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return buttonsDown[button];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return buttonsUp[button];
		}

		public static bool GetKey(string name)
		{
			return keysHeld.Contains(name);
		}

		public static bool GetKey(KeyCode key)
		{
			return keysHeld.Contains(KeyName(key));
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(KeyName(key));
		}

		internal static string KeyName(KeyCode key)
		{
			string codeName = key.ToString();
			if (codeName.EndsWith("Shift"))
			{
				return (codeName.Substring(0, codeName.Length - "Shift".Length) + " Shift").ToLowerInvariant();
			}
			return codeName.ToLowerInvariant();
		}

		internal static void Clear(bool all)
		{
			keysDown.Clear();
			for (int i = 0; i < 3; i++)
			{
				buttonsDown[i] = false;
				buttonsUp[i] = false;
				if (all)
				{
					buttonsHeld[i] = false;
				}
			}
			if (!all)
			{
				return;
			}
			keysHeld.Clear();
			mousePoint = new Vector3(Screen.width / 2f, Screen.height / 2f);
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1024;
		public static int height { get; internal set; } = 768;
	}

	public static class Time
	{
		internal static bool inFixedStep;
		public static float timeScale { get; set; } = 1;
		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float deltaTime
		{
			get { return inFixedStep ? fixedDeltaTime : Engine.Step * timeScale; }
		}

		public static float unscaledDeltaTime
		{
			get { return Engine.Step; }
		}

		public static float time
		{
			get { return (float)Engine.time; }
		}

		public static float realtimeSinceStartup
		{
			get { return (float)Engine.realTime; }
		}

		public static int frameCount { get; internal set; }
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5;

		/// <summary>
		/// Returns the first enabled camera on an active object, in Engine.cameras order, with no
		/// tag check, whereas Unity returns the first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (Camera camera in Engine.cameras)
				{
					if (!camera.destroyed && camera.isEnabled && camera.ownerObject.activeInHierarchy)
					{
						return camera;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Ignores the camera's rotation and the orthographic flag and always maps as an unrotated
		/// orthographic view, whereas Unity also applies rotation and perspective.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 point)
		{
			Vector3 cameraPosition = transform.position;
			float unitsPerPixel = orthographicSize / (Screen.height / 2f);
			return new Vector3(cameraPosition.x + (point.x - Screen.width / 2f) * unitsPerPixel, cameraPosition.y + (point.y - Screen.height / 2f) * unitsPerPixel, cameraPosition.z + point.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 point)
		{
			Vector3 cameraPosition = transform.position;
			float pixelsPerUnit = (Screen.height / 2f) / orthographicSize;
			return new Vector3(Screen.width / 2f + (point.x - cameraPosition.x) * pixelsPerUnit, Screen.height / 2f + (point.y - cameraPosition.y) * pixelsPerUnit, point.z - cameraPosition.z);
		}
	}
}
