// Stand-in for the leaderboard and sign-in service (Game Center style): signs in a local player and keeps the scores submitted to it, per board, ranked. No network.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace GameCenter
{
	// One downloaded row of a board
	public class LeaderboardScore
	{
		public int Rank;
		public string PlayerName;
		public int Value;
		public string Platform;
	}

	public static class Leaderboards
	{
		// Settings the host may change: whether the service answers at all, and a file on this machine that keeps
		// the boards across runs (null keeps them in memory only)
		public static bool Available = true;
		public static string StorePath;

		public static bool IsAuthenticated { get; private set; }

		class Board
		{
			public bool lowerIsBetter;
			public List<LeaderboardScore> scores = new List<LeaderboardScore> ();
		}

		static Dictionary<string, Board> boards;

		// Signs in the local player
		public static bool Authenticate (out string error)
		{
			error = Available ? null : "The leaderboard service is not available.";
			IsAuthenticated = Available;
			return IsAuthenticated;
		}

		// Keeps the player's best value on the board (the lowest when lowerIsBetter, as for times)
		public static bool ReportScore (string board, string playerName, string platform, int value, bool lowerIsBetter, out string error)
		{
			if (!Check (out error))
				return false;
			playerName = playerName.Replace ('\t', ' ').Replace ('\n', ' ');
			Board b = GetBoard (board);
			b.lowerIsBetter = lowerIsBetter;
			LeaderboardScore s = b.scores.Find (x => x.PlayerName == playerName && x.Platform == platform);
			if (null == s)
				b.scores.Add (new LeaderboardScore { PlayerName = playerName, Platform = platform, Value = value });
			else if (lowerIsBetter ? value < s.Value : value > s.Value)
				s.Value = value;
			Save ();
			return true;
		}

		// The board's scores, best first, ranked from 1
		public static LeaderboardScore[] LoadScores (string board, out string error)
		{
			if (!Check (out error))
				return null;
			Board b = GetBoard (board);
			List<LeaderboardScore> sorted = new List<LeaderboardScore> (b.scores);
			sorted.Sort ((x, y) => b.lowerIsBetter ? x.Value.CompareTo (y.Value) : y.Value.CompareTo (x.Value));
			LeaderboardScore[] result = new LeaderboardScore[sorted.Count];
			for (int i = 0; i < result.Length; i++)
				result[i] = new LeaderboardScore { Rank = i + 1, PlayerName = sorted[i].PlayerName, Value = sorted[i].Value, Platform = sorted[i].Platform };
			return result;
		}

		// Forgets every board (and the signed-in player)
		public static void Reset ()
		{
			boards = new Dictionary<string, Board> ();
			IsAuthenticated = false;
			Save ();
		}

		static bool Check (out string error)
		{
			error = null;
			if (!Available)
				error = "The leaderboard service is not available.";
			else if (!IsAuthenticated)
				error = "The local player is not signed in.";
			return null == error;
		}

		static Board GetBoard (string name)
		{
			if (null == boards)
				Load ();
			Board b;
			if (!boards.TryGetValue (name, out b))
				boards[name] = b = new Board ();
			return b;
		}

		// File lines: board, lower-is-better flag, platform, value, name (tab separated)
		static void Load ()
		{
			boards = new Dictionary<string, Board> ();
			if (null == StorePath || !File.Exists (StorePath))
				return;
			foreach (string line in File.ReadAllLines (StorePath)) {
				string[] f = line.Split ('\t');
				if (f.Length < 5)
					continue;
				Board b = GetBoard (f[0]);
				b.lowerIsBetter = "1" == f[1];
				b.scores.Add (new LeaderboardScore { Platform = f[2], Value = int.Parse (f[3], CultureInfo.InvariantCulture), PlayerName = f[4] });
			}
		}

		static void Save ()
		{
			if (null == StorePath)
				return;
			List<string> lines = new List<string> ();
			foreach (KeyValuePair<string, Board> b in boards)
				foreach (LeaderboardScore s in b.Value.scores)
					lines.Add (string.Join ("\t", b.Key, b.Value.lowerIsBetter ? "1" : "0", s.Platform, s.Value.ToString (CultureInfo.InvariantCulture), s.PlayerName));
			File.WriteAllLines (StorePath, lines);
		}
	}
}
