// Stand-in for the engine's built-in components (UnityEngine): controller and rigidbody moves with a
// floor at height 0 as the only obstacle, animation clips with lengths, audio that keeps what it
// played, GUI textures, renderers and materials, particles and cameras. Nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}
	public class BoxCollider : Collider { }
	public class Collision { public GameObject gameObject; }

	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }

	public class CharacterController : Collider
	{
		public float height = 2, radius = 0.5f;
		public Vector3 center;
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }
		float fallSpeed;

		/// <summary>Moves the transform; the floor at height 0 stops it and grounds the controller.</summary>
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 start = transform.position, end = start + motion;
			CollisionFlags flags = CollisionFlags.None;
			isGrounded = false;
			if (end.y <= 0 && motion.y <= 0 && start.y >= -1e-4f) { end.y = 0; flags = CollisionFlags.CollidedBelow; isGrounded = true; }
			transform.position = end;
			velocity = Time.deltaTime > 0 ? (end - start) / Time.deltaTime : Vector3.zero;
			return flags;
		}

		/// <summary>Moves at speed (per second) along the ground, adding gravity.</summary>
		public bool SimpleMove(Vector3 speed)
		{
			fallSpeed = isGrounded ? 0 : fallSpeed + Physics.gravity.y * Time.deltaTime;
			Move(new Vector3(speed.x, fallSpeed, speed.z) * Time.deltaTime);
			return isGrounded;
		}
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool useGravity = true;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			float dt = Time.fixedDeltaTime;
			velocity += mode == ForceMode.Force ? force / mass * dt : mode == ForceMode.Acceleration ? force * dt : mode == ForceMode.Impulse ? force / mass : force;
		}

		internal void FixedStep(float dt)
		{
			if (useGravity) velocity += Physics.gravity * dt;
			// Nothing stops the body here, neither the floor nor any collider, whereas Unity's
			// physics collides it with other colliders.
			transform.position += velocity * dt;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum QueueMode { CompleteOthers, PlayNow }
	public enum PlayMode { StopSameLayer, StopAll }

	public class AnimationClip : Object
	{
		public float length { get; internal set; }
	}

	public class AnimationState
	{
		public string name;
		public float length;
		public float time;
		public float speed = 1;
		public float weight = 1;
		public WrapMode wrapMode;
		public bool enabled;
	}

	public class Animation : Behaviour, IEnumerable
	{
		internal Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		WrapMode mode;

		/// <summary>Sets the wrap mode of every clip, as the engine does.</summary>
		public WrapMode wrapMode { get => mode; set { mode = value; foreach (AnimationState s in states.Values) s.wrapMode = value; } }
		public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : null;
		public bool isPlaying => states.Values.Any(s => s.enabled);
		public IEnumerator GetEnumerator() => states.Values.ToList().GetEnumerator();

		public void AddClip(AnimationClip clip, string newName) =>
			states[newName] = new AnimationState { name = newName, length = clip.length, wrapMode = mode };

		AnimationState Known(string name)
		{
			if (name != null && states.TryGetValue(name, out AnimationState s)) return s;
			Debug.Log("The animation state " + name + " could not be played because it couldn't be found!");
			return null;
		}

		public bool Play(string name, PlayMode playMode = PlayMode.StopSameLayer)
		{
			AnimationState s = Known(name);
			if (s == null) return false;
			Stop();
			s.enabled = true;
			// The clip always restarts from 0, while Unity's Play stops the others but leaves a
			// clip that is already playing where it is.
			s.time = 0;
			return true;
		}
		/// <summary>
		/// The first state in the dictionary stands in for Unity's default clip, which this stub
		/// has no field for.
		/// </summary>
		public bool Play() => states.Count > 0 && Play(states.Keys.First());

		/// <summary>Fades the others out; the same clip again keeps playing where it is.</summary>
		public void CrossFade(string name, float fadeLength = 0.3f, PlayMode playMode = PlayMode.StopSameLayer)
		{
			AnimationState s = Known(name);
			if (s == null) return;
			// No fade happens: the others stop at once and fadeLength is ignored, where Unity
			// blends their weights over it.
			foreach (AnimationState o in states.Values) if (o != s) o.enabled = false;
			if (!s.enabled) { s.enabled = true; s.time = 0; }
		}

		public void Blend(string name, float targetWeight = 1, float fadeLength = 0.3f)
		{
			AnimationState s = Known(name);
			if (s == null) return;
			s.weight = targetWeight;
			if (!s.enabled) { s.enabled = true; s.time = 0; }
		}

		public AnimationState PlayQueued(string name, QueueMode queue = QueueMode.CompleteOthers, PlayMode playMode = PlayMode.StopSameLayer)
		{
			AnimationState s = Known(name);
			// The named state itself is played or queued and returned, while Unity queues a copy
			// of the state and returns that copy.
			if (s != null && (queue == QueueMode.PlayNow || !isPlaying)) Play(name);
			else if (s != null) queued.Add(s);
			return s;
		}
		readonly List<AnimationState> queued = new List<AnimationState>();

		public void Stop() { foreach (AnimationState s in states.Values) s.enabled = false; queued.Clear(); }
		public void Stop(string name) { if (states.TryGetValue(name, out AnimationState s)) s.enabled = false; }
		public bool IsPlaying(string name) => states.TryGetValue(name, out AnimationState s) && s.enabled;

		/// <summary>Advances the playing clips; a Once (or Default) clip stops at its end.</summary>
		internal void Advance(float dt)
		{
			foreach (AnimationState s in states.Values.Where(s => s.enabled))
			{
				s.time += dt * s.speed;
				if (s.time >= s.length && (s.wrapMode == WrapMode.Once || s.wrapMode == WrapMode.Default)) { s.enabled = false; s.time = 0; }
			}
			if (!isPlaying && queued.Count > 0) { AnimationState next = queued[0]; queued.RemoveAt(0); Play(next.name); }
		}

		internal override void OnCopied()
		{
			states = states.ToDictionary(p => p.Key, p => new AnimationState { name = p.Value.name, length = p.Value.length, speed = p.Value.speed, wrapMode = p.Value.wrapMode });
		}
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		internal List<AudioClip> played = new List<AudioClip>();
		float playingUntil = -1;

		public bool isPlaying => playingUntil >= 0 && (loop || clip == null || Time.time < playingUntil);
		public void Play()
		{
			if (clip == null) return;
			played.Add(clip);
			// The end time ignores pitch, which in Unity changes how long a clip takes to play.
			playingUntil = Time.time + clip.length;
		}
		public void Stop() { playingUntil = -1; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) { if (clip != null) played.Add(clip); }
		internal override void OnCopied() { played = new List<AudioClip>(); }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a shader here, unlike Unity, which gives null for a shader it cannot
		/// find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
		public Shader shader;
		public void SetColor(string propertyName, Color color) { if (propertyName == "_Color") this.color = color; }
		internal Material Copy() => (Material) Clone();
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material own;
		/// <summary>The renderer's own material.</summary>
		public Material material { get => own ??= new Material(); set => own = value; }
		internal override void OnCopied() { own = own?.Copy(); }
	}
	public class MeshRenderer : Renderer { }

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public class Camera : Behaviour
	{
		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main => Scene.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
	}

	public class GUIElement : Behaviour
	{
		/// <summary>True inside the screen rect of transform.position (viewport 0-1) plus pixelInset.</summary>
		public bool HitTest(Vector3 screenPosition)
		{
			var inset = this is GUITexture t ? t.pixelInset : new Rect();
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + inset.x, p.y * Screen.height + inset.y, inset.width, inset.height).Contains(screenPosition);
		}
	}

	public class GUITexture : GUIElement
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	public class GUIText : GUIElement
	{
		public string text = "";
	}
}
