// A stand-in for Unity, not the engine: time, input, camera, physics, renderer, animation, particles, audio
// and the application.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// This is fixed at one sixtieth of a second in this stub. Unity's deltaTime is the
		/// measured length of the last frame.
		/// </summary>
		public const float deltaTime = 1f / 60f;

		public static float time { get { return Engine.m_frame * deltaTime; } }
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public enum KeyCode
	{
		DownArrow
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static List<Touch> m_touches = new List<Touch>();
		internal static List<KeyCode> m_keys = new List<KeyCode>();
		internal static Vector3 m_mousePosition;
		internal static bool m_mouseDown;
		internal static Vector3 m_acceleration;

		public static int touchCount { get { return m_touches.Count; } }
		public static Touch[] touches { get { return m_touches.ToArray(); } }
		public static Vector3 mousePosition { get { return m_mousePosition; } }
		public static Vector3 acceleration { get { return m_acceleration; } }

		public static bool GetMouseButton(int button)
		{
			// Only the left button (0) can be down here. Buttons 1 and 2, which Unity reports,
			// always give false.
			return button == 0 && m_mouseDown;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return m_keys.Contains(key);
		}

		internal static void SetTouch(int fingerId, TouchPhase phase, Vector2 position)
		{
			Touch touch = new Touch { fingerId = fingerId, phase = phase, position = position };
			int index = m_touches.FindIndex(t => t.fingerId == fingerId);
			if (index < 0)
			{
				m_touches.Add(touch);
			}
			else
			{
				m_touches[index] = touch;
			}
		}

		// After a frame, ended and canceled fingers go, the others stand still, and keys are up.
		internal static void NextFrame()
		{
			m_touches.RemoveAll(t => t.phase >= TouchPhase.Ended);
			m_touches.ToList().ForEach(t => SetTouch(t.fingerId, TouchPhase.Stationary, t.position));
			m_keys.Clear();
		}

		internal static void Reset()
		{
			m_touches.Clear();
			m_keys.Clear();
			m_mousePosition = m_acceleration = Vector3.zero;
			m_mouseDown = false;
		}
	}

	public struct Ray
	{
		public Vector3 origin;
	}

	public struct RaycastHit
	{
		internal Collider m_collider;

		public Collider collider { get { return m_collider; } }
	}

	// A unit box around its object's position.
	public class Collider : Component
	{
	}

	public static class Physics
	{
		// A ray runs along +z and hits the nearest active collider whose box holds it.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			foreach (Collider c in Engine.m_objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Collider>()).OfType<Collider>().OrderBy(c => c.transform.m_position.z))
			{
				Vector3 p = c.transform.m_position;
				if (Math.Abs(ray.origin.x - p.x) <= 0.5f && Math.Abs(ray.origin.y - p.y) <= 0.5f && p.z + 0.5f >= ray.origin.z)
				{
					hitInfo.m_collider = c;
					return true;
				}
			}
			return false;
		}
	}

	// Orthographic, 100 pixels a unit from the centre of an 800x480 screen; screen z is the distance.
	public class Camera : Behaviour
	{
		/// <summary>
		/// This returns whatever Camera is found, whereas Unity's main camera is the first enabled
		/// camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return Object.FindObjectOfType(typeof(Camera)) as Camera; } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3((position.x - c.x) * 100f + 400f, (position.y - c.y) * 100f + 240f, position.z - c.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3((position.x - 400f) / 100f + c.x, (position.y - 240f) / 100f + c.y, position.z + c.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray { origin = ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)) };
		}
	}

	public class Animator : Behaviour
	{
		public void SetTrigger(string name)
		{
			Engine.Print(gameObject, "animation " + name);
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		private float m_volume = 1f;

		public float volume
		{
			get { return m_volume; }
			// The stub stores any value, whereas Unity clamps volume to between 0 and 1.
			set { m_volume = Engine.Stepped(this, "volume", m_volume, value, 0.25f); }
		}

		public void Play()
		{
			// A null clip throws here, while Unity's Play with no clip plays nothing.
			Engine.Print(gameObject, "plays " + clip.name + (loop ? ", looped" : ""));
		}

		public void PlayOneShot(AudioClip clip)
		{
			Engine.Print(gameObject, "plays " + clip.name + " over what is playing");
		}
	}

	public class ParticleSystem : Component
	{
		public float startDelay;
		private float m_startSpeed = 5f;

		public float startSpeed
		{
			get { return m_startSpeed; }
			set { m_startSpeed = Engine.Stepped(this, "start speed", m_startSpeed, value, 0.25f); }
		}

		public void Play()
		{
			Engine.Print(gameObject, "particles play");
		}

		public void Stop()
		{
			Engine.Print(gameObject, "particles stop");
		}
	}

	public class Material
	{
		internal Renderer m_renderer;
		private Color m_color = new Color(1f, 1f, 1f, 1f);

		public Color color
		{
			get { return m_color; }
			set { m_color = Engine.Changed(m_renderer, "colour", m_color, value); }
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		private Material m_material = new Material();
		private string m_sortingLayerName = "Default";

		public Material material
		{
			get
			{
				m_material.m_renderer = this;
				return m_material;
			}
		}

		public string sortingLayerName
		{
			get { return m_sortingLayerName; }
			set { m_sortingLayerName = Engine.Changed(this, "sorting layer", m_sortingLayerName, value); }
		}
	}

	public class TrailRenderer : Renderer
	{
		private float m_time = 5f;

		public float time
		{
			get { return m_time; }
			set { m_time = Engine.Changed(this, "trail time", m_time, value); }
		}
	}

	public enum ScreenOrientation
	{
		LandscapeLeft
	}

	public static class Screen
	{
		public static ScreenOrientation orientation;
	}

	public class AsyncOperation : YieldInstruction
	{
		internal int m_level;
		public bool isDone;
		public float progress;
	}

	public static class Application
	{
		public static int loadedLevel { get { return Engine.m_loadedLevel; } }

		// At the end of the frame.
		public static void LoadLevel(int index)
		{
			Engine.m_levelToLoad = index;
		}

		// The progress rises over a few frames, then the level loads.
		public static AsyncOperation LoadLevelAsync(int index)
		{
			return Engine.m_loading = new AsyncOperation { m_level = index };
		}

		public static void Quit()
		{
			Engine.Print("Quit");
			Engine.m_quit = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			// Engine.Print drops lines while a scene is being built, so a log made then is lost.
			// Unity logs every call.
			Engine.Print(message.ToString());
		}

		public static void LogError(object message)
		{
			Engine.Print("Error: " + message);
		}
	}

	public sealed class SerializeField : Attribute
	{
	}
}
