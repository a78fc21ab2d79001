// Stand-in for the engine's player loop (UnityEngine): the scene list, the scripts' messages found by
// reflection, coroutines, copies made by Instantiate and the frame order. Internal to the stand-in;
// the host drives it through Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal object waitingOn;
		internal float resumeAt;
		internal int frame;
	}

	internal static class Scene
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(Object target, float at)> destroyQueue = new List<(Object, float)>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static int frame;
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

		internal static IEnumerable<GameObject> Live() => objects.Where(g => g.live).ToList();

		/// <summary>Methods of that name declared on the type or its bases, whatever their access.</summary>
		internal static MethodInfo[] Methods(Type type, string name)
		{
			if (methodCache.TryGetValue((type, name), out MethodInfo[] found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && !list.Any(b => b.GetBaseDefinition() == m.GetBaseDefinition())));
			return methodCache[(type, name)] = list.ToArray();
		}

		/// <summary>Calls a parameterless message.</summary>
		internal static void Call(Component c, string name)
		{
			MethodInfo m = Methods(c.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
			if (m != null) Invoke(c, m, null);
		}

		/// <summary>Runs a script's method with the exception it throws; an IEnumerator result runs as a coroutine.</summary>
		static void Invoke(Component c, MethodInfo m, object[] args)
		{
			object result;
			// A script's exception reaches the caller here, rethrown with its own stack trace, so
			// it can end a Host frame; Unity instead logs an exception thrown by a script's
			// message and goes on with the frame.
			try { result = m.Invoke(c, args); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
			if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
		}

		internal static void Awaken(Component c)
		{
			Call(c, "Awake");
			if (!c.destroyed) Call(c, "Main");
		}

		internal static void Send(GameObject go, string name, object value)
		{
			bool received = false;
			foreach (Component c in go.components.ToList())
			{
				MethodInfo[] ms = Methods(c.GetType(), name);
				MethodInfo m = ms.FirstOrDefault(x => x.GetParameters().Length == (value == null ? 0 : 1)) ?? ms.FirstOrDefault(x => x.GetParameters().Length == 0);
				if (m == null || c.destroyed) continue;
				received = true;
				object[] args = null;
				if (m.GetParameters().Length == 1)
				{
					Type p = m.GetParameters()[0].ParameterType;
					args = new[] { value is IConvertible && p.IsPrimitive && !p.IsInstanceOfType(value) ? Convert.ChangeType(value, p) : value };
				}
				Invoke(c, m, args);
			}
			if (!received) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine, frame = frame };
			Step(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			if (!co.routine.MoveNext()) { co.done = true; return; }
			co.waitingOn = co.routine.Current;
			if (co.waitingOn is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
		}

		static bool Ready(Coroutine co) =>
			co.waitingOn is WaitForSeconds ? Time.time >= co.resumeAt - 1e-5f
			: co.waitingOn is Coroutine nested ? nested.done
			: true;

		internal static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.done || !co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
				if (Ready(co) && (co.frame != frame || co.waitingOn != null)) Step(co); // yield null: the next frame
			}
			coroutines.RemoveAll(co => co.done);
		}

		/// <summary>Copies a transform's object with its children and components (fields copied).</summary>
		internal static Transform Copy(Transform source, Dictionary<Object, Object> map)
		{
			GameObject src = source.gameObject;
			var copy = new GameObject(src.name, true) { tag = src.tag, active = src.active };
			map[src] = copy;
			map[source] = copy.transform;
			copy.transform.localPosition = source.localPosition;
			copy.transform.localRotation = source.localRotation;
			copy.transform.localScale = source.localScale;
			foreach (Component c in src.components.Where(c => !(c is Transform) && !c.destroyed))
			{
				Component k = (Component) c.Clone();
				k.gameObject = copy;
				if (k is MonoBehaviour mb) mb.started = false;
				k.OnCopied();
				copy.components.Add(k);
				map[c] = k;
			}
			foreach (Transform child in source) Copy(child, map).parent = copy.transform;
			copy.prefab = false;
			return copy.transform;
		}

		/// <summary>Points a copy's references into the copied tree at the copies.</summary>
		internal static void Remap(Object o, Dictionary<Object, Object> map)
		{
			if (!(o is Component) || o is Transform) return;
			for (Type t = o.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(o);
					if (v is Object u && !ReferenceEquals(u, o) && map.TryGetValue(u, out Object to)) f.SetValue(o, to);
					else if (v is Object[] arr && arr.Any(e => e is object && map.ContainsKey(e)))
					{
						var a = (Object[]) arr.Clone();
						for (int i = 0; i < a.Length; i++) if (a[i] is object && map.TryGetValue(a[i], out Object m)) a[i] = m;
						f.SetValue(o, a);
					}
				}
		}

		/// <summary>A copy joins the scene: every component in its tree gets Awake and Main.</summary>
		internal static void Join(GameObject root)
		{
			// Awake and Main run here on every component in the copy's tree, inactive objects
			// included; Unity holds back Awake on an inactive object until that object is
			// activated.
			foreach (Component c in Tree(root).SelectMany(g => g.components).ToList())
				if (!c.destroyed && !(c is Transform)) Awaken(c);
		}

		static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.transform.children.SelectMany(t => Tree(t.gameObject)));

		internal static void DestroyNow(Object target)
		{
			if (target is GameObject g)
			{
				foreach (GameObject x in Tree(g).ToList()) { x.destroyed = true; x.components.ForEach(c => c.destroyed = true); objects.Remove(x); }
				g.transform.parent?.children.Remove(g.transform);
			}
			else if (target is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
			else target.destroyed = true;
		}

		internal static IEnumerable<MonoBehaviour> Behaviours() =>
			Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

		internal static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (!b.destroyed && b.enabled && b.gameObject.live) Call(b, message);
		}
	}
}
