// A stand-in for the Unity engine, not the engine: the members that the game's scripts call, under the
// engine's names and with its behaviour for them, and a frame loop that the start drives. It draws,
// plays and simulates nothing; collisions are only found, with no physical response.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The scene and its frame loop: the start registers a builder for each scene index and calls Frame
	/// once a frame.
	/// </summary>
	public static class Engine
	{
		public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
		public static readonly List<GameObject> Scene = new List<GameObject>();
		public static int SceneIndex { get; private set; } = -1;

		internal static readonly List<Coroutine> Routines = new List<Coroutine>();
		internal static int FrameCount;

		private static int? _pending;
		private static bool _inFrame;
		private static HashSet<(BoxCollider, BoxCollider)> _touching = new HashSet<(BoxCollider, BoxCollider)>();

		public static void Frame(float seconds)
		{
			_inFrame = true;
			FrameCount++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.unscaledDeltaTime = seconds;
			Time.realtimeSinceStartup += seconds;
			foreach (MonoBehaviour script in Scripts())
			{
				if (!script.Awoken)
				{
					script.Awoken = true;
					Call(script, "Awake");
				}
			}
			foreach (MonoBehaviour script in Scripts())
			{
				if (script.enabled && !script.Started)
				{
					script.Started = true;
					Call(script, "Start");
				}
			}
			Collide();
			foreach (MonoBehaviour script in Scripts())
			{
				if (script.enabled && script.Started)
					Call(script, "Update");
			}
			// A coroutine goes on from its yield in the frames after the one that started it.
			foreach (Coroutine routine in Routines.ToArray())
			{
				if (routine.Owner.Destroyed || routine.Since != FrameCount && !routine.Step())
					Routines.Remove(routine);
			}
			Input.HeldBefore.Clear();
			Input.HeldBefore.UnionWith(Input.Held);
			_inFrame = false;
			if (_pending.HasValue)
				LoadPending();
		}

		/// <summary>
		/// A load asked during a frame takes effect at its end, any other at once.
		/// </summary>
		internal static void Load(int index)
		{
			_pending = index;
			if (!_inFrame)
				LoadPending();
		}

		private static void LoadPending()
		{
			Scene.Clear();
			Routines.Clear();
			SceneIndex = _pending.Value;
			_pending = null;
			Scenes[SceneIndex]();
		}

		private static MonoBehaviour[] Scripts()
		{
			return Scene.SelectMany(o => o.Components.OfType<MonoBehaviour>()).ToArray();
		}

		private static void Call(MonoBehaviour script, string name, params object[] args)
		{
			if (script.Destroyed)
				return;
			MethodInfo method = script.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Array.ConvertAll(args, a => a.GetType()));
			method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		/// <summary>
		/// Sends OnCollisionEnter to every script of both objects when two boxes begin to overlap.
		/// </summary>
		private static void Collide()
		{
			BoxCollider[] boxes = Scene.SelectMany(o => o.Components.OfType<BoxCollider>()).ToArray();
			HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < boxes.Length; i++)
			{
				for (int j = i + 1; j < boxes.Length; j++)
				{
					Vector3 gap = boxes[i].transform.position - boxes[j].transform.position;
					Vector3 reach = (boxes[i].size + boxes[j].size) * .5f;
					if (Math.Abs(gap.x) < reach.x && Math.Abs(gap.y) < reach.y && Math.Abs(gap.z) < reach.z
						&& touching.Add((boxes[i], boxes[j])) && !_touching.Contains((boxes[i], boxes[j])))
					{
						foreach ((BoxCollider self, BoxCollider other) in new[] { (boxes[i], boxes[j]), (boxes[j], boxes[i]) })
						{
							foreach (MonoBehaviour script in self.gameObject.Components.OfType<MonoBehaviour>().ToArray())
								Call(script, "OnCollisionEnter", new Collision(other.gameObject));
						}
					}
				}
			}
			_touching = touching;
		}
	}

	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>
		/// Puts a copy of the original's object, with its scripts' field values, into the scene.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			GameObject copy = new GameObject(source.name + "(Clone)");
			foreach (Component component in source.Components.Where(c => !(c is Transform)))
			{
				Component clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				copy.Components.Add(clone);
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return original is GameObject ? copy as T : copy.GetComponent(original.GetType()) as T;
		}

		/// <summary>
		/// Takes an object out of the scene, or one component off its object.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject gameObject)
			{
				Engine.Scene.Remove(gameObject);
				gameObject.Components.ForEach(c => c.Destroyed = true);
			}
			else if (obj is Component component)
			{
				component.gameObject.Components.Remove(component);
				component.Destroyed = true;
			}
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> Components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.Scene.Add(this);
		}

		public Transform transform { get; }

		public static GameObject Find(string name)
		{
			return Engine.Scene.Find(o => o.name == name);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// Adds first each component that the type's RequireComponent attributes name and the object lacks.
		/// </summary>
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent required in componentType.GetCustomAttributes<RequireComponent>(true))
			{
				if (GetComponent(required.m_Type0) == null)
					AddComponent(required.m_Type0);
			}
			Component component = (Component)Activator.CreateInstance(componentType);
			component.gameObject = this;
			Components.Add(component);
			return component;
		}

		public Component GetComponent(Type type)
		{
			return Components.Find(type.IsInstanceOfType);
		}

		public T GetComponent<T>()
		{
			return Components.OfType<T>().FirstOrDefault();
		}

		public bool TryGetComponent<T>(out T component)
		{
			component = GetComponent<T>();
			return component != null;
		}
	}

	public class Component : Object
	{
		internal bool Destroyed;

		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public override string name
		{
			get => gameObject.name;
			set => gameObject.name = value;
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public bool TryGetComponent<T>(out T component)
		{
			return gameObject.TryGetComponent(out component);
		}
	}

	public class Transform : Component
	{
		public Vector3 position { get; set; }
		public Quaternion rotation { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Transform parent { get; set; }

		public Vector3 localPosition
		{
			get => parent == null ? position : position - parent.position;
			set => position = parent == null ? value : parent.position + value;
		}

		public Transform Find(string n)
		{
			return Engine.Scene.Select(o => o.transform).FirstOrDefault(t => t.parent == this && t.name == n);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool Awoken;
		internal bool Started;

		/// <summary>
		/// Runs the routine to its first yield at once; the frame loop runs the rest.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { Owner = this, Routine = routine, Since = Engine.FrameCount };
			if (coroutine.Step())
				Engine.Routines.Add(coroutine);
			return coroutine;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour Owner;
		internal IEnumerator Routine;
		internal int Since;

		internal bool Step()
		{
			return Routine.Current is WaitForSecondsRealtime wait && wait.keepWaiting || Routine.MoveNext();
		}
	}

	public class WaitForSecondsRealtime
	{
		private readonly float _until;

		public WaitForSecondsRealtime(float time)
		{
			_until = Time.realtimeSinceStartup + time;
		}

		public bool keepWaiting => Time.realtimeSinceStartup < _until;
	}

	public class Collision
	{
		internal Collision(GameObject other)
		{
			gameObject = other;
		}

		public GameObject gameObject { get; }
		public Transform transform => gameObject.transform;
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}

	public sealed class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max)
		{
		}
	}
}
