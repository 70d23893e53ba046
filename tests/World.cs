using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	// A fresh start of the game: the server stand-in on a free loopback port, a new PlayerPrefs
	// file, and the host's scene setups, as start.sh joins them.
	public sealed class World : IDisposable
	{
		readonly HttpListener server;
		public readonly string Prefs = Path.Combine(Path.GetTempPath(), "slots-" + Guid.NewGuid() + ".prefs");
		readonly int port;
		static readonly FieldInfo[] globals = typeof(GLOBAL).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
		static readonly object[] fresh = globals.Select(f => Copy(f.GetValue(null))).ToArray();

		static object Copy(object v) { return v is Array ? ((Array)v).Clone() : v is Dictionary<string, int[]> ? new Dictionary<string, int[]>((Dictionary<string, int[]>)v) : v; }

		public World(int coins = 100000, int level = 1, int ads = 3, int machineAds = 0, int shop = 1, bool serverUp = true, string scene = "MainMenu", int seed = 7)
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			if (serverUp)
				server = GameServer.Program.Listen(new GameServer.Game(coins, level, new System.Random(seed), ads, machineAds, shop), port);
			this.port = port;
			string bundles = "=http://127.0.0.1:" + port + "/AssetBundles/";
			Environment.SetEnvironmentVariable("SLOTS_WWW_MAP", "*/AssetBundles/" + bundles);
			Environment.SetEnvironmentVariable("SLOTS_PREFS", Prefs);
			Billing.Store.AnswerPaid = false;
			Restart(scene);
		}

		// The program ends and starts again, GLOBAL as a new process has it, on the same PlayerPrefs
		// file and server.
		public void Restart(string scene = "MainMenu")
		{
			for (int i = 0; i < globals.Length; i++)
				globals[i].SetValue(null, Copy(fresh[i]));
			GLOBAL.url_srv = "http://127.0.0.1:" + port + "/user/";
			GLOBAL.url_tournament = "http://127.0.0.1:" + port + "/tournament/";
			PlayerPrefs.Reload();
			Engine.Reset();
			Scenes.Register();
			Engine.LoadScene(scene);
			Commands.Frame();
		}

		public string Run(string command) { return new Commands().Run(command); }

		public static string Show(string name) { return Commands.Show(name); }

		// The text that the named text mesh shows.
		public static string Text(string name)
		{
			GameObject go = GameObject.Find(name);
			Assert.True(go, name + " is not showing");
			return go.GetComponent<tk2dTextMesh>() != null ? go.GetComponent<tk2dTextMesh>().text : go.GetComponent<TMPro.TextMeshPro>().text;
		}

		public static bool Showing(string name) { return GameObject.Find(name); }

		public void Dispose()
		{
			if (server != null) server.Stop();
			Engine.Reset();
			File.Delete(Prefs);
		}
	}
}
