// The host program: what Unity's player did. It registers the scenes and prefabs built in code, loads "Main",
// runs the frame loop and reads typed commands from standard input, one a line, printing what a player sees and hears.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main (string[] args)
	{
		// The file where the leaderboard stand-in keeps the scores submitted to it (none: in memory, for this run)
		GameCenter.Leaderboards.StorePath = Environment.GetEnvironmentVariable ("PINBALL_SCORES");
		Host.PrefsPath = Environment.GetEnvironmentVariable ("PINBALL_PREFS")
			?? Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.UserProfile), ".hyperspace-pinball-prefs");
		Commands commands = Commands.Start (Console.Out, args.Length > 0 ? args [0] : "Main");
		string line;
		while (null != (line = Console.ReadLine ())) {
			if (!commands.Execute (line))
				break;
		}
		return 0;
	}
}
