// Stand-in for the engine's Input, Camera and Physics: input that the host sets for one frame, an orthographic camera, raycasts against box colliders.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { None, Escape }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static bool mouseUp;
		static Touch[] frameTouches = new Touch[0];

		public static Vector3 mousePosition { get; private set; }
		public static Touch[] touches { get { return frameTouches; } }
		public static int touchCount { get { return frameTouches.Length; } }

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

		public static void PressKey(KeyCode key) { keysDown.Add(key); }

		public static void ReleaseMouse(Vector3 position)
		{
			mousePosition = position;
			mouseUp = true;
		}

		public static void SetTouches(params Touch[] t) { frameTouches = t; }

		internal static void EndFrame()
		{
			keysDown.Clear();
			mouseUp = false;
			frameTouches = new Touch[0];
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main
		{
			// The Camera component's enabled flag is not checked, unlike Unity, which returns the
			// first enabled camera tagged MainCamera.
			get { return Engine.Live.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unit = orthographicSize * 2f / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, p.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray { origin = ScreenToWorldPoint(new Vector3(p.x, p.y, transform.position.z)), direction = Vector3.forward };
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public class Collider : Component
	{
		internal bool enabledValue = true;
		public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public static class Physics
	{
		/// <summary>
		/// Unlike Unity, which casts along the ray and returns the nearest hit, this tests only the
		/// origin's x and y against each box's size and picks the lowest z.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			BoxCollider box = Engine.Live.Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components.OfType<BoxCollider>())
				.Where(b => b.enabled && Contains(b, ray.origin))
				.OrderBy(b => b.transform.position.z).FirstOrDefault();
			hit = new RaycastHit { collider = box };
			return box != null;
		}

		static bool Contains(BoxCollider b, Vector3 p)
		{
			Vector3 c = b.transform.position;
			return System.Math.Abs(p.x - c.x) <= b.size.x / 2 && System.Math.Abs(p.y - c.y) <= b.size.y / 2;
		}
	}
}
