// Stand-in for the engine's WWW and AssetBundle: a real HTTP GET in the background; SLOTS_WWW_MAP maps URL prefixes onto this machine (a leading * matches anywhere in the URL).
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		static int pending;
		readonly Task<byte[]> task;
		string failure;

		public static int Pending { get { return pending; } }

		public WWW(string url)
		{
			Interlocked.Increment(ref pending);
			task = Fetch(Map(url));
		}

		/// <summary>
		/// The version is ignored and nothing is cached, so every call downloads again.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public static string Map(string url)
		{
			string map = Environment.GetEnvironmentVariable("SLOTS_WWW_MAP") ?? "";
			foreach (string pair in map.Split(';', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string prefix = eq > 0 ? pair.Substring(0, eq) : null;
				int at = prefix == null ? -1 : prefix.StartsWith("*") ? url.IndexOf(prefix.Substring(1)) : url.StartsWith(prefix) ? 0 : -1;
				if (at >= 0)
					return pair.Substring(eq + 1) + url.Substring(at + prefix.Length - (prefix.StartsWith("*") ? 1 : 0));
			}
			return url;
		}

		async Task<byte[]> Fetch(string url)
		{
			try
			{
				Uri uri = new Uri(url);
				// Any non-loopback host fails here with a resolve error, where Unity's WWW would
				// fetch it.
				if (!uri.IsLoopback) throw new HttpRequestException("Cannot resolve destination host");
				HttpResponseMessage response = await client.GetAsync(uri);
				byte[] body = await response.Content.ReadAsByteArrayAsync();
				if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				return body;
			}
			catch (Exception e)
			{
				failure = e is UriFormatException || e.InnerException == null ? e.Message : e.InnerException.Message;
				return new byte[0];
			}
			finally
			{
				Interlocked.Decrement(ref pending);
			}
		}

		public bool isDone { get { return task.IsCompleted; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? failure : null; } }
		public byte[] bytes { get { return task.Result; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public AssetBundle assetBundle { get { return error == null ? new AssetBundle(text) : null; } }

		public void Dispose() { }
	}

	public class AssetBundle : Object
	{
		readonly string[] names;

		/// <summary>
		/// A bundle here is only the body read as lines of asset names; Unity reads a built bundle
		/// file.
		/// </summary>
		internal AssetBundle(string list)
		{
			names = list.Split('\n').Select(n => n.Trim()).Where(n => n.Length > 0).ToArray();
		}

		public Object mainAsset { get { return names.Length == 0 ? null : LoadAssetAsync(names[0], typeof(GameObject)).asset; } }

		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			return new AssetBundleRequest { isDone = true, progress = 1f, asset = names.Contains(name) ? Engine.Prefab(new GameObject(name)) : null };
		}

		public void Unload(bool unloadAllLoadedObjects) { }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}
}
