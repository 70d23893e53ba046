// Stand-in for the engine's UnityEngine.Object: names, the "alive" test, Instantiate, Destroy, DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objName;

		public virtual string name { get { return objName; } set { objName = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }

		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject go = original is Component ? ((Component)(Object)original).gameObject : (GameObject)(Object)original;
			GameObject copy = Clone(go, null);
			copy.transform.position = go.transform.position;
			return original is Component ? (T)(Object)copy.GetComponent(original.GetType()) : (T)(Object)copy;
		}

		/// <summary>
		/// The rotation is ignored here, while Unity sets it on the copy; only the position is
		/// applied to the copy's transform after cloning.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T copy = Instantiate(original);
			(copy is Component ? ((Component)(Object)copy).transform : ((GameObject)(Object)copy).transform).position = position;
			return copy;
		}

		static GameObject Clone(GameObject original, Transform parent)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(original, parent, map);
			copy.name = original.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Value is MonoBehaviour)
					CopyFields((Component)pair.Key, (Component)pair.Value, map);
			Engine.Activate(copy);
			return copy;
		}

		static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(original.name, true);
			copy.tag = original.tag;
			copy.activeSelfValue = original.activeSelf;
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.SetParent(parent);
			copy.transform.localPosition = original.transform.localPosition;
			foreach (Component c in original.components)
			{
				if (c is Transform) continue;
				Component cc = copy.AddComponentQuiet(c.GetType());
				map[c] = cc;
				if (!(c is MonoBehaviour)) CopyFields(c, cc, map);
				if (c is Behaviour) ((Behaviour)cc).enabledValue = ((Behaviour)c).enabledValue;
			}
			foreach (Transform child in original.transform)
				CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (t.Assembly == typeof(Object).Assembly ? t != typeof(MonoBehaviour) && t != typeof(Behaviour) : f.IsPublic || f.IsDefined(typeof(SerializeField)))
						f.SetValue(to, Remap(f.GetValue(from), map));
		}

		/// <summary>
		/// Arrays and generic lists are copied with their Object references pointed at the matching
		/// clones, but any other reference value stays shared with the original, whereas Unity
		/// copies serializable classes by value.
		/// </summary>
		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null)) return map.TryGetValue(o, out Object m) ? m : o;
			if (value is Array)
			{
				var a = (Array)((Array)value).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			if (value is IList && value.GetType().IsGenericType)
			{
				var l = (IList)Activator.CreateInstance(value.GetType());
				foreach (object e in (IList)value) l.Add(Remap(e, map));
				return l;
			}
			return value;
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (obj) Engine.ScheduleDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go) go.transform.root.gameObject.keepOnLoad = true;
		}
	}
}
