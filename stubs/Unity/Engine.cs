// Stand-in for the engine's player loop: the scenes that the host registers, the life of scripts, one frame at a time.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<KeyValuePair<float, Object>> destroys = new List<KeyValuePair<float, Object>>();
		static string pendingScene;
		static AsyncOperation pendingOperation;
		static float pendingStart, pendingSeconds;
		static bool building;
		static readonly List<Action> later = new List<Action>();

		public static string SceneName { get; private set; }

		// A scene takes this much game time to load, so a loading bar has time to fill.
		public const float SceneLoadSeconds = 1f;

		public static readonly List<Exception> Errors = new List<Exception>();

		internal static void Fail(Exception e)
		{
			Errors.Add(e);
			Debug.Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static IEnumerable<GameObject> Live { get { return objects.Where(g => g).ToList(); } }

		public static IEnumerable<GameObject> Roots { get { return Live.Where(g => g.transform.parent == null && !g.isPrefab); } }

		public static GameObject Prefab(GameObject go)
		{
			go.isPrefab = true;
			return go;
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void NextFrame(Action a) { later.Add(a); }

		internal static AsyncOperation RequestScene(string name, bool async)
		{
			if (!scenes.ContainsKey(name))
			{
				Debug.Log("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return null;
			}
			pendingScene = name;
			pendingStart = Time.time;
			// An async load always takes SceneLoadSeconds of game time whatever the scene holds,
			// unlike Unity, where the time depends on the scene's content.
			pendingSeconds = async ? SceneLoadSeconds : 0f;
			pendingOperation = new AsyncOperation();
			return pendingOperation;
		}

		// Ends every object, the kept ones too, as a fresh start of the program would.
		public static void Reset()
		{
			foreach (GameObject go in Live) DestroyNow(go);
			objects.Clear();
			destroys.Clear();
			later.Clear();
			pendingScene = null;
			Errors.Clear();
		}

		public static void LoadScene(string name)
		{
			foreach (GameObject go in Live.Where(g => !g.transform.root.gameObject.keepOnLoad))
				DestroyNow(go);
			objects.RemoveAll(g => !g);
			SceneName = name;
			building = true;
			try { scenes[name](); }
			finally { building = false; }
			foreach (GameObject go in Roots.ToList()) Refresh(go);
		}

		public static void Frame()
		{
			Time.frameCount++;
			if (pendingScene != null)
				pendingOperation.progress = Math.Min(0.9f, (Time.time - pendingStart) / SceneLoadSeconds * 0.9f);
			if (pendingScene != null && Time.time - pendingStart >= pendingSeconds)
			{
				string name = pendingScene;
				AsyncOperation op = pendingOperation;
				pendingScene = null;
				LoadScene(name);
				op.progress = 1f;
				op.isDone = true;
			}
			foreach (Action a in later.ToArray())
			{
				later.Remove(a);
				try { a(); }
				catch (Exception e) { Fail(e); }
			}
			List<MonoBehaviour> scripts = Scripts();
			foreach (MonoBehaviour m in scripts)
				if (m.live && !m.started)
				{
					m.started = true;
					m.Send("Start");
				}
			foreach (MonoBehaviour m in scripts)
				if (m.live && m.started) m.Send("Update");
			foreach (MonoBehaviour m in Scripts())
			{
				foreach (Coroutine c in m.coroutines.ToArray())
					if (m.live || m.gameObject.activeInHierarchy) c.Step();
				foreach (var inv in m.invokes.Where(i => i.Key <= Time.time).ToList())
				{
					m.invokes.Remove(inv);
					if (m.live) m.Send(inv.Value);
				}
			}
			foreach (var d in destroys.Where(d => d.Key <= Time.time).ToList())
			{
				destroys.Remove(d);
				DestroyNow(d.Value);
			}
			objects.RemoveAll(g => !g);
			Input.EndFrame();
			// Game time moves only here, by Time.deltaTime per Frame call, and not with the clock
			// as it does in Unity.
			Time.time += Time.deltaTime;
		}

		static List<MonoBehaviour> Scripts()
		{
			return Live.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			destroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
		}

		/// <summary>
		/// Destroying sends OnDisable but never OnDestroy, unlike Unity, which calls OnDestroy on
		/// each destroyed script that had awoken.
		/// </summary>
		static void DestroyNow(Object obj)
		{
			if (!obj) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				var c = (Component)obj;
				Deactivate(c);
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				return;
			}
			foreach (Transform child in go.transform.Children.ToList()) DestroyNow(child.gameObject);
			foreach (Component c in go.components) { Deactivate(c); c.destroyed = true; }
			go.transform.SetParent(null);
			go.destroyed = true;
		}

		static void Deactivate(Component c)
		{
			var m = c as MonoBehaviour;
			if (m == null) return;
			if (m.live)
			{
				m.live = false;
				m.Send("OnDisable");
			}
			m.StopAllCoroutines();
			m.invokes.Clear();
		}

		internal static void Activate(GameObject go)
		{
			if (!building) Refresh(go);
		}

		internal static void Refresh(GameObject go)
		{
			if (building || go.isPrefab || !go) return;
			foreach (Component c in go.components.ToList())
			{
				var m = c as MonoBehaviour;
				if (m == null || !m) continue;
				bool active = go.activeInHierarchy;
				if (active && !m.awoken)
				{
					m.awoken = true;
					m.Send("Awake");
				}
				if (active && m.enabledValue && m.awoken && !m.live)
				{
					m.live = true;
					m.Send("OnEnable");
				}
				else if ((!active || !m.enabledValue) && m.live)
				{
					m.live = false;
					m.Send("OnDisable");
					if (!active) m.StopAllCoroutines();
				}
			}
			foreach (Transform child in go.transform.Children.ToList()) Refresh(child.gameObject);
		}
	}
}
