/*
 * Turns each typed line into simulated input, a script method call or a printout of the live
 * scene, and runs engine frames so the scene reacts before the answer comes back. Run splits a
 * line into a verb and the rest, then hands it to Press, Show or an inline input step. The input
 * steps end by calling Frame. Frame first waits for pending WWW requests, so their replies are
 * ready in the frame it runs. Find and Show read the objects the engine currently holds through
 * Engine.Live and Engine.Roots.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Host
{
	// The typed commands: each line in, its answer out. It runs the frames as the engine would.
	public class Commands
	{
		public static void Frame()
		{
			// Polls every millisecond until no WWW request is pending, giving up after 15 seconds
			// so a request that never finishes cannot stall the command; the frame runs either
			// way.
			var clock = Stopwatch.StartNew();
			while (WWW.Pending > 0 && clock.ElapsedMilliseconds < 15000) Thread.Sleep(1);
			Engine.Frame();
		}

		public static void Wait(float seconds)
		{
			// Rounds up so a partial frame still counts: with deltaTime 0.02, wait 0.05 gives 2.5
			// and so 3 frames. A wait of 0 runs no frame at all.
			int frames = (int)Math.Ceiling(seconds / Time.deltaTime);
			for (int i = 0; i < frames; i++) Frame();
		}

		public string Run(string line)
		{
			// Splits into at most two parts, the verb and everything after it, so an argument may
			// itself hold spaces; arg stays null for a bare verb.
			string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			string arg = words.Length > 1 ? words[1].Trim() : null;
			// A line of only spaces has no words and falls through to the help text.
			switch (words.Length == 0 ? "" : words[0])
			{
				case "press": return Press(arg);
				case "key":
					// Enum.Parse takes a KeyCode member name such as Escape and throws on an
					// unknown name or a missing argument; Program's loop prints that as an error
					// line.
					Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg));
					Frame();
					return "key " + arg;
				case "tap":
					string[] xy = arg.Split(' ');
					// Both coordinates are parsed with the invariant culture, so the decimal
					// separator is a dot whatever the machine's locale.
					Input.ReleaseMouse(new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0));
					Frame();
					return "tap " + arg;
				case "swipe":
					// Any argument other than left swipes right; the touch moves 200 pixels
					// sideways from the screen centre, beginning in one frame and ending in the
					// next.
					float dx = arg == "left" ? -200 : 200;
					var start = new Vector2(Screen.width / 2f, Screen.height / 2f);
					Input.SetTouches(new Touch { position = start, phase = TouchPhase.Began });
					Frame();
					Input.SetTouches(new Touch { position = new Vector2(start.x + dx, start.y), phase = TouchPhase.Ended });
					Frame();
					return "swipe " + arg;
				case "wait":
					Wait(float.Parse(arg, CultureInfo.InvariantCulture));
					return "waited " + arg;
				case "show": return Show(arg);
				default: return "commands: press Type.Method [arg], key Escape, tap X Y, swipe left|right, wait SECONDS, show [NAME], quit";
			}
		}

		public static MonoBehaviour Find(string typeName)
		{
			// Matches the short type name and sorts scripts on active objects first, so a script
			// on an inactive object is returned only when no active one matches.
			return Engine.Live.SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(m => m.GetType().Name == typeName)
				.OrderBy(m => m.gameObject.activeInHierarchy ? 0 : 1).FirstOrDefault();
		}

		string Press(string target)
		{
			string[] parts = target.Split(' ', 2);
			// The type is everything before the last dot. With no dot, dot is -1 and Substring
			// throws, which Program reports as an error line.
			int dot = parts[0].LastIndexOf('.');
			MonoBehaviour script = Find(parts[0].Substring(0, dot));
			if (script == null) return "no " + parts[0].Substring(0, dot) + " in " + Engine.SceneName;
			string name = parts[0].Substring(dot + 1);
			MethodInfo method = null;
			// Walks from the script's own type up its bases, stopping before MonoBehaviour, so
			// private methods declared on a base script are found too; the first method with that
			// name and the right parameter count wins, one with an argument and none without.
			for (Type t = script.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
				method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == (parts.Length > 1 ? 1 : 0));
			if (method == null) return "no " + parts[0];
			// The argument text is converted to the method's single parameter type, so the text 3
			// becomes the int 3 for an int parameter.
			object[] args = parts.Length > 1 ? new[] { Convert.ChangeType(parts[1], method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) } : new object[0];
			try
			{
				// Calling a method that returns IEnumerator only creates the routine, so it is
				// started as a coroutine on the same script.
				if (method.Invoke(script, args) is System.Collections.IEnumerator routine) script.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				// An exception thrown inside the method is recorded in Engine.Errors and printed
				// rather than ending the command; the frame below still runs.
				Engine.Errors.Add(e.InnerException);
				Console.Error.WriteLine(e.InnerException);
			}
			Frame();
			return "pressed " + target;
		}

		public static string Show(string name = null)
		{
			var sb = new StringBuilder(Engine.SceneName + "\n");
			// Without a name, every root's tree is printed; with one, each active object of that
			// name is printed as its own subtree.
			if (name == null)
				foreach (GameObject root in Engine.Roots) Tree(sb, root.transform, 0);
			else
				foreach (GameObject go in Engine.Live.Where(g => g.name == name && g.activeInHierarchy))
					Tree(sb, go.transform, 0);
			return sb.ToString().TrimEnd('\n');
		}

		static void Tree(StringBuilder sb, Transform t, int depth)
		{
			// An inactive object is skipped together with all of its children.
			if (!t.gameObject.activeSelf) return;
			sb.Append(' ', depth * 2).Append(t.name);
			string text = t.GetComponent<tk2dTextMesh>() != null ? t.GetComponent<tk2dTextMesh>().text
				: t.GetComponent<TMPro.TextMeshPro>() != null ? t.GetComponent<TMPro.TextMeshPro>().text : null;
			if (text != null) sb.Append(" \"").Append(text.Replace("\n", "\\n")).Append('"');
			SpriteRenderer sprite = t.GetComponent<SpriteRenderer>();
			// A sprite's name is printed only when the object has no text to show.
			if (text == null && sprite != null && sprite.sprite != null && sprite.enabled) sb.Append(" [").Append(sprite.sprite.name).Append(']');
			// Alpha is printed only below 1, and scale only when x differs from 1, so the usual
			// case adds nothing to the line.
			if (sprite != null && sprite.enabled && sprite.color.a < 1) sb.Append(" alpha ").Append(sprite.color.a.ToString("0.##", CultureInfo.InvariantCulture));
			if (t.localScale.x != 1) sb.Append(" scale ").Append(t.localScale.x.ToString("0.##", CultureInfo.InvariantCulture));
			if (t.GetComponent<_2dxFX_EnergyBar>() != null) sb.Append(" bar ").Append(t.GetComponent<_2dxFX_EnergyBar>().BarProgress.ToString("0.##", CultureInfo.InvariantCulture));
			if (t.GetComponent<AudioSource>() != null && t.GetComponent<AudioSource>().isPlaying) sb.Append(" playing");
			sb.Append('\n');
			foreach (Transform child in t) Tree(sb, child, depth + 1);
		}
	}
}
