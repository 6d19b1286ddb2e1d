/*
 * Parses the command line into Options, then builds the scene and runs the engine loop.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: reads the options, builds the scene and runs the engine loop until the game quits.
/// </summary>
public static class Program
{
	public class Options
	{
		public bool steam;
		public bool debug;
		public string server = "http://127.0.0.1:5080";
		/// <summary>
		/// Defaults to a file in the user's profile folder.
		/// </summary>
		public string prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".arcade-game-prefs");
		public string persona = "Player";
	}

	public static void Main(string[] args)
	{
		Options options = new Options();
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
			case "--steam": options.steam = true; break;
			case "--debug": options.debug = true; break;
			// Options that take a value consume the next argument, so --server URL moves i past
			// URL.
			case "--server": options.server = args[++i]; break;
			case "--prefs": options.prefs = args[++i]; break;
			case "--persona": options.persona = args[++i]; break;
			default:
				// Any unknown argument prints the usage and returns before the scene is built.
				Console.Error.WriteLine("usage: [--steam] [--debug] [--server URL] [--prefs FILE] [--persona NAME]");
				return;
			}
		}
		Scene.Build(options);
		Engine.Run();
	}
}
