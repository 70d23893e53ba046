// Stand-in for the engine's MonoBehaviour: messages found by name, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, live;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal readonly List<KeyValuePair<float, string>> invokes = new List<KeyValuePair<float, string>>();

		internal object Send(string message, params object[] args)
		{
			MethodInfo m = FindMethod(GetType(), message, args.Length);
			try { return m == null ? null : m.Invoke(this, args); }
			catch (TargetInvocationException e)
			{
				Engine.Fail(e.InnerException);
				return null;
			}
		}

		internal static MethodInfo FindMethod(Type type, string message, int argCount)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == message && m.GetParameters().Length == argCount)
						return m;
			return null;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// A null routine gives a coroutine that is already done here, and so does
			// StartCoroutine(string) when no method matches; Unity throws on a null routine.
			var c = new Coroutine(this, routine);
			coroutines.Add(c);
			c.Step();
			return c;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)Send(methodName));
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.routine == routine) c.Stop();
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null) routine.Stop();
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.methodName == methodName) c.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray()) c.Stop();
		}

		public void Invoke(string methodName, float time)
		{
			invokes.Add(new KeyValuePair<float, string>(Time.time + time, methodName));
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal readonly IEnumerator routine;
		internal readonly string methodName;
		Func<bool> waiting;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
			methodName = routine == null ? null : routine.GetType().Name.Split('>')[0].TrimStart('<');
			if (routine != null) stack.Push(routine);
			else done = true;
		}

		internal void Stop()
		{
			done = true;
			owner.coroutines.Remove(this);
		}

		internal void Step()
		{
			if (done || (waiting != null && !waiting())) return;
			waiting = null;
			while (stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Engine.Fail(e);
					Stop();
					return;
				}
				if (!more)
				{
					stack.Pop();
					continue;
				}
				object y = top.Current;
				if (done) return;
				if (y is IEnumerator)
				{
					stack.Push((IEnumerator)y);
					continue;
				}
				waiting = WaitFor(y);
				if (waiting != null && waiting()) waiting = null;
				return;
			}
			Stop();
		}

		static Func<bool> WaitFor(object y)
		{
			int frame = Time.frameCount;
			if (y is WaitForSeconds)
			{
				float until = Time.time + ((WaitForSeconds)y).seconds;
				return () => Time.frameCount > frame && Time.time >= until;
			}
			if (y is WaitUntil) return ((WaitUntil)y).predicate;
			if (y is Coroutine) return () => ((Coroutine)y).done;
			if (y is AsyncOperation) return () => ((AsyncOperation)y).isDone;
			if (y is WWW) return () => ((WWW)y).isDone;
			return () => Time.frameCount > frame;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitUntil : YieldInstruction
	{
		internal readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SpaceAttribute : Attribute
	{
		public SpaceAttribute(float height) { }
	}
}
