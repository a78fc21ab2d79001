// The host's side of the engine stand-in: what only the program that loads the scripts calls. It runs
// frames, makes prefabs and clips, feeds input, sets the platform and screen, and reads back what the
// scripts played, loaded, opened or showed. None of it is the engine's scripting API.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		static float fixedTime;

		/// <summary>Ends the scene and clears time, input, preferences and everything read back.</summary>
		public static void Reset()
		{
			EndScene(true);
			Time.time = fixedTime = 0;
			Time.timeScale = 1;
			Input.held.Clear(); Input.down.Clear(); Input.up.Clear(); Input.axes.Clear();
			Input.touches = new Touch[0];
			Input.mousePosition = Vector3.zero;
			PlayerPrefs.ints.Clear();
			Application.levelAsked = null; Application.urlOpened = null; Application.quitAsked = false;
			Application.platform = RuntimePlatform.WindowsPlayer;
			Screen.width = 480; Screen.height = 320; Screen.orientation = ScreenOrientation.LandscapeLeft;
			Input.deviceOrientation = DeviceOrientation.Unknown;
			Debug.lines.Clear(); GUI.labels.Clear();
			iPhoneUtils.vibrations = 0;
			Random.rng = new System.Random(1);
		}

		static void EndScene(bool prefabsToo)
		{
			foreach (GameObject g in Scene.objects.Where(g => prefabsToo || g.inScene).ToList()) Scene.DestroyNow(g);
			Scene.coroutines.Clear();
			Scene.destroyQueue.Clear();
		}

		/// <summary>One frame: Start, FixedUpdate per 0.02 s step, Update, coroutines, animation, LateUpdate, OnGUI, Destroy.</summary>
		public static void Frame(float dt = 0.02f)
		{
			if (Application.levelAsked != null) return;
			GUI.labels.Clear();
			Scene.frame++;
			Time.scaledDelta = dt * Time.timeScale;
			Time.time += Time.scaledDelta;
			foreach (MonoBehaviour b in Scene.Behaviours().Where(b => !b.started))
			{
				b.started = true;
				if (!b.destroyed) Scene.Call(b, "Start");
			}
			float frameDelta = Time.scaledDelta;
			while (fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
			{
				fixedTime += Time.fixedDeltaTime;
				Time.scaledDelta = Time.fixedDeltaTime;
				Scene.Broadcast("FixedUpdate");
				foreach (Rigidbody r in Scene.Live().SelectMany(g => g.components.OfType<Rigidbody>()).ToList()) r.FixedStep(Time.fixedDeltaTime);
			}
			Time.scaledDelta = frameDelta;
			Scene.Broadcast("Update");
			Scene.RunCoroutines();
			foreach (Animation a in Scene.Live().SelectMany(g => g.components.OfType<Animation>()).ToList()) a.Advance(Time.deltaTime);
			Scene.Broadcast("LateUpdate");
			Scene.Broadcast("OnGUI");
			foreach (var d in Scene.destroyQueue.Where(d => d.at <= Time.time + 1e-5f).ToList())
			{
				Scene.destroyQueue.Remove(d);
				if (d.target) Scene.DestroyNow(d.target);
			}
			Input.down.Clear(); Input.up.Clear();
			if (Application.levelAsked != null) EndScene(false);
		}

		/// <summary>Frames of dt until that much game time has passed (or a scene is asked for).</summary>
		public static void Run(float seconds, float dt = 0.02f)
		{
			for (int i = 0; i < (int) System.Math.Round(seconds / dt) && Application.levelAsked == null; i++) Frame(dt);
		}

		/// <summary>An object kept out of the scene until Instantiate puts a copy in.</summary>
		public static GameObject Prefab(string name) => new GameObject(name, true);

		public static AnimationClip AddClip(Animation animation, string name, float length = 1)
		{
			var clip = new AnimationClip { name = name, length = length };
			animation.AddClip(clip, name);
			return clip;
		}
		public static AudioClip Clip(string name, float length = 1) => new AudioClip { name = name, length = length };

		// Input, as the engine would read it this frame.
		public static void Press(object buttonKeyOrMouse) { Input.held.Add(buttonKeyOrMouse); Input.down.Add(buttonKeyOrMouse); }
		public static void Release(object buttonKeyOrMouse) { Input.held.Remove(buttonKeyOrMouse); Input.up.Add(buttonKeyOrMouse); }
		public static void Mouse(float x, float y) => Input.mousePosition = new Vector3(x, y);
		/// <summary>The mouse button released at a screen point (y from the bottom) this frame.</summary>
		public static void Click(float x, float y) { Mouse(x, y); Release(0); }
		public static void Axis(string name, float value) => Input.axes[name] = value;
		public static void Touches(params Touch[] touches) => Input.touches = touches;
		public static Touch Touch(int fingerId, float x, float y, TouchPhase phase = TouchPhase.Began) =>
			new Touch { fingerId = fingerId, position = new Vector2(x, y), phase = phase };
		public static DeviceOrientation deviceOrientation { set => Input.deviceOrientation = value; }
		public static RuntimePlatform platform { set => Application.platform = value; }
		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

		// What the scripts did, read back.
		public static object LevelAsked => Application.levelAsked;
		public static string UrlOpened => Application.urlOpened;
		public static bool QuitAsked => Application.quitAsked;
		public static int Vibrations => iPhoneUtils.vibrations;
		public static IReadOnlyList<string> Log => Debug.lines;
		public static IReadOnlyList<string> Labels => GUI.labels;
		public static IReadOnlyList<AudioClip> Played(AudioSource source) => source.played;
	}
}
