// Stand-in for the engine's object model (UnityEngine): Object with its null semantics, GameObject,
// Component, Behaviour, MonoBehaviour and Transform. A plain stand-in, not the engine: it keeps the
// scene as a list, runs the scripts' messages by reflection and does the transform maths.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";
		public virtual string name { get => objectName; set => objectName = value; }

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && IsNull(this);
		public override int GetHashCode() => base.GetHashCode();
		/// <summary>
		/// Unity's ToString adds the type in brackets after the name, as in "Hand
		/// (UnityEngine.GameObject)", while this one gives the bare name.
		/// </summary>
		public override string ToString() => name;

		/// <summary>Takes effect at the end of the frame (or t seconds of game time later).</summary>
		public static void Destroy(Object obj, float t = 0) { if (!IsNull(obj)) Scene.destroyQueue.Add((obj, Time.time + t)); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject or a component can be copied, because any other Object fails this
			// cast, whereas Unity clones any Object, materials included.
			GameObject source = original is Component c ? c.gameObject : (GameObject) original;
			var map = new Dictionary<Object, Object>();
			GameObject copy = Scene.Copy(source.transform, map).gameObject;
			foreach (Object o in map.Values) Scene.Remap(o, map);
			copy.transform.parent = null;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Scene.Join(copy);
			return map[original];
		}

		internal Object Clone() => (Object) MemberwiseClone();
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool prefab;
		bool activeSelf = true;
		/// <summary>
		/// Any string is taken as a tag, while Unity throws when a tag is set to, or searched by
		/// FindWithTag for, a name not defined in the project.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name) : this(name, false) { }
		public GameObject() : this("New Game Object") { }
		internal GameObject(string name, bool prefab)
		{
			this.name = name;
			this.prefab = prefab;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Scene.objects.Add(this);
		}

		/// <summary>The object's own flag; an object is live when it and all its parents are active.</summary>
		public bool active { get => activeSelf; set => activeSelf = value; }
		internal bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool inScene => !destroyed && !transform.root.gameObject.prefab;
		internal bool live => inScene && activeInHierarchy;

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = (Component) Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (inScene) Scene.Awaken(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T) AddComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		public T GetComponent<T>() where T : Component => (T) GetComponent(typeof(T));

		public Animation animation => GetComponent<Animation>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Renderer renderer => GetComponent<Renderer>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();
		public GUITexture guiTexture => GetComponent<GUITexture>();
		public GUIText guiText => GetComponent<GUIText>();
		public Camera camera => GetComponent<Camera>();
		public GameObject gameObject => this;

		public void SendMessage(string methodName, object value = null) => Scene.Send(this, methodName, value);

		/// <summary>By name among live objects, or by path from the root ("/A/b/c") or from any root ("A/b").</summary>
		public static GameObject Find(string name)
		{
			if (name.Contains('/'))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject g in Scene.Live().Where(g => g.transform.parent == null && g.name == parts[0]))
				{
					Transform t = parts.Length == 1 ? g.transform : g.transform.Find(parts[1]);
					if (t != null && t.gameObject.live) return t.gameObject;
				}
				return null;
			}
			return Scene.Live().FirstOrDefault(g => g.name == name);
		}
		public static GameObject FindWithTag(string tag) => Scene.Live().FirstOrDefault(g => g.tag == tag);
		public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Scene.Live().Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public Animation animation => gameObject.animation;
		public AudioSource audio => gameObject.audio;
		public Renderer renderer => gameObject.renderer;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Collider collider => gameObject.collider;
		public ParticleEmitter particleEmitter => gameObject.particleEmitter;
		public GUITexture guiTexture => gameObject.guiTexture;
		public GUIText guiText => gameObject.guiText;
		public Camera camera => gameObject.camera;
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);

		/// <summary>Gives a copy its own state where a field copy would share it (lists, materials).</summary>
		internal virtual void OnCopied() { }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain flag: setting it calls neither OnEnable nor OnDisable, as Unity does.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public Coroutine StartCoroutine(IEnumerator routine) => Scene.StartCoroutine(this, routine);
		public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);
		public static void print(object message) => Debug.Log(message);
	}

	public sealed class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>Setting the parent keeps the world pose.</summary>
		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 p = position; Quaternion r = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				// Only position and rotation are kept and localScale stays as it was, whereas
				// Unity also adjusts it to keep the world scale.
				position = p; rotation = r;
			}
		}
		public Transform root => parent == null ? this : parent.root;
		public int childCount => children.Count;
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.TransformPoint(localPosition);
			set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Vector3 up => rotation * Vector3.up;

		/// <summary>
		/// Scales multiply axis by axis with no regard for the rotations between levels, so
		/// non-uniform scale under a rotated parent gives other points than Unity's matrices.
		/// </summary>
		Vector3 scale => parent == null ? localScale : Vector3.Scale(parent.scale, localScale);
		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(scale, p);
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = scale, l = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public Vector3 TransformDirection(float x, float y, float z) => TransformDirection(new Vector3(x, y, z));

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => Rotate(new Vector3(x, y, z), relativeTo);
		public void Translate(Vector3 v, Space relativeTo = Space.Self) => position += relativeTo == Space.Self ? TransformDirection(v) : v;
		public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);
		public void LookAt(Vector3 target) => rotation = Quaternion.LookRotation(target - position);
		public void LookAt(Transform target) => LookAt(target.position);

		/// <summary>A child by name, or by a path of names ("a/b").</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
				if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
			return t;
		}
	}

	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public enum Space { World, Self }
}
