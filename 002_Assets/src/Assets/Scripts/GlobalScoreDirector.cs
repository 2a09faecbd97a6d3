using System;
using System.Globalization;
using UnityEngine;
using GameCenter;

// The online high scores: signs the local player in to the score service (stubs/GameCenter), submits the local
// bests and downloads the boards. Callers use its static members only; the object it creates carries each
// request out on the next frame, as the service answers later.
[Serializable]
public class GlobalScoreDirector : MonoBehaviour
{
	// Indexed by GameCenterHighScore: the board's name and the local record submitted to it
	static string[] boardNames = { "Standard", "Endurance", "EnduranceKills", "BossRun", "BossRunNormal" };
	static string[] recordPrefNames = { "HighScore", "EnduranceHighScore", "EnduranceKillRecord", "BossRunBestTime", "BossRunBravoBestTime" };

	static GlobalScore[][] scores = { new GlobalScore[0], new GlobalScore[0], new GlobalScore[0], new GlobalScore[0], new GlobalScore[0] };
	static GlobalPlatformScore[] platformScores = new GlobalPlatformScore[0];

	// The running game's score and its rank on each board: -1 when nobody is ahead, otherwise counted from 1
	static int[] currentScores = new int[5];
	static int[] currentRanks = { -1, -1, -1, -1, -1 };

	static GameCenterStatus downloadStatus = GameCenterStatus.NotStarted;
	static GameCenterStatus authenticationStatus = GameCenterStatus.NotStarted;
	static string failureReason = string.Empty;
	static bool downloadPending;
	static bool submitPending;

	static GlobalScoreDirector instance;

	static GlobalScoreDirector Get()
	{
		if (null == instance)
		{
			GameObject go = GameObject.Find("GlobalScoreDirector");
			if (null == go)
			{
				go = new GameObject("GlobalScoreDirector");
				DontDestroyOnLoad(go);
			}
			instance = (GlobalScoreDirector)go.GetComponent("GlobalScoreDirector");
			if (null == instance)
				instance = (GlobalScoreDirector)go.AddComponent("GlobalScoreDirector");
		}
		return instance;
	}

	public static bool DoesExist
	{
		get { return null != Get(); }
	}

	// The Options "Online Scores" toggle
	public static bool IsEnabled
	{
		get { return 0 != PlayerPrefs.GetInt("GameCenterDirectorEnabled", 1); }
		set
		{
			if (value != IsEnabled)
				InvalidateScores();
			PlayerPrefs.SetInt("GameCenterDirectorEnabled", value ? 1 : 0);
		}
	}

	// The name the scores go up under
	public static string SelfPlayerName
	{
		get { return PlayerPrefs.GetString("GlobalScorePlayerName", string.Empty); }
		set
		{
			string name = (null == value) ? string.Empty : value.Trim();
			if (name == SelfPlayerName)
				return;
			PlayerPrefs.SetString("GlobalScorePlayerName", name);
			InvalidateScores();
			SubmitScores();
		}
	}

	public static GameCenterStatus DownloadStatus
	{
		get { return downloadStatus; }
	}

	public static string DownloadStatusFailureReason
	{
		get { return failureReason; }
	}

	public static GameCenterStatus GameCenterAuthenticationStatus
	{
		get { return authenticationStatus; }
	}

	public static GlobalScorePlatform SelfScorePlatform
	{
		get
		{
			RuntimePlatform p = Application.platform;
			if (RuntimePlatform.IPhonePlayer == p)
				return GlobalScorePlatform.iOS;
			if (RuntimePlatform.Android == p)
				return GlobalScorePlatform.Android;
			if (RuntimePlatform.OSXPlayer == p || RuntimePlatform.OSXEditor == p)
				return GlobalScorePlatform.OSX;
			return GlobalScorePlatform.Windows;
		}
	}

	public static void DownloadScores()
	{
		if (!IsEnabled || GameCenterStatus.InProgress == downloadStatus)
			return;
		downloadStatus = GameCenterStatus.InProgress;
		downloadPending = true;
		BeginRequest();
	}

	public static void InvalidateScores()
	{
		downloadPending = false;
		downloadStatus = GameCenterStatus.NotStarted;
	}

	// Sends the local bests (MainMenu does this when "MainMenuSubmitScores" is set); the boards are downloaded again
	public static void SubmitScores()
	{
		if (!IsEnabled || 0 == SelfPlayerName.Length)
			return;
		submitPending = true;
		InvalidateScores();
		BeginRequest();
	}

	static void BeginRequest()
	{
		if (GameCenterStatus.Succeeded != authenticationStatus)
			authenticationStatus = GameCenterStatus.InProgress;
		Get();
	}

	public virtual void Update()
	{
		if (!downloadPending && !submitPending)
			return;
		string error = null;
		if (!IsEnabled)
		{
			submitPending = false;
			InvalidateScores();
			return;
		}
		if (GameCenterStatus.Succeeded != authenticationStatus || !Leaderboards.IsAuthenticated)
			authenticationStatus = Leaderboards.Authenticate(out error) ? GameCenterStatus.Succeeded : GameCenterStatus.Failed;
		if (null == error && submitPending)
			SubmitLocalBests(out error);
		submitPending = false;
		if (null == error && downloadPending)
			LoadBoards(out error);
		if (null != error)
		{
			failureReason = error;
			if (GameCenterStatus.InProgress == downloadStatus)
				downloadStatus = GameCenterStatus.Failed;
		}
		downloadPending = false;
	}

	static bool SubmitLocalBests(out string error)
	{
		error = null;
		for (int b = 0; b < boardNames.Length; b++)
		{
			int best = PlayerPrefs.GetInt(recordPrefNames[b], 0);
			if (best > 0 && !Leaderboards.ReportScore(boardNames[b], SelfPlayerName, SelfScorePlatform.ToString(), best, IsTimeBoard(b), out error))
				return false;
		}
		return true;
	}

	static bool LoadBoards(out string error)
	{
		error = null;
		GlobalScore[][] boards = new GlobalScore[boardNames.Length][];
		int[] totals = new int[4];
		for (int b = 0; b < boardNames.Length; b++)
		{
			LeaderboardScore[] rows = Leaderboards.LoadScores(boardNames[b], out error);
			if (null == rows)
				return false;
			boards[b] = new GlobalScore[rows.Length];
			foreach (LeaderboardScore row in rows)
			{
				GlobalScorePlatform platform;
				if (!Enum.TryParse(row.Platform, out platform) || !Enum.IsDefined(typeof(GlobalScorePlatform), platform))
					platform = GlobalScorePlatform.Windows;
				boards[b][row.Rank - 1] = new GlobalScore(row.PlayerName, row.Value, platform, FormatValue(b, row.Value));
				// The platform totals add up the normal high scores
				if ((int)GameCenterHighScore.Standard == b)
					totals[(int)platform] += row.Value;
			}
		}
		scores = boards;

		platformScores = new GlobalPlatformScore[totals.Length];
		for (int i = 0; i < totals.Length; i++)
			platformScores[i] = new GlobalPlatformScore((GlobalScorePlatform)i, totals[i]);
		Array.Sort(platformScores, (x, y) => y.Value.CompareTo(x.Value));

		downloadStatus = GameCenterStatus.Succeeded;
		return true;
	}

	// Boss run boards hold times in hundredths of a second: the lowest is best
	static bool IsTimeBoard(int board)
	{
		return (int)GameCenterHighScore.BossRun == board || (int)GameCenterHighScore.BossRunNormal == board;
	}

	static string FormatValue(int board, int value)
	{
		if (!IsTimeBoard(board))
			return Comma(value);
		return String.Format("{0}:{1:D2}.{2:D2}", value / 100 / 60, value / 100 % 60, value % 100);
	}

	static bool IsSelf(GlobalScore s)
	{
		return s.PlayerName == SelfPlayerName && s.Platform == SelfScorePlatform;
	}

	public static int GetScoreCount(GameCenterHighScore type)
	{
		return ((int)type < scores.Length) ? scores[(int)type].Length : 0;
	}

	public static GlobalScore GetScore(int index, GameCenterHighScore type)
	{
		return scores[(int)type][index];
	}

	public static GlobalPlatformScore GetPlatformScore(int index)
	{
		return platformScores[index];
	}

	public static GameCenterHighScore GetHighScoreTypeFromGameType(GameType type)
	{
		if (GameType.Endurance == type)
			return GameCenterHighScore.Endurance;
		if (GameType.BossRunWithBoost == type || GameType.BossRushHard == type)
			return GameCenterHighScore.BossRunNormal;
		if (GameType.BossRun == type || GameType.BossRush == type || GameType.AlphaBossRun == type)
			return GameCenterHighScore.BossRun;
		return GameCenterHighScore.Standard;
	}

	public static void ResetAllGlobalRanks()
	{
		for (int b = 0; b < currentRanks.Length; b++)
		{
			currentScores[b] = 0;
			currentRanks[b] = -1;
		}
	}

	// Places the running game's score among the downloaded ones (not the player's own); true when its rank changed
	public static bool UpdateGlobalRank(GameCenterHighScore type, int score)
	{
		int b = (int)type;
		if (b >= currentRanks.Length || IsTimeBoard(b))
			return false;
		currentScores[b] = score;
		int rank = -1;
		if (GameCenterStatus.Succeeded == downloadStatus)
		{
			int ahead = 0;
			foreach (GlobalScore s in scores[b])
			{
				if (s.Value > score && !IsSelf(s))
					ahead++;
			}
			if (ahead > 0)
				rank = ahead + 1;
		}
		bool changed = rank != currentRanks[b];
		currentRanks[b] = rank;
		return changed;
	}

	public static int GetGlobalRank(GameCenterHighScore type)
	{
		return ((int)type < currentRanks.Length) ? currentRanks[(int)type] : -1;
	}

	// The lowest score above the running game's one: the score to beat for the next rank
	public static int GetNextHighestScoreInt(GameCenterHighScore type)
	{
		int b = (int)type;
		GlobalScore[] board = scores[b];
		for (int i = board.Length - 1; i >= 0; i--)
		{
			if (board[i].Value > currentScores[b] && !IsSelf(board[i]))
				return board[i].Value;
		}
		return currentScores[b];
	}

	// The slowest time on a boss run board: the time to beat to be ranked
	public static string GetLowestRankedTime(GameCenterHighScore type)
	{
		GlobalScore[] board = scores[(int)type];
		return (0 == board.Length) ? string.Empty : board[board.Length - 1].FormattedValue;
	}

	// 1234567 -> "1,234,567"
	public static string Comma(int value)
	{
		return value.ToString("#,0", CultureInfo.InvariantCulture);
	}
}
