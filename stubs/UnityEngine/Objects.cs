// This project's own stand-in for the Unity engine (not Unity's code): objects, components, behaviours and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		int id = ++lastId;
		string objectName = "";
		internal bool destroyed;

		/// <summary>
		/// Reading or setting the name of a destroyed object still works here, whereas Unity throws
		/// a MissingReferenceException.
		/// </summary>
		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		static bool IsNull(Object target)
		{
			return (object)target == null || target.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
			{
				return IsNull(a) && IsNull(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object target)
		{
			return !IsNull(target);
		}

		public override bool Equals(object other)
		{
			return (other == null || other is Object) && this == other as Object;
		}

		public override int GetHashCode()
		{
			return id;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static void Destroy(Object target, float delay = 0)
		{
			if (target)
			{
				Engine.kills.Add(new KillEntry(target, Time.time + delay));
			}
		}

		/// <summary>
		/// Walks up from a child to its root and keeps that root, whereas Unity only accepts root
		/// objects and logs a warning when given a child.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			Transform root = null;
			if (target is GameObject gameObject)
			{
				root = gameObject.transform;
			}
			else if (target is Component component)
			{
				root = component.transform;
			}
			while (root && root.parentTransform)
			{
				root = root.parentTransform;
			}
			if (root)
			{
				root.ownerObject.keepOnLoad = true;
			}
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Engine.Clone(original);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] found = FindObjectsOfType<T>();
			return found.Length > 0 ? found[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject gameObject in Engine.objects)
			{
				if (gameObject.destroyed || !gameObject.activeInHierarchy)
				{
					continue;
				}
				if (gameObject is T matchingObject)
				{
					found.Add(matchingObject);
				}
				foreach (Component component in gameObject.components)
				{
					if (component is T matchingComponent && !component.destroyed)
					{
						found.Add(matchingComponent);
					}
				}
			}
			return found.ToArray();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool keepOnLoad;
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

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && (transform.parentTransform == null || transform.parentTransform.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value || destroyed)
			{
				return;
			}
			active = value;
			Engine.Sync(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (destroyed)
			{
				return null;
			}
			return Engine.Attach(this, (Component)Activator.CreateInstance(componentType, true), true);
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components)
			{
				if (component is T match)
				{
					return match;
				}
			}
			return default;
		}

		public T[] GetComponents<T>()
		{
			return FindComponents<T>(false, false).ToArray();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return FindComponents<T>(true, includeInactive).ToArray();
		}

		List<T> FindComponents<T>(bool deep, bool includeInactive, List<T> found = null)
		{
			if (found == null)
			{
				found = new List<T>();
			}
			if (deep && !includeInactive && !activeInHierarchy)
			{
				return found;
			}
			foreach (Component component in components)
			{
				if (component is T match)
				{
					found.Add(match);
				}
			}
			if (deep)
			{
				foreach (Transform child in transform.children)
				{
					child.gameObject.FindComponents(true, includeInactive, found);
				}
			}
			return found;
		}

		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component component in components.ToArray())
			{
				if (component is MonoBehaviour behaviour && !behaviour.destroyed)
				{
					Engine.CallNamed(behaviour, methodName, value);
				}
			}
		}
	}

	public class Component : Object
	{
		internal GameObject ownerObject;

		public GameObject gameObject
		{
			get { return ownerObject; }
		}

		public Transform transform
		{
			get { return ownerObject.transform; }
		}

		public override string name
		{
			get { return ownerObject.name; }
			set { ownerObject.name = value; }
		}

		public T GetComponent<T>()
		{
			return ownerObject.GetComponent<T>();
		}

		public T[] GetComponents<T>()
		{
			return ownerObject.GetComponents<T>();
		}
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
				{
					return;
				}
				isEnabled = value;
				Changed();
			}
		}

		internal virtual void Changed()
		{
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool isRunning;
		internal bool started;
		internal System.Reflection.MethodInfo[] messages;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		internal override void Changed()
		{
			if (!awoken || destroyed)
			{
				return;
			}
			if (isEnabled && !isRunning && ownerObject.activeInHierarchy)
			{
				isRunning = true;
				Engine.Call(this, 1);
			}
			else if (!isEnabled && isRunning)
			{
				isRunning = false;
				Engine.Call(this, 6);
			}
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (destroyed || !ownerObject.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine();
			coroutine.routine = routine;
			coroutine.owner = this;
			coroutines.Add(coroutine);
			Engine.coroutines.Add(coroutine);
			coroutine.Run();
			return coroutine;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine coroutine in coroutines)
			{
				coroutine.done = true;
			}
			coroutines.Clear();
		}

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new InvokeEntry(this, methodName, Time.time + time));
		}
	}

	public class YieldInstruction
	{
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		internal Coroutine waitingFor;
		internal double resumeTime = -1;
		internal int yieldFrame;

		internal bool Ready
		{
			get
			{
				if (waitingFor != null)
				{
					return waitingFor.done;
				}
				if (resumeTime >= 0)
				{
					return Engine.time >= resumeTime - 1e-9;
				}
				return Time.frameCount > yieldFrame;
			}
		}

		internal void Run()
		{
			waitingFor = null;
			resumeTime = -1;
			try
			{
				if (!routine.MoveNext())
				{
					done = true;
					return;
				}
				object yielded = routine.Current;
				if (yielded is WaitForSeconds wait)
				{
					resumeTime = Engine.time + wait.seconds;
				}
				else if (yielded is Coroutine coroutine)
				{
					waitingFor = coroutine;
				}
				else if (yielded is IEnumerator nested)
				{
					waitingFor = owner.StartCoroutine(nested);
				}
				yieldFrame = Time.frameCount;
			}
			catch (Exception exception)
			{
				done = true;
				Engine.Report(exception);
			}
		}
	}

	public class Animator : Behaviour
	{
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, float length)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.length = length;
			return clip;
		}
	}

	public static class Debug
	{
		public static void Log(object message, Object context = null)
		{
			Console.Out.WriteLine(message ?? "Null");
		}

		public static void LogWarning(object message, Object context = null)
		{
			Console.Out.WriteLine("Warning: " + message);
		}

		public static void LogError(object message, Object context = null)
		{
			Console.Out.WriteLine("Error: " + message);
		}

		/// <summary>
		/// Draws nothing here, unlike Unity, which draws the line in the scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0, bool depthTest = true)
		{
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; }

		/// <summary>
		/// Draws nothing, unlike Unity's Gizmos.DrawLine.
		/// </summary>
		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}
	}

	public static class Application
	{
		/// <summary>
		/// Always false here, whereas Unity returns true while running inside the editor.
		/// </summary>
		public static bool isEditor
		{
			get { return false; }
		}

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
		/// <summary>
		/// The tooltip text is discarded, whereas Unity's attribute keeps it in its tooltip field.
		/// </summary>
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
