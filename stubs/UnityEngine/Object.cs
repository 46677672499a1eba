// Stand-in for the Unity engine, not Unity's code: objects in a transform hierarchy, scripts and
// the messages, coroutines and timers that the engine runs for them, just enough for this game's
// scripts to run off the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		// As in Unity, a destroyed object compares equal to null and tests false.
		public static bool operator ==(Object a, Object b)
		{
			bool aGone = ReferenceEquals(a, null) || a.destroyed;
			bool bGone = ReferenceEquals(b, null) || b.destroyed;
			return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object obj) => obj != null;

		public override bool Equals(object other) => ReferenceEquals(this, other);

		public override int GetHashCode() => base.GetHashCode();

		public static void Destroy(Object obj) => Destroy(obj, 0f);

		public static void Destroy(Object obj, float t)
		{
			Engine.Later(t, () => obj?.DestroyNow());
		}

		internal virtual void DestroyNow()
		{
			destroyed = true;
		}

		/// <summary>Copies a GameObject with its components and children.</summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject copy = (original as GameObject).Copy(null);
			copy.transform.position = position;
			return copy as T;
		}

		internal Object Clone() => (Object)MemberwiseClone();
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();

		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform { get; private set; }

		public GameObject gameObject => this;

		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>Awake and OnEnable, or OnDisable, reach the scripts whose activeInHierarchy changes.</summary>
		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (activeInHierarchy != was)
			{
				HierarchyChanged(!was);
			}
		}

		internal void HierarchyChanged(bool active)
		{
			foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
			{
				if (active) script.Activate(); else script.Deactivate();
			}
			foreach (Transform child in transform.children.ToArray())
			{
				if (child.gameObject.activeSelf) child.gameObject.HierarchyChanged(active);
			}
		}

		/// <summary>A RectTransform takes the place of the Transform, as in Unity.</summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			Attach(component);
			return component;
		}

		void Attach(Component component)
		{
			component.gameObject = this;
			if (component is Transform newTransform)
			{
				if (transform != null)
				{
					newTransform.parent = transform.parent;
					transform.parent = null;
					components.Remove(transform);
				}
				transform = newTransform;
			}
			components.Add(component);
			if (component is MonoBehaviour script)
			{
				Engine.scripts.Add(script);
				if (activeInHierarchy) script.Activate();
			}
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);

		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		internal IEnumerable<T> InChildren<T>() => activeInHierarchy ? components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.InChildren<T>())) : Enumerable.Empty<T>();

		internal void SendMessage(string message, object value)
		{
			foreach (MonoBehaviour script in GetComponents<MonoBehaviour>()) script.Send(message, value);
		}

		internal GameObject Copy(Transform parent)
		{
			GameObject copy = new GameObject(name + "(Clone)");
			copy.activeSelf = false;
			copy.components.Clear();
			copy.transform = null;
			foreach (Component component in components)
			{
				Component clone = (Component)component.Clone();
				if (clone is Transform t) t.children = new List<Transform>();
				if (clone is MonoBehaviour s) s.ClearState();
				copy.Attach(clone);
			}
			copy.transform.parent = parent;
			foreach (Transform child in transform.children) child.gameObject.Copy(copy.transform);
			copy.SetActive(activeSelf);
			return copy;
		}

		/// <summary>OnDisable and OnDestroy reach the scripts of the object and its children.</summary>
		internal override void DestroyNow()
		{
			if (destroyed) return;
			destroyed = true;
			foreach (MonoBehaviour script in GetComponents<MonoBehaviour>()) script.Finish();
			foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyNow();
			transform.parent = null;
			foreach (Component component in components) component.destroyed = true;
			Engine.scripts.RemoveAll(script => script.gameObject == this);
			Engine.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public string tag { get => gameObject.tag; set => gameObject.tag = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		/// <summary>Only active objects are searched, as Unity does by default.</summary>
		public T[] GetComponentsInChildren<T>() => gameObject.InChildren<T>().ToArray();

		internal override void DestroyNow()
		{
			destroyed = true;
			gameObject.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal float resumeAt;
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		bool awoken;
		bool onEnableSent;
		internal bool started;
		List<Coroutine> coroutines = new List<Coroutine>();

		internal bool running => !destroyed && enabled && gameObject.activeInHierarchy;

		internal void ClearState()
		{
			awoken = onEnableSent = started = false;
			coroutines = new List<Coroutine>();
		}

		internal void Activate()
		{
			if (!awoken)
			{
				awoken = true;
				Send("Awake");
			}
			if (running && !onEnableSent)
			{
				onEnableSent = true;
				Send("OnEnable");
			}
		}

		/// <summary>The object went inactive: its coroutines stop and OnDisable is sent.</summary>
		internal void Deactivate()
		{
			coroutines.Clear();
			if (onEnableSent)
			{
				onEnableSent = false;
				Send("OnDisable");
			}
		}

		internal void Finish()
		{
			Deactivate();
			if (awoken) Send("OnDestroy");
		}

		internal override void DestroyNow()
		{
			if (destroyed) return;
			Finish();
			base.DestroyNow();
			Engine.scripts.Remove(this);
		}

		/// <summary>Calls the named method, private or public, when this script has one that takes these arguments.</summary>
		internal void Send(string message, params object[] args)
		{
			MethodInfo method = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
			try
			{
				method?.Invoke(this, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		/// <summary>Runs the routine up to its first yield; the frames resume it.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { routine = routine };
			coroutines.Add(coroutine);
			Step(coroutine);
			return coroutine;
		}

		public void StopCoroutine(Coroutine routine)
		{
			coroutines.Remove(routine);
		}

		void Step(Coroutine coroutine)
		{
			if (coroutine.routine.MoveNext())
			{
				coroutine.resumeAt = Engine.time + ((coroutine.routine.Current as WaitForSeconds)?.seconds ?? 0f);
			}
			else
			{
				coroutines.Remove(coroutine);
			}
		}

		internal void ResumeCoroutines()
		{
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (coroutines.Contains(coroutine) && Engine.time >= coroutine.resumeAt) Step(coroutine);
			}
		}

		public void Invoke(string methodName, float time)
		{
			Engine.Later(time, () => { if (this) Send(methodName); });
		}
	}

	/// <summary>
	/// Stand-in only: the engine's frame loop, which the example host and the tests drive.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		static readonly List<(float due, Action action)> timers = new List<(float, Action)>();

		/// <summary>Scaled seconds since the start, the clock of WaitForSeconds, Invoke and Destroy.</summary>
		internal static float time;

		internal static void Later(float seconds, Action action)
		{
			if (seconds <= 0f) action(); else timers.Add((time + seconds, action));
		}

		/// <summary>
		/// Runs one frame of the given length: Start for new scripts, FixedUpdate, the rigidbodies'
		/// motion, Update, then the coroutines, Invoke calls and delayed Destroy calls that are due.
		/// </summary>
		public static void RunFrame(float seconds)
		{
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = Time.smoothDeltaTime = seconds * Time.timeScale;
			time += Time.deltaTime;
			ForEachRunning(script => { if (!script.started) { script.started = true; script.Send("Start"); } });
			ForEachRunning(script => script.Send("FixedUpdate"));
			foreach (GameObject obj in objects.ToArray())
			{
				Rigidbody body = obj.GetComponent<Rigidbody>();
				if (body != null && !body.isKinematic && obj.activeInHierarchy) obj.transform.position += body.velocity * Time.deltaTime;
			}
			ForEachRunning(script => script.Send("Update"));
			ForEachRunning(script => script.ResumeCoroutines());
			foreach (var timer in timers.Where(t => t.due <= time).ToArray())
			{
				timers.Remove(timer);
				timer.action();
			}
		}

		static void ForEachRunning(Action<MonoBehaviour> action)
		{
			foreach (MonoBehaviour script in scripts.ToArray())
			{
				if (script.running) action(script);
			}
		}

		/// <summary>Destroys every object and forgets pending timers, held input and the time scale, for a fresh scene.</summary>
		public static void Clear()
		{
			foreach (GameObject obj in objects.ToArray()) obj.DestroyNow();
			timers.Clear();
			Input.heldKeys.Clear();
			Input.heldButtons.Clear();
			Input.axes.Clear();
			Time.timeScale = 1f;
		}
	}
}
