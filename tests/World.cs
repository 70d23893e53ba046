using System;
using System.Collections;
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
		// GLOBAL's statics as the process starts, given back to each new World.
		static readonly FieldInfo[] Globals = typeof(GLOBAL).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly).ToArray();
		static readonly object[] Fresh = Globals.Select(f => Copy(f.GetValue(null))).ToArray();

		static object Copy(object v) { return v is Array a ? a.Clone() : v is IDictionary ? Activator.CreateInstance(v.GetType()) : v; }

		public readonly string Prefs = Path.Combine(Path.GetTempPath(), "slots-" + Guid.NewGuid() + ".prefs");

		public World(int coins = 100000, int level = 1, int ads = 3, int machineAds = 0, int shop = 1, bool serverUp = true, string scene = "MainMenu")
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			if (serverUp)
				server = GameServer.Program.Listen(new GameServer.Game(coins, level, new System.Random(7), ads, machineAds, shop), port);
			for (int i = 0; i < Globals.Length; i++)
				Globals[i].SetValue(null, Copy(Fresh[i]));
			GLOBAL.url_srv = "http://127.0.0.1:" + port + "/user/";
			GLOBAL.url_tournament = "http://127.0.0.1:" + port + "/tournament/";
			Environment.SetEnvironmentVariable("SLOTS_WWW_MAP", "*/AssetBundles/=http://127.0.0.1:" + port + "/AssetBundles/");
			Environment.SetEnvironmentVariable("SLOTS_PREFS", Prefs);
			PlayerPrefs.Reload();
			Billing.Store.AnswerPaid = false;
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
