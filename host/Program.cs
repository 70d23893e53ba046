using System;
using UnityEngine;

namespace Host
{
	// The example that does the engine's part: the scenes, the frames and the typed commands.
	public static class Program
	{
		public static void Main(string[] args)
		{
			Scenes.Register();
			Engine.LoadScene("MainMenu");
			Commands.Frame();
			var commands = new Commands();
			Console.WriteLine("MainMenu ready; type a command, or quit");
			string line;
			while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			{
				if (line.Trim().Length == 0) continue;
				try { Console.WriteLine(commands.Run(line)); }
				catch (Exception e) { Console.WriteLine("error: " + e.Message); }
			}
		}
	}
}
