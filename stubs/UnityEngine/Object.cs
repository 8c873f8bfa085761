// A stand-in for Unity, not the engine: scene objects, components, messages and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool m_destroyed;

		// A destroyed object counts as null.
		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.m_destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			return !a || !b ? !a && !b : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be cloned in this stub, and any other Object fails this cast,
			// while Unity also accepts a component and clones its whole GameObject.
			Transform from = ((GameObject)original).transform;
			return Instantiate(original, from.m_position, from.m_localRotation);
		}

		// Copies the hierarchy; references into it point at the copy's counterparts.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = Copy((GameObject)original, null, copies);
			copy.name += "(Clone)";
			copy.transform.m_position = position;
			copy.transform.m_localRotation = rotation;
			foreach (KeyValuePair<Object, Object> pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
			{
				for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
				{
					// Every instance field is copied from each non-Transform component, private
					// and unserialized ones too, unlike Unity, which carries over only serialized
					// fields.
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						field.SetValue(pair.Value, CopyValue(field.GetValue(pair.Key), copies));
					}
				}
			}
			Engine.Print(copy, "appears at " + position);
			Engine.Activate(copy);
			return copy;
		}

		private static GameObject Copy(GameObject from, Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject to = new GameObject(from.name);
			to.m_active = from.m_active;
			to.transform.m_position = from.transform.m_position;
			to.transform.m_localRotation = from.transform.m_localRotation;
			to.transform.SetParent(parent, true);
			copies[from] = to;
			copies[from.transform] = to.transform;
			foreach (Component component in from.m_components.Where(c => !(c is Transform)))
			{
				copies[component] = to.Add((Component)Activator.CreateInstance(component.GetType()));
			}
			foreach (Transform child in from.transform.m_children)
			{
				Copy(child.gameObject, to.transform, copies);
			}
			return to;
		}

		private static object CopyValue(object value, Dictionary<Object, Object> copies)
		{
			Object copy;
			Array array = value as Array;
			if (value is Object && copies.TryGetValue((Object)value, out copy))
			{
				return copy;
			}
			if (array != null)
			{
				array = (Array)array.Clone();
				for (int i = 0; i < array.Length; i++)
				{
					array.SetValue(CopyValue(array.GetValue(i), copies), i);
				}
				return array;
			}
			return value;
		}

		// At the end of the frame.
		public static void Destroy(Object obj)
		{
			Engine.m_destroys.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			(target as GameObject ?? ((Component)target).gameObject).m_keep = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			return Engine.m_objects.Where(o => o.activeInHierarchy).SelectMany(o => o.m_components).FirstOrDefault(type.IsInstanceOfType);
		}
	}

	public class GameObject : Object
	{
		public readonly Transform transform;
		internal List<Component> m_components = new List<Component>();
		internal bool m_active = true;
		internal bool m_inScene = true;
		internal bool m_keep;

		public GameObject(string name)
		{
			this.name = name;
			transform = Add(new Transform());
			Engine.m_objects.Add(this);
		}

		internal bool activeInHierarchy
		{
			get { return m_active && (transform.m_parent is null || transform.m_parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (m_active != value)
			{
				m_active = value;
				Engine.Print(this, value ? "shown" : "hidden");
				Engine.Activate(this);
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = Add(new T());
			Engine.Awaken(component);
			return component;
		}

		internal T Add<T>(T component) where T : Component
		{
			component.m_gameObject = this;
			m_components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return m_components.OfType<T>().FirstOrDefault();
		}

		public static GameObject Find(string name)
		{
			return Engine.m_objects.Find(o => o.name == name && o.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_awoken;
		internal bool m_started;
		internal bool m_visible;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T GetComponent<T>() where T : Component
		{
			return m_gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return GetComponentsInChildren<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			// Inactive children are included here, unlike Unity, whose GetComponentsInChildren and
			// GetComponentInChildren skip inactive objects by default.
			return m_gameObject.m_components.OfType<T>().Concat(transform.m_children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();
		}

		public T GetComponentInParent<T>() where T : Component
		{
			Transform parent = transform.m_parent;
			return GetComponent<T>() ?? (parent is null ? null : parent.GetComponentInParent<T>());
		}
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled != value)
				{
					m_enabled = value;
					Engine.Print(gameObject, GetType().Name + (value ? " enabled" : " disabled"));
					if (value)
					{
						Engine.Awaken(this);
					}
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		// Runs the routine at once up to its first yield.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(this, routine);
			Engine.m_coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)Send(methodName));
		}

		public void Invoke(string methodName, float time)
		{
			StartCoroutine(InvokeLater(methodName, time));
		}

		private IEnumerator InvokeLater(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Send(methodName);
		}

		// Calls the method of that name, a private one too, if there is one; an exception is logged.
		internal object Send(string methodName)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			try
			{
				return method == null ? null : method.Invoke(this, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
				return null;
			}
		}

		// An engine message: one that returns an IEnumerator runs as a coroutine.
		internal void Message(string methodName)
		{
			IEnumerator routine = Send(methodName) as IEnumerator;
			if (routine != null)
			{
				StartCoroutine(routine);
			}
		}
	}

	public class Transform : Component
	{
		internal Vector3 m_position;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();

		public Vector3 position
		{
			get { return m_position; }
			set { m_position = Engine.Changed(this, "moves to", m_position, value); }
		}

		public Quaternion localRotation
		{
			get { return m_localRotation; }
			set { m_localRotation = Engine.Changed(this, "turns to", m_localRotation, value); }
		}

		public Quaternion rotation
		{
			get { return m_parent is null ? m_localRotation : m_parent.rotation * m_localRotation; }
		}

		/// <summary>
		/// worldPositionStays is ignored, and a position is kept apart from the parent, so moving a
		/// parent leaves its children's positions unchanged, unlike Unity.
		/// </summary>
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			m_parent?.m_children.Remove(this);
			m_parent = parent;
			parent?.m_children.Add(this);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;

		public WaitForSeconds(float seconds)
		{
			m_seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		private MonoBehaviour m_owner;
		private IEnumerator m_routine;
		private int m_frame;
		private float m_time;
		private bool m_endOfFrame;
		private bool m_done;
		private bool m_waiting;
		private Coroutine m_waiter;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_owner = owner;
			m_routine = routine;
		}

		// It stops with its object.
		internal bool Alive
		{
			get { return !m_done && m_owner && m_owner.gameObject.activeInHierarchy; }
		}

		internal bool Due(bool endOfFrame)
		{
			return Alive && !m_waiting && m_endOfFrame == endOfFrame && (endOfFrame || Engine.m_frame > m_frame && Time.time >= m_time);
		}

		internal void Step()
		{
			bool more = false;
			try
			{
				more = m_routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e);
			}
			object current = more ? m_routine.Current : null;
			Coroutine inner = current as Coroutine;
			m_done = !more;
			m_frame = Engine.m_frame;
			m_time = current is WaitForSeconds ? Time.time + ((WaitForSeconds)current).m_seconds : 0f;
			m_endOfFrame = current is WaitForEndOfFrame;
			m_waiting = inner != null && !inner.m_done;
			if (m_waiting)
			{
				inner.m_waiter = this;
			}
			if (m_done && m_waiter != null && m_waiter.Alive)
			{
				m_waiter.Step();
			}
		}
	}
}
