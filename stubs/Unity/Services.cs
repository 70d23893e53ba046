// Stand-in for the engine's services: Time, Application, Screen, SystemInfo, Debug, Resources, SceneManager and AsyncOperation.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Fixed at one thirtieth of a second here, while Unity measures each frame.
		/// </summary>
		public static float deltaTime { get { return 1f / 30f; } }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static int targetFrameRate = 30;
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static string loadedLevelName { get { return Engine.SceneName; } }
		public static void LoadLevel(string name) { Engine.RequestScene(name, false); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestScene(name, true); }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				string seed = Environment.MachineName + Environment.UserName;
				return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(seed))).ToLowerInvariant();
			}
		}

		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	public static class Resources
	{
		/// <summary>
		/// Any path gives a fresh Sprite named after its last part, whatever type is asked for;
		/// Unity gives null where no asset is found.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			return new Sprite(Path.GetFileName(path));
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static AsyncOperation LoadSceneAsync(string name) { return Engine.RequestScene(name, true); }
	}
}
