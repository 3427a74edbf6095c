// This project's own stand-in for the Unity engine (not Unity's code): objects, components, behaviours and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int ids;
		int id = ++ids;
		string n = "";
		internal bool dead;
		public virtual string name
		{
			get { return n; }
			set { n = value; }
		}
		static bool Null(Object o) => (object)o == null || o.dead;
		public static bool operator ==(Object a, Object b) => Null(a) || Null(b) ? Null(a) && Null(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Null(o);
		public override bool Equals(object o) => (o == null || o is Object) && this == o as Object;
		public override int GetHashCode() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public static void Destroy(Object o, float t = 0)
		{
			if (o) Engine.kills.Add((o, Time.time + t));
		}
		public static void DontDestroyOnLoad(Object o)
		{
			Transform t = o is GameObject g ? g.transform : (o as Component)?.transform;
			while (t && t.p) t = t.p;
			if (t) t.go.keep = true;
		}
		public static Object Instantiate(Object original) => Engine.Clone(original);
		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original);
		public static T FindObjectOfType<T>() where T : Object
		{
			T[] a = FindObjectsOfType<T>();
			return a.Length > 0 ? a[0] : null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var l = new List<T>();
			foreach (GameObject g in Engine.objects)
			{
				if (g.dead || !g.activeInHierarchy) continue;
				if (g is T gt) l.Add(gt);
				foreach (Component c in g.comps)
				{
					if (c is T t && !c.dead) l.Add(t);
				}
			}
			return l.ToArray();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool active = true, keep;
		public int layer;
		public GameObject() : this("New Game Object")
		{
		}
		public GameObject(string name)
		{
			this.name = name;
			Engine.Attach(this, new Transform(), false);
			Engine.objects.Add(this);
		}
		public Transform transform => (Transform)comps[0];
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.p == null || transform.p.gameObject.activeInHierarchy);
		public void SetActive(bool value)
		{
			if (active == value || dead) return;
			active = value;
			Engine.Sync(this);
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type t) => dead ? null : Engine.Attach(this, (Component)Activator.CreateInstance(t, true), true);
		public T GetComponent<T>()
		{
			foreach (Component c in comps)
			{
				if (c is T t) return t;
			}
			return default;
		}
		public Component GetComponent(Type t) => comps.Find(c => t.IsInstanceOfType(c));
		public T[] GetComponents<T>() => Get<T>(false, false).ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			var l = Get<T>(true, includeInactive);
			return l.Count > 0 ? l[0] : default;
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Get<T>(true, includeInactive).ToArray();
		List<T> Get<T>(bool deep, bool inactive, List<T> l = null)
		{
			l = l ?? new List<T>();
			if (deep && !inactive && !activeInHierarchy) return l;
			foreach (Component c in comps)
			{
				if (c is T t) l.Add(t);
			}
			if (deep)
			{
				foreach (Transform k in transform.kids) k.gameObject.Get(true, inactive, l);
			}
			return l;
		}
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in comps.ToArray())
			{
				if (c is MonoBehaviour m && !m.dead) Engine.CallNamed(m, methodName, value);
			}
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name
		{
			get { return go.name; }
			set { go.name = value; }
		}
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type t) => go.GetComponent(t);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);
	}

	public class Behaviour : Component
	{
		internal bool en = true;
		public bool enabled
		{
			get { return en; }
			set
			{
				if (en == value) return;
				en = value;
				Changed();
			}
		}
		internal virtual void Changed()
		{
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, on, started;
		internal System.Reflection.MethodInfo[] msgs;
		internal List<Coroutine> cos = new List<Coroutine>();
		internal override void Changed()
		{
			if (!awoken || dead) return;
			if (en && !on && go.activeInHierarchy)
			{
				on = true;
				Engine.Call(this, 1);
			}
			else if (!en && on)
			{
				on = false;
				Engine.Call(this, 6);
			}
		}
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (dead || !go.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { it = routine, owner = this };
			cos.Add(c);
			Engine.cos.Add(c);
			c.Run();
			return c;
		}
		public void StopAllCoroutines()
		{
			cos.ForEach(c => c.done = true);
			cos.Clear();
		}
		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
	}

	public class YieldInstruction
	{
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal float s;
		public WaitForSeconds(float seconds)
		{
			s = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator it;
		internal MonoBehaviour owner;
		internal bool done;
		internal Coroutine sub;
		internal double until = -1;
		internal int frame;
		internal bool Ready => sub != null ? sub.done : until >= 0 ? Engine.time >= until - 1e-9 : Time.frameCount > frame;
		internal void Run()
		{
			sub = null;
			until = -1;
			try
			{
				if (!it.MoveNext())
				{
					done = true;
					return;
				}
				object y = it.Current;
				if (y is WaitForSeconds w) until = Engine.time + w.s;
				else if (y is Coroutine c) sub = c;
				else if (y is IEnumerator e) sub = owner.StartCoroutine(e);
				frame = Time.frameCount;
			}
			catch (Exception e)
			{
				done = true;
				Engine.Report(e);
			}
		}
	}

	public class Animator : Behaviour
	{
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, float length) => new AudioClip { name = name, length = length };
	}

	public static class Debug
	{
		public static void Log(object message, Object context = null) => Console.Out.WriteLine(message ?? "Null");
		public static void LogWarning(object message, Object context = null) => Console.Out.WriteLine("Warning: " + message);
		public static void LogError(object message, Object context = null) => Console.Out.WriteLine("Error: " + message);
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0, bool depthTest = true)
		{
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}
	}

	public static class Application
	{
		public static bool isEditor => false;
		public static int targetFrameRate { get; set; } = -1;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string itemName)
		{
		}
	}
}
