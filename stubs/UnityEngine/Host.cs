// This project's own stand-in for the Unity engine (not Unity's code): the frame loop, scenes and the host's controls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Host
	{
		public static event Action<string> SceneLoaded;
		internal static void Loaded(string name) => SceneLoaded?.Invoke(name);
		public static void Reset() => Engine.Reset();
		public static void RegisterScene(string name, Action build) => Engine.scenes.Add((name, build));
		public static void LoadScene(string name) => Engine.Load(name);
		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Engine.Frame();
		}
		public static void SetMouse(float x, float y) => Input.mouse = new Vector3(x, y);
		public static void SetMouseButton(int button, bool down)
		{
			if (down != Input.held[button]) (down ? Input.down : Input.up)[button] = true;
			Input.held[button] = down;
		}
		public static void SetKey(KeyCode key, bool down) => SetKey(Input.Name(key), down);
		public static void SetKey(string name, bool down)
		{
			name = name.ToLowerInvariant();
			if (down && Input.keys.Add(name)) Input.keysDown.Add(name);
			else if (!down) Input.keys.Remove(name);
		}
		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	static class Engine
	{
		internal const float Step = 1f / 60;
		internal static double time, real, acc;
		internal static bool holding;
		internal static int active = -1;
		internal static string pending;
		internal static List<(string name, Action build)> scenes = new List<(string, Action)>();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> mbs = new List<MonoBehaviour>();
		internal static List<Collider2D> cols = new List<Collider2D>();
		internal static List<Rigidbody2D> bodies = new List<Rigidbody2D>();
		internal static List<Camera> cams = new List<Camera>();
		internal static List<Coroutine> cos = new List<Coroutine>();
		internal static List<(MonoBehaviour m, string n, double t)> invokes = new List<(MonoBehaviour, string, double)>();
		internal static List<(Object o, double t)> kills = new List<(Object, double)>();
		static readonly string[] names = { "Awake", "OnEnable", "Start", "Update", "FixedUpdate", "LateUpdate", "OnDisable", "OnDestroy" };
		static Dictionary<Type, MethodInfo[]> cache = new Dictionary<Type, MethodInfo[]>();
		const BindingFlags BF = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static void Report(Exception e) => Console.Out.WriteLine(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);

		static MethodInfo[] Msgs(Type type)
		{
			if (cache.TryGetValue(type, out MethodInfo[] r)) return r;
			r = new MethodInfo[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				for (Type t = type; r[i] == null && t != typeof(MonoBehaviour); t = t.BaseType) r[i] = t.GetMethod(names[i], BF, null, Type.EmptyTypes, null);
			}
			return cache[type] = r;
		}

		static void Run(MethodInfo mi, MonoBehaviour m, object[] args)
		{
			try
			{
				if (mi.Invoke(m, args) is IEnumerator e) m.StartCoroutine(e);
			}
			catch (Exception e)
			{
				Report(e);
			}
		}

		internal static void Call(MonoBehaviour m, int i)
		{
			if (m.msgs[i] != null) Run(m.msgs[i], m, null);
		}

		internal static void CallNamed(MonoBehaviour m, string name, object arg)
		{
			for (Type t = m.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo mi in t.GetMethods(BF))
				{
					int n = mi.GetParameters().Length;
					if (mi.Name == name && n <= 1)
					{
						Run(mi, m, n == 1 ? new[] { arg } : null);
						return;
					}
				}
			}
		}

		internal static Component Attach(GameObject g, Component c, bool wake)
		{
			c.go = g;
			g.comps.Add(c);
			if (c is MonoBehaviour m)
			{
				m.msgs = Msgs(c.GetType());
				mbs.Add(m);
				if (wake && !holding && g.activeInHierarchy) Wake(m);
			}
			else if (c is Collider2D k) cols.Add(k);
			else if (c is Rigidbody2D b) bodies.Add(b);
			else if (c is Camera cam) cams.Add(cam);
			return c;
		}

		static void Wake(MonoBehaviour m)
		{
			if (!m.awoken)
			{
				m.awoken = true;
				Call(m, 0);
			}
			if (m.en && !m.on && !m.dead && m.go.activeInHierarchy)
			{
				m.on = true;
				Call(m, 1);
			}
		}

		internal static void Sync(GameObject g, bool deep = true)
		{
			bool act = g.activeInHierarchy;
			foreach (Component c in g.comps.ToArray())
			{
				if (!(c is MonoBehaviour m) || m.dead) continue;
				if (act)
				{
					if (holding || !g.activeInHierarchy) break;
					Wake(m);
				}
				else
				{
					if (m.on)
					{
						m.on = false;
						Call(m, 6);
					}
					m.StopAllCoroutines();
				}
			}
			if (deep)
			{
				foreach (Transform k in g.transform.kids.ToArray()) Sync(k.go);
			}
		}

		static void Collect(GameObject g, List<GameObject> l)
		{
			l.Add(g);
			foreach (Transform k in g.transform.kids) Collect(k.go, l);
		}

		internal static void Kill(Object o)
		{
			if (!o) return;
			if (o is GameObject g)
			{
				var l = new List<GameObject>();
				Collect(g, l);
				var ms = l.ConvertAll(x => x.comps.FindAll(c => c is MonoBehaviour)).ConvertAll(x => x.ConvertAll(c => (MonoBehaviour)c));
				ms.ForEach(x => x.ForEach(m => Kill(m, true)));
				ms.ForEach(x => x.ForEach(m => Kill(m, false)));
				foreach (GameObject x in l)
				{
					x.dead = true;
					x.comps.ForEach(c => c.dead = true);
				}
				g.transform.p?.kids.Remove(g.transform);
			}
			else if (o is Component c)
			{
				if (c is Transform) return;
				if (c is MonoBehaviour m)
				{
					Kill(m, true);
					Kill(m, false);
				}
				c.dead = true;
				c.go.comps.Remove(c);
			}
			else o.dead = true;
		}

		static void Kill(MonoBehaviour m, bool disable)
		{
			if (m.dead) return;
			if (disable && m.on)
			{
				m.on = false;
				Call(m, 6);
			}
			else if (!disable)
			{
				m.StopAllCoroutines();
				if (m.awoken) Call(m, 7);
			}
		}

		static void Purge()
		{
			foreach (Coroutine c in cos)
			{
				if (c.done) c.owner.cos.Remove(c);
			}
			cos.RemoveAll(c => c.done);
			objects.RemoveAll(x => x.dead);
			mbs.RemoveAll(x => x.dead);
			cols.RemoveAll(x => x.dead);
			bodies.RemoveAll(x => x.dead);
			cams.RemoveAll(x => x.dead);
			invokes.RemoveAll(x => x.m.dead);
		}

		static void Phase(int k)
		{
			int n = mbs.Count;
			for (int i = 0; i < n; i++)
			{
				MonoBehaviour m = mbs[i];
				if (m.dead || !m.on) continue;
				if (!m.started)
				{
					m.started = true;
					Call(m, 2);
					if (k < 0 || m.dead || !m.on) continue;
				}
				if (k >= 0) Call(m, k);
			}
		}

		internal static void Frame()
		{
			Time.frameCount++;
			float dt = Time.deltaTime;
			time += dt;
			real += Step;
			Phase(-1);
			for (acc += dt; acc >= Time.fixedDeltaTime - 1e-7; acc -= Time.fixedDeltaTime)
			{
				Time.inFixed = true;
				Phase(4);
				foreach (Rigidbody2D b in bodies.ToArray()) b.Step(Time.fixedDeltaTime);
				Time.inFixed = false;
			}
			Phase(3);
			foreach (Coroutine c in cos.ToArray())
			{
				if (c.done) continue;
				if (c.owner.dead || !c.owner.go.activeInHierarchy) c.done = true;
				else if (c.Ready) c.Run();
			}
			foreach (var i in invokes.ToArray())
			{
				if (i.t > time + 1e-9 || !invokes.Remove(i)) continue;
				if (!i.m.dead) CallNamed(i.m, i.n, null);
			}
			Phase(5);
			foreach (var k in kills.ToArray())
			{
				if (k.t <= time + 1e-9 && kills.Remove(k)) Kill(k.o);
			}
			Purge();
			if (pending != null)
			{
				string p = pending;
				pending = null;
				Load(p);
			}
			Input.Clear(false);
		}

		internal static void Load(string name)
		{
			int i = scenes.FindIndex(s => s.name == name);
			if (i < 0)
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered");
				return;
			}
			foreach (GameObject g in objects.ToArray())
			{
				if (!g.dead && g.transform.p == null && !g.keep) Kill(g);
			}
			Purge();
			active = i;
			holding = true;
			try
			{
				scenes[i].build();
			}
			catch (Exception e)
			{
				Report(e);
			}
			finally
			{
				holding = false;
			}
			foreach (GameObject g in objects.ToArray())
			{
				if (!g.dead && g.activeInHierarchy) Sync(g, false);
			}
			Host.Loaded(name);
		}

		internal static void Reset()
		{
			foreach (GameObject g in objects.ToArray())
			{
				if (!g.dead && g.transform.p == null) Kill(g);
			}
			Purge();
			objects.Clear();
			cos.Clear();
			invokes.Clear();
			kills.Clear();
			scenes.Clear();
			pending = null;
			active = -1;
			holding = Time.inFixed = false;
			time = real = acc = 0;
			Time.frameCount = 0;
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
			Host.SetScreen(1024, 768);
			Input.Clear(true);
			Random.rng = new System.Random(12345);
		}

		internal static Object Clone(Object original)
		{
			if (original is Mesh mesh) return mesh.Clone();
			GameObject src = original as GameObject ?? ((Component)original).go;
			var map = new Dictionary<Object, Object>();
			GameObject root = Dup(src, null, map);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = src.transform.position;
			root.transform.localRotation = src.transform.rotation;
			foreach (var kv in map)
			{
				if (kv.Key is Component c && !(c is Transform)) Copy(c, kv.Value, map, 0);
			}
			if (!holding) Sync(root);
			return map[original];
		}

		static GameObject Dup(GameObject s, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(s.name) { layer = s.layer, active = s.active };
			Transform t = g.transform, st = s.transform;
			map[s] = g;
			map[st] = t;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			t.p = parent;
			parent?.kids.Add(t);
			foreach (Component c in s.comps)
			{
				if (!(c is Transform) && !c.dead) map[c] = Attach(g, (Component)Activator.CreateInstance(c.GetType(), true), false);
			}
			foreach (Transform k in st.kids) Dup(k.go, t, map);
			return g;
		}

		static bool Eng(Type t) => t.Assembly == typeof(Object).Assembly;

		static bool Ser(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Ser(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Ser(t.GetGenericArguments()[0]);
			if (Eng(t)) return t.IsValueType;
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
		}

		static void Copy(object s, object d, Dictionary<Object, Object> map, int depth)
		{
			if (s is Behaviour b) ((Behaviour)d).en = b.en;
			bool eng = Eng(s.GetType());
			for (Type t = s.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BF))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || f.IsLiteral) continue;
					if (eng || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Ser(f.FieldType)) f.SetValue(d, Val(f.GetValue(s), f.FieldType, map, depth));
				}
			}
		}

		static object Val(object v, Type t, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || t.IsPrimitive || t.IsEnum || v is string) return v;
			if (v is Object o) return map.TryGetValue(o, out Object c) ? c : o;
			if (v is Array a)
			{
				Type et = t.GetElementType();
				Array r = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(Val(a.GetValue(i), et, map, depth), i);
				return r;
			}
			if (v is IList l)
			{
				var r = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in l) r.Add(Val(x, t.GetGenericArguments()[0], map, depth));
				return r;
			}
			if (Eng(t) || depth > 7) return v;
			object n = t.IsValueType || t.GetConstructor(BF, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			Copy(v, n, map, depth + 1);
			return n;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => Engine.pending = sceneName;
		public static void LoadScene(int sceneBuildIndex)
		{
			if (sceneBuildIndex >= 0 && sceneBuildIndex < Engine.scenes.Count) Engine.pending = Engine.scenes[sceneBuildIndex].name;
			else Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded");
		}
		public static Scene GetActiveScene() => new Scene { name = Engine.active < 0 ? "" : Engine.scenes[Engine.active].name, buildIndex = Engine.active };
	}
}
