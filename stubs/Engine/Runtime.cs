// Stand-in for the engine's static services (UnityEngine): time, log, input fed by the host, saved
// preferences kept for the run, the application and screen, resources (blank placeholders, the art is
// missing), immediate-mode GUI buttons and labels, and the phone's vibration.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		internal static float scaledDelta;
		public static float time { get; internal set; }
		/// <summary>Scaled by timeScale, so 0 while it is 0.</summary>
		public static float deltaTime => scaledDelta;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1;
	}

	public static class Debug
	{
		internal static List<string> lines = new List<string>();
		public static void Log(object message) { lines.Add(message?.ToString()); Console.WriteLine(message); }
		public static void LogError(object message) { lines.Add("Error: " + message); Console.WriteLine("Error: " + message); }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
	public enum KeyCode { None = 0, Alpha1 = 49, Alpha2, Alpha3 }

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input
	{
		internal static readonly HashSet<object> held = new HashSet<object>(), down = new HashSet<object>(), up = new HashSet<object>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition { get; internal set; }
		public static Touch[] touches { get; internal set; } = new Touch[0];
		public static DeviceOrientation deviceOrientation { get; internal set; }

		public static bool GetButton(string name) => held.Contains(name);
		public static bool GetButtonDown(string name) => down.Contains(name);
		public static bool GetButtonUp(string name) => up.Contains(name);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		public static bool GetMouseButton(int button) => held.Contains(button);
		public static bool GetMouseButtonDown(int button) => down.Contains(button);
		public static bool GetMouseButtonUp(int button) => up.Contains(button);
		public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;
		public static float GetAxisRaw(string name) => Math.Sign(GetAxis(name));
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt(string key, int value) => ints[key] = value;
	}

	public enum RuntimePlatform { OSXEditor = 0, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		internal static object levelAsked;
		internal static string urlOpened;
		internal static bool quitAsked;
		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.WindowsPlayer;
		/// <summary>Ends the scene at the end of the frame and keeps what was asked (scenes are not written).</summary>
		public static void LoadLevel(string name) => levelAsked = name;
		public static void LoadLevel(int index) => levelAsked = index;
		public static void OpenURL(string url) => urlOpened = url;
		public static void Quit() => quitAsked = true;
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public static class Screen
	{
		public static int width { get; internal set; } = 480;
		public static int height { get; internal set; } = 320;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
	}

	public static class Resources
	{
		/// <summary>A blank texture of that name: the art is missing.</summary>
		public static Object Load(string path) => new Texture2D { name = path };
	}

	public static class iPhoneUtils
	{
		internal static int vibrations;
		public static void Vibrate() => vibrations++;
	}

	public static class GUI
	{
		internal static readonly List<string> labels = new List<string>();

		/// <summary>True in the frame the mouse button is released inside the rect (GUI y runs from the top).</summary>
		public static bool Button(Rect position, string text)
		{
			Vector3 m = Input.mousePosition;
			return Input.GetMouseButtonUp(0) && position.Contains(new Vector3(m.x, Screen.height - m.y));
		}
		public static bool Button(Rect position, Texture image) => Button(position, image?.name);
		public static void Label(Rect position, string text) => labels.Add(text);
	}
}
