// A stand-in for Unity, not the engine: the player loop. It loads levels from the scene builders it is given,
// plays typed input, runs frames of 1/60 s and prints what a player sees or hears.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> m_objects = new List<GameObject>();
		internal static List<Coroutine> m_coroutines = new List<Coroutine>();
		internal static List<Object> m_destroys = new List<Object>();
		internal static int m_frame;
		internal static int m_loadedLevel;
		internal static int m_levelToLoad;
		internal static AsyncOperation m_loading;
		internal static bool m_quit;
		private static bool m_building;
		private static Action[] m_scenes;
		private static Collider m_hovered;
		private static bool m_mouseWasDown;

		// A new run: no objects, no input, time 0, then the level.
		public static void Load(Action[] scenes, int level)
		{
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			m_objects.ToList().ForEach(Kill);
			m_coroutines.Clear();
			m_destroys.Clear();
			Input.Reset();
			m_frame = 0;
			m_loading = null;
			m_quit = m_mouseWasDown = false;
			m_scenes = scenes;
			LoadLevel(level);
		}

		// Plays the lines until they end or the game quits.
		public static void Play(TextReader input)
		{
			string line;
			while (!m_quit && (line = input.ReadLine()) != null)
			{
				try
				{
					Do(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
				}
				catch (Exception e)
				{
					Print("Error: '" + line + "': " + e.Message);
				}
			}
		}

		// Takes an object out of the scene, with its children: a prefab gets no messages and is never found.
		public static GameObject Prefab(GameObject go)
		{
			go.m_inScene = false;
			m_objects.Remove(go);
			go.transform.m_children.ForEach(child => Prefab(child.gameObject));
			return go;
		}

		private static void Do(string[] words)
		{
			Func<int, float> number = i => float.Parse(words[i]);
			switch (words.Length == 0 ? "" : words[0])
			{
			case "":
				break;
			case "wait":
				for (int n = (int)Math.Round(number(1) * 60f); n > 0 && !m_quit; n--)
				{
					Frame();
				}
				break;
			case "click":
				GameObject target = GameObject.Find(words[1]);
				if (target is null)
				{
					throw new ArgumentException("no active " + words[1]);
				}
				Toggle toggle = target.GetComponent<Toggle>();
				if (toggle is null)
				{
					target.GetComponent<Button>().onClick.Invoke();
				}
				else
				{
					toggle.isOn = !toggle.isOn;
				}
				break;
			case "touch":
				Input.SetTouch(int.Parse(words[1]), Enum.Parse<TouchPhase>(words[2], true), new Vector2(number(3), number(4)));
				break;
			case "key":
				Input.m_keys.Add(Enum.Parse<KeyCode>(words[1], true));
				break;
			case "mouse":
				Input.m_mousePosition = new Vector3(number(1), number(2), 0f);
				Input.m_mouseDown = words.Length > 3 ? words[3] == "down" : Input.m_mouseDown;
				break;
			case "tilt":
				Input.m_acceleration = new Vector3(number(1), number(2), number(3));
				break;
			case "active":
				m_objects.Find(o => o.name == words[1]).SetActive(bool.Parse(words[2]));
				break;
			default:
				throw new FormatException("unknown command");
			}
		}

		private static void Frame()
		{
			foreach (MonoBehaviour b in Behaviours().Where(b => b.m_awoken && !b.m_started))
			{
				b.m_started = true;
				b.Message("Start");
			}
			foreach (MonoBehaviour b in Behaviours().Where(b => b.m_started))
			{
				b.Message("Update");
			}
			Step(false);
			Camera camera = Camera.main;
			RaycastHit hit;
			Collider hovered = camera && Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit) ? hit.collider : null;
			if (hovered != m_hovered)
			{
				Send(m_hovered, "OnMouseExit");
				Send(hovered, "OnMouseEnter");
				m_hovered = hovered;
			}
			if (Input.m_mouseDown && !m_mouseWasDown)
			{
				Send(hovered, "OnMouseDown");
			}
			foreach (Renderer r in m_objects.ToArray().SelectMany(o => o.m_components.OfType<Renderer>()))
			{
				bool visible = r.enabled && r.gameObject.activeInHierarchy;
				if (visible && !r.m_visible)
				{
					Send(r, "OnBecameVisible");
				}
				r.m_visible = visible;
			}
			Step(true);
			m_coroutines.RemoveAll(c => !c.Alive);
			foreach (Object o in m_destroys)
			{
				if (o is GameObject && !o.m_destroyed)
				{
					Print((GameObject)o, "is gone");
				}
				Kill(o);
			}
			m_destroys.Clear();
			if (m_loading != null && (m_loading.progress += 0.25f) >= 1f)
			{
				m_loading.isDone = true;
				m_levelToLoad = m_loading.m_level;
				m_loading = null;
			}
			if (m_levelToLoad >= 0)
			{
				LoadLevel(m_levelToLoad);
			}
			m_mouseWasDown = Input.m_mouseDown;
			Input.NextFrame();
			m_frame++;
		}

		// The behaviours that run: enabled, on active objects of the scene.
		private static List<MonoBehaviour> Behaviours()
		{
			return m_objects.Where(o => o.activeInHierarchy).SelectMany(o => o.m_components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
		}

		private static void Step(bool endOfFrame)
		{
			foreach (Coroutine c in m_coroutines.Where(c => c.Due(endOfFrame)).ToList())
			{
				c.Step();
			}
		}

		private static void Send(Component to, string message)
		{
			foreach (MonoBehaviour b in to ? to.m_gameObject.m_components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList() : new List<MonoBehaviour>())
			{
				b.Message(message);
			}
		}

		// Destroys all but the objects kept across loads, builds the level's scene, then wakes it.
		private static void LoadLevel(int level)
		{
			m_objects.Where(o => o.transform.m_parent is null && !o.m_keep).ToList().ForEach(Kill);
			int first = m_objects.Count;
			m_levelToLoad = -1;
			m_loadedLevel = level;
			Print("Level " + level + " loaded");
			m_building = true;
			if (level < m_scenes.Length)
			{
				m_scenes[level]();
			}
			m_building = false;
			m_objects.Skip(first).Where(o => o.transform.m_parent is null).ToList().ForEach(Activate);
		}

		private static void Kill(Object o)
		{
			o.m_destroyed = true;
			if (o is Component)
			{
				((Component)o).m_gameObject.m_components.Remove((Component)o);
				return;
			}
			GameObject go = (GameObject)o;
			m_objects.Remove(go);
			go.transform.SetParent(null, true);
			go.m_components.ForEach(c => c.m_destroyed = true);
			go.transform.m_children.ToList().ForEach(child => Kill(child.gameObject));
		}

		// Wakes an object and its children, once they are active in a built scene.
		internal static void Activate(GameObject go)
		{
			go.m_components.ToList().ForEach(Awaken);
			go.transform.m_children.ToList().ForEach(child => Activate(child.gameObject));
		}

		// Awake the first time, then OnEnable while enabled.
		internal static void Awaken(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b && !m_building && c.gameObject.m_inScene && c.gameObject.activeInHierarchy)
			{
				if (!b.m_awoken)
				{
					b.m_awoken = true;
					b.Message("Awake");
				}
				if (b.enabled)
				{
					b.Message("OnEnable");
				}
			}
		}

		internal static void Print(string line)
		{
			if (!m_building)
			{
				Console.WriteLine(line);
			}
		}

		internal static void Print(GameObject o, string what)
		{
			if (o.m_inScene)
			{
				Print(o.name + " " + what);
			}
		}

		// Prints a value that a player sees or hears when its printed form changes.
		internal static T Changed<T>(Component c, string what, T before, T after)
		{
			if (before.ToString() != after.ToString())
			{
				Print(c.gameObject, what + " " + after);
			}
			return after;
		}

		// Compared rounded to a step, so that a gradual change prints a few lines.
		internal static float Stepped(Component c, string what, float before, float after, float step)
		{
			Changed(c, what, (float)Math.Round(before / step) * step, (float)Math.Round(after / step) * step);
			return after;
		}
	}
}
