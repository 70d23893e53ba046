using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
	// Helpers that make a scene's objects in code, as a scene file would hold them.
	public static class Build
	{
		public static GameObject Obj(string name, Transform parent = null, bool active = true, float x = 0, float y = 0)
		{
			var go = new GameObject(name);
			go.transform.SetParent(parent);
			go.transform.localPosition = new Vector3(x, y, 0);
			go.SetActive(active);
			return go;
		}

		public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
		{
			return Obj(name, parent, active).AddComponent<T>();
		}

		public static tk2dTextMesh Text(string name, Transform parent)
		{
			return Add<tk2dTextMesh>(name, parent);
		}

		public static SpriteRenderer Sprite(GameObject go, string sprite)
		{
			SpriteRenderer r = go.AddComponent<SpriteRenderer>();
			r.sprite = new Sprite(sprite);
			return r;
		}

		public static BoxCollider Collider(GameObject go, float w = 1, float h = 1)
		{
			BoxCollider c = go.AddComponent<BoxCollider>();
			c.size = new Vector3(w, h, 1);
			return c;
		}

		public static GameObject Button(string name, Transform parent)
		{
			GameObject b = Obj(name, parent);
			Collider(b);
			tk2dUIUpDownButton ud = b.AddComponent<tk2dUIUpDownButton>();
			ud.upStateGO = Obj("up", b.transform);
			ud.downStateGO = Obj("down", b.transform, false);
			return b;
		}

		public static T[] Many<T>(int count, Func<int, T> make)
		{
			return Enumerable.Range(0, count).Select(make).ToArray();
		}

		// Links a script's field by its name, where the script has that field, as a scene file does.
		public static void Set(MonoBehaviour script, string field, object value)
		{
			FieldInfo f = script.GetType().GetField(field);
			if (f != null) f.SetValue(script, value);
		}

		// A machine's symbol prefabs: sprite, blur effect and reel-object script, named prefix0, prefix1...
		public static Transform[] Symbols<T>(string prefix, int count, bool blurred) where T : Component
		{
			return Enumerable.Range(0, count).Select(i =>
			{
				GameObject symbol = Engine.Prefab(new GameObject(prefix + i));
				Sprite(symbol, prefix + i);
				symbol.AddComponent<_2dxFX_Blur>().enabled = blurred;
				symbol.AddComponent<T>();
				return symbol.transform;
			}).ToArray();
		}

		// The three reels, four units apart, each with its reel script.
		public static Transform[] Reels<T>(Transform parent, Action<T> setup) where T : Component
		{
			return Enumerable.Range(0, 3).Select(i =>
			{
				T reel = Add<T>("reel" + (i + 1), parent);
				reel.transform.localPosition = new Vector3(i * 4 - 4, 0, 0);
				setup(reel);
				return reel.transform;
			}).ToArray();
		}

		public static GameObject Spotlight(Transform parent)
		{
			GameObject spot = Obj("spotlight", parent);
			spot.AddComponent<Animator>();
			spot.AddComponent<SpotLightsControllerScene>();
			return spot;
		}

		// The generic pass: each empty public field of a script that holds an object or a component
		// gets a new child object named after the field, holding that component; an empty array,
		// list or string field gets an empty one, as the engine gives.
		public static void Fill()
		{
			var done = new HashSet<MonoBehaviour>();
			while (true)
			{
				List<MonoBehaviour> scripts = Engine.Live.SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(m => !done.Contains(m)).ToList();
				if (scripts.Count == 0) return;
				foreach (MonoBehaviour m in scripts)
				{
					done.Add(m);
					foreach (FieldInfo f in m.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
					{
						object value = f.GetValue(m);
						if (value is UnityEngine.Object o && o) continue;
						if (value == null && f.FieldType.IsArray)
							f.SetValue(m, Array.CreateInstance(f.FieldType.GetElementType(), 0));
						else if (value == null && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
							f.SetValue(m, Activator.CreateInstance(f.FieldType));
						else if (value == null && f.FieldType == typeof(string))
							f.SetValue(m, "");
						else if (f.FieldType == typeof(GameObject))
							f.SetValue(m, Obj(f.Name, m.transform));
						else if (f.FieldType == typeof(Transform))
							f.SetValue(m, Obj(f.Name, m.transform).transform);
						else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
							f.SetValue(m, Obj(f.Name, m.transform).AddComponent(f.FieldType));
					}
				}
			}
		}
	}
}
