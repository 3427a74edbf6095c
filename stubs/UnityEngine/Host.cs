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

		internal static void Loaded(string name)
		{
			SceneLoaded?.Invoke(name);
		}

		public static void Reset()
		{
			Engine.Reset();
		}

		public static void RegisterScene(string name, Action build)
		{
			Engine.scenes.Add(new SceneEntry(name, build));
		}

		public static void LoadScene(string name)
		{
			Engine.Load(name);
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
			{
				Engine.Frame();
			}
		}

		public static void SetMouse(float x, float y)
		{
			Input.mousePoint = new Vector3(x, y);
		}

		public static void SetMouseButton(int button, bool down)
		{
			if (down != Input.buttonsHeld[button])
			{
				if (down)
				{
					Input.buttonsDown[button] = true;
				}
				else
				{
					Input.buttonsUp[button] = true;
				}
			}
			Input.buttonsHeld[button] = down;
		}

		public static void SetKey(string name, bool down)
		{
			name = name.ToLowerInvariant();
			if (down && Input.keysHeld.Add(name))
			{
				Input.keysDown.Add(name);
			}
			else if (!down)
			{
				Input.keysHeld.Remove(name);
			}
		}

		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	class SceneEntry
	{
		public string name;
		public Action build;

		public SceneEntry(string name, Action build)
		{
			this.name = name;
			this.build = build;
		}
	}

	class InvokeEntry
	{
		public MonoBehaviour behaviour;
		public string methodName;
		public double time;

		public InvokeEntry(MonoBehaviour behaviour, string methodName, double time)
		{
			this.behaviour = behaviour;
			this.methodName = methodName;
			this.time = time;
		}
	}

	class KillEntry
	{
		public Object target;
		public double time;

		public KillEntry(Object target, double time)
		{
			this.target = target;
			this.time = time;
		}
	}

	static class Engine
	{
		internal const float Step = 1f / 60;
		internal static double time;
		internal static double realTime;
		internal static double fixedTimeAccumulator;
		internal static bool buildingScene;
		internal static int activeSceneIndex = -1;
		internal static string pendingScene;
		internal static List<SceneEntry> scenes = new List<SceneEntry>();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Collider2D> colliders = new List<Collider2D>();
		internal static List<Rigidbody2D> bodies = new List<Rigidbody2D>();
		internal static List<Camera> cameras = new List<Camera>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<InvokeEntry> invokes = new List<InvokeEntry>();
		internal static List<KillEntry> kills = new List<KillEntry>();
		static readonly string[] messageNames = { "Awake", "OnEnable", "Start", "Update", "FixedUpdate", "LateUpdate", "OnDisable", "OnDestroy" };
		static Dictionary<Type, MethodInfo[]> messageCache = new Dictionary<Type, MethodInfo[]>();
		const BindingFlags DeclaredInstanceMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>
		/// An exception from a script is printed to standard output, unwrapped from the reflection
		/// wrapper, and the loop goes on; Unity writes it to its log instead.
		/// </summary>
		internal static void Report(Exception exception)
		{
			Exception shown = exception;
			if (exception is TargetInvocationException && exception.InnerException != null)
			{
				shown = exception.InnerException;
			}
			Console.Out.WriteLine(shown);
		}

		static MethodInfo[] FindMessages(Type type)
		{
			MethodInfo[] messages;
			if (messageCache.TryGetValue(type, out messages))
			{
				return messages;
			}
			messages = new MethodInfo[messageNames.Length];
			for (int i = 0; i < messageNames.Length; i++)
			{
				for (Type declaring = type; messages[i] == null && declaring != typeof(MonoBehaviour); declaring = declaring.BaseType)
				{
					messages[i] = declaring.GetMethod(messageNames[i], DeclaredInstanceMembers, null, Type.EmptyTypes, null);
				}
			}
			messageCache[type] = messages;
			return messages;
		}

		static void Run(MethodInfo method, MonoBehaviour behaviour, object[] arguments)
		{
			try
			{
				if (method.Invoke(behaviour, arguments) is IEnumerator routine)
				{
					behaviour.StartCoroutine(routine);
				}
			}
			catch (Exception exception)
			{
				Report(exception);
			}
		}

		internal static void Call(MonoBehaviour behaviour, int message)
		{
			if (behaviour.messages[message] != null)
			{
				Run(behaviour.messages[message], behaviour, null);
			}
		}

		internal static void CallNamed(MonoBehaviour behaviour, string name, object argument)
		{
			for (Type declaring = behaviour.GetType(); declaring != typeof(MonoBehaviour); declaring = declaring.BaseType)
			{
				foreach (MethodInfo method in declaring.GetMethods(DeclaredInstanceMembers))
				{
					int parameterCount = method.GetParameters().Length;
					if (method.Name == name && parameterCount <= 1)
					{
						Run(method, behaviour, parameterCount == 1 ? new[] { argument } : null);
						return;
					}
				}
			}
		}

		internal static Component Attach(GameObject gameObject, Component component, bool wake)
		{
			component.ownerObject = gameObject;
			gameObject.components.Add(component);
			if (component is MonoBehaviour behaviour)
			{
				behaviour.messages = FindMessages(component.GetType());
				behaviours.Add(behaviour);
				if (wake && !buildingScene && gameObject.activeInHierarchy)
				{
					Wake(behaviour);
				}
			}
			else if (component is Collider2D collider)
			{
				colliders.Add(collider);
			}
			else if (component is Rigidbody2D body)
			{
				bodies.Add(body);
			}
			else if (component is Camera camera)
			{
				cameras.Add(camera);
			}
			return component;
		}

		static void Wake(MonoBehaviour behaviour)
		{
			if (!behaviour.awoken)
			{
				behaviour.awoken = true;
				Call(behaviour, 0);
			}
			if (behaviour.isEnabled && !behaviour.isRunning && !behaviour.destroyed && behaviour.ownerObject.activeInHierarchy)
			{
				behaviour.isRunning = true;
				Call(behaviour, 1);
			}
		}

		internal static void Sync(GameObject gameObject, bool deep = true)
		{
			bool active = gameObject.activeInHierarchy;
			foreach (Component component in gameObject.components.ToArray())
			{
				if (!(component is MonoBehaviour behaviour) || behaviour.destroyed)
				{
					continue;
				}
				if (active)
				{
					if (buildingScene || !gameObject.activeInHierarchy)
					{
						break;
					}
					Wake(behaviour);
				}
				else
				{
					if (behaviour.isRunning)
					{
						behaviour.isRunning = false;
						Call(behaviour, 6);
					}
					behaviour.StopAllCoroutines();
				}
			}
			if (deep)
			{
				foreach (Transform child in gameObject.transform.children.ToArray())
				{
					Sync(child.ownerObject);
				}
			}
		}

		static void Collect(GameObject gameObject, List<GameObject> family)
		{
			family.Add(gameObject);
			foreach (Transform child in gameObject.transform.children)
			{
				Collect(child.ownerObject, family);
			}
		}

		internal static void Kill(Object target)
		{
			if (!target)
			{
				return;
			}
			if (target is GameObject gameObject)
			{
				List<GameObject> family = new List<GameObject>();
				Collect(gameObject, family);
				List<MonoBehaviour> familyBehaviours = new List<MonoBehaviour>();
				foreach (GameObject member in family)
				{
					foreach (Component component in member.components)
					{
						if (component is MonoBehaviour behaviour)
						{
							familyBehaviours.Add(behaviour);
						}
					}
				}
				foreach (MonoBehaviour behaviour in familyBehaviours)
				{
					Kill(behaviour, true);
				}
				foreach (MonoBehaviour behaviour in familyBehaviours)
				{
					Kill(behaviour, false);
				}
				foreach (GameObject member in family)
				{
					member.destroyed = true;
					foreach (Component component in member.components)
					{
						component.destroyed = true;
					}
				}
				Transform parent = gameObject.transform.parentTransform;
				if ((object)parent != null)
				{
					parent.children.Remove(gameObject.transform);
				}
			}
			else if (target is Component component)
			{
				// Destroying a Transform is ignored here without any message, whereas Unity
				// refuses it and logs an error.
				if (component is Transform)
				{
					return;
				}
				if (component is MonoBehaviour behaviour)
				{
					Kill(behaviour, true);
					Kill(behaviour, false);
				}
				component.destroyed = true;
				component.ownerObject.components.Remove(component);
			}
			else
			{
				target.destroyed = true;
			}
		}

		static void Kill(MonoBehaviour behaviour, bool disable)
		{
			if (behaviour.destroyed)
			{
				return;
			}
			if (disable && behaviour.isRunning)
			{
				behaviour.isRunning = false;
				Call(behaviour, 6);
			}
			else if (!disable)
			{
				behaviour.StopAllCoroutines();
				if (behaviour.awoken)
				{
					Call(behaviour, 7);
				}
			}
		}

		static void RemoveDestroyed<T>(List<T> list) where T : Object
		{
			for (int i = list.Count - 1; i >= 0; i--)
			{
				if (list[i].destroyed)
				{
					list.RemoveAt(i);
				}
			}
		}

		static void Purge()
		{
			foreach (Coroutine coroutine in coroutines)
			{
				if (coroutine.done)
				{
					coroutine.owner.coroutines.Remove(coroutine);
				}
			}
			for (int i = coroutines.Count - 1; i >= 0; i--)
			{
				if (coroutines[i].done)
				{
					coroutines.RemoveAt(i);
				}
			}
			RemoveDestroyed(objects);
			RemoveDestroyed(behaviours);
			RemoveDestroyed(colliders);
			RemoveDestroyed(bodies);
			RemoveDestroyed(cameras);
			for (int i = invokes.Count - 1; i >= 0; i--)
			{
				if (invokes[i].behaviour.destroyed)
				{
					invokes.RemoveAt(i);
				}
			}
		}

		static void Phase(int message)
		{
			int count = behaviours.Count;
			for (int i = 0; i < count; i++)
			{
				MonoBehaviour behaviour = behaviours[i];
				if (behaviour.destroyed || !behaviour.isRunning)
				{
					continue;
				}
				if (!behaviour.started)
				{
					behaviour.started = true;
					Call(behaviour, 2);
					if (message < 0 || behaviour.destroyed || !behaviour.isRunning)
					{
						continue;
					}
				}
				if (message >= 0)
				{
					Call(behaviour, message);
				}
			}
		}

		internal static void Frame()
		{
			Time.frameCount++;
			float deltaTime = Time.deltaTime;
			time += deltaTime;
			// Real time advances a fixed 1/60 s per frame whatever Time.deltaTime is, while in
			// Unity it follows the wall clock.
			realTime += Step;
			Phase(-1);
			for (fixedTimeAccumulator += deltaTime; fixedTimeAccumulator >= Time.fixedDeltaTime - 1e-7; fixedTimeAccumulator -= Time.fixedDeltaTime)
			{
				Time.inFixedStep = true;
				Phase(4);
				foreach (Rigidbody2D body in bodies.ToArray())
				{
					body.Step(Time.fixedDeltaTime);
				}
				Time.inFixedStep = false;
			}
			Phase(3);
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (coroutine.done)
				{
					continue;
				}
				if (coroutine.owner.destroyed || !coroutine.owner.ownerObject.activeInHierarchy)
				{
					coroutine.done = true;
				}
				else if (coroutine.Ready)
				{
					coroutine.Run();
				}
			}
			foreach (InvokeEntry invoke in invokes.ToArray())
			{
				if (invoke.time > time + 1e-9 || !invokes.Remove(invoke))
				{
					continue;
				}
				if (!invoke.behaviour.destroyed)
				{
					CallNamed(invoke.behaviour, invoke.methodName, null);
				}
			}
			Phase(5);
			foreach (KillEntry kill in kills.ToArray())
			{
				if (kill.time <= time + 1e-9 && kills.Remove(kill))
				{
					Kill(kill.target);
				}
			}
			Purge();
			if (pendingScene != null)
			{
				string sceneName = pendingScene;
				pendingScene = null;
				Load(sceneName);
			}
			Input.Clear(false);
		}

		internal static void Load(string name)
		{
			int index = -1;
			for (int i = 0; i < scenes.Count; i++)
			{
				if (scenes[i].name == name)
				{
					index = i;
					break;
				}
			}
			if (index < 0)
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered");
				return;
			}
			foreach (GameObject gameObject in objects.ToArray())
			{
				if (!gameObject.destroyed && gameObject.transform.parentTransform == null && !gameObject.keepOnLoad)
				{
					Kill(gameObject);
				}
			}
			Purge();
			activeSceneIndex = index;
			buildingScene = true;
			try
			{
				scenes[index].build();
			}
			catch (Exception exception)
			{
				Report(exception);
			}
			finally
			{
				buildingScene = false;
			}
			foreach (GameObject gameObject in objects.ToArray())
			{
				if (!gameObject.destroyed && gameObject.activeInHierarchy)
				{
					Sync(gameObject, false);
				}
			}
			Host.Loaded(name);
		}

		internal static void Reset()
		{
			foreach (GameObject gameObject in objects.ToArray())
			{
				if (!gameObject.destroyed && gameObject.transform.parentTransform == null)
				{
					Kill(gameObject);
				}
			}
			Purge();
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			kills.Clear();
			scenes.Clear();
			pendingScene = null;
			activeSceneIndex = -1;
			buildingScene = false;
			Time.inFixedStep = false;
			time = 0;
			realTime = 0;
			fixedTimeAccumulator = 0;
			Time.frameCount = 0;
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
			Host.SetScreen(1024, 768);
			Input.Clear(true);
			// Random is reseeded with the same fixed value on every reset, so runs repeat one
			// sequence, unlike Unity, which seeds it differently at each start.
			Random.generator = new System.Random(12345);
		}

		internal static Object Clone(Object original)
		{
			if (original is Mesh mesh)
			{
				return mesh.Clone();
			}
			GameObject source;
			if (original is GameObject originalObject)
			{
				source = originalObject;
			}
			else
			{
				source = ((Component)original).ownerObject;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = Duplicate(source, null, map);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = source.transform.position;
			root.transform.localRotation = source.transform.rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component component && !(component is Transform))
				{
					CopyFields(component, pair.Value, map, 0);
				}
			}
			if (!buildingScene)
			{
				Sync(root);
			}
			return map[original];
		}

		static GameObject Duplicate(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.layer = source.layer;
			copy.active = source.active;
			Transform copyTransform = copy.transform;
			Transform sourceTransform = source.transform;
			map[source] = copy;
			map[sourceTransform] = copyTransform;
			copyTransform.localPosition = sourceTransform.localPosition;
			copyTransform.localRotation = sourceTransform.localRotation;
			copyTransform.localScale = sourceTransform.localScale;
			copyTransform.parentTransform = parent;
			if ((object)parent != null)
			{
				parent.children.Add(copyTransform);
			}
			foreach (Component component in source.components)
			{
				if (!(component is Transform) && !component.destroyed)
				{
					Component componentCopy = Attach(copy, (Component)Activator.CreateInstance(component.GetType(), true), false);
					map[component] = componentCopy;
				}
			}
			foreach (Transform child in sourceTransform.children)
			{
				Duplicate(child.ownerObject, copyTransform, map);
			}
			return copy;
		}

		static bool IsEngineType(Type type)
		{
			return type.Assembly == typeof(Object).Assembly;
		}

		static bool IsSerializable(Type type)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
			{
				return true;
			}
			if (type.IsArray)
			{
				return type.GetArrayRank() == 1 && IsSerializable(type.GetElementType());
			}
			if (type.IsGenericType)
			{
				return type.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(type.GetGenericArguments()[0]);
			}
			if (IsEngineType(type))
			{
				return type.IsValueType;
			}
			return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && !typeof(Delegate).IsAssignableFrom(type) && type.Assembly != typeof(object).Assembly;
		}

		static void CopyFields(object source, object destination, Dictionary<Object, Object> map, int depth)
		{
			if (source is Behaviour sourceBehaviour)
			{
				((Behaviour)destination).isEnabled = sourceBehaviour.isEnabled;
			}
			bool isEngine = IsEngineType(source.GetType());
			for (Type declaring = source.GetType(); declaring != typeof(MonoBehaviour) && declaring != typeof(Behaviour) && declaring != typeof(Component) && declaring != typeof(object); declaring = declaring.BaseType)
			{
				foreach (FieldInfo field in declaring.GetFields(DeclaredInstanceMembers))
				{
					if (field.IsDefined(typeof(NonSerializedAttribute)) || field.IsInitOnly || field.IsLiteral)
					{
						continue;
					}
					if (isEngine || (field.IsPublic || field.IsDefined(typeof(SerializeField))) && IsSerializable(field.FieldType))
					{
						field.SetValue(destination, CloneValue(field.GetValue(source), field.FieldType, map, depth));
					}
				}
			}
		}

		static object CloneValue(object value, Type type, Dictionary<Object, Object> map, int depth)
		{
			if (value == null || type.IsPrimitive || type.IsEnum || value is string)
			{
				return value;
			}
			if (value is Object original)
			{
				Object clone;
				if (map.TryGetValue(original, out clone))
				{
					return clone;
				}
				return original;
			}
			if (value is Array array)
			{
				Type elementType = type.GetElementType();
				Array result = Array.CreateInstance(elementType, array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					result.SetValue(CloneValue(array.GetValue(i), elementType, map, depth), i);
				}
				return result;
			}
			if (value is IList list)
			{
				IList result = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
				{
					result.Add(CloneValue(item, type.GetGenericArguments()[0], map, depth));
				}
				return result;
			}
			if (IsEngineType(type) || depth > 7)
			{
				return value;
			}
			object copy;
			if (type.IsValueType || type.GetConstructor(DeclaredInstanceMembers, null, Type.EmptyTypes, null) != null)
			{
				copy = Activator.CreateInstance(type, true);
			}
			else
			{
				copy = RuntimeHelpers.GetUninitializedObject(type);
			}
			CopyFields(value, copy, map, depth + 1);
			return copy;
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
		/// <summary>
		/// The load waits for the end of the current Frame, and Engine.Load reports an unknown name
		/// only then, whereas Unity logs that error at the call.
		/// </summary>
		public static void LoadScene(string sceneName)
		{
			Engine.pendingScene = sceneName;
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			if (sceneBuildIndex >= 0 && sceneBuildIndex < Engine.scenes.Count)
			{
				Engine.pendingScene = Engine.scenes[sceneBuildIndex].name;
			}
			else
			{
				Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded");
			}
		}

		public static Scene GetActiveScene()
		{
			Scene scene = new Scene();
			scene.name = Engine.activeSceneIndex < 0 ? "" : Engine.scenes[Engine.activeSceneIndex].name;
			scene.buildIndex = Engine.activeSceneIndex;
			return scene;
		}
	}
}
