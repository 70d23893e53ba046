using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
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

		public World(int coins = 100000, int level = 1, int ads = 3, int machineAds = 0, int shop = 1, bool serverUp = true, string scene = "MainMenu")
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			if (serverUp)
				server = GameServer.Program.Listen(new GameServer.Game(coins, level, new System.Random(7), ads, machineAds, shop), port);
			typeof(GLOBAL).TypeInitializer.Invoke(null, null);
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
