using System;

// Progress of signing in to, or downloading from, the online score service
[Serializable]
public enum GameCenterStatus
{
	/// <summary>
	/// The alias members below share these values, so a switch can't list both spellings of one
	/// value.
	/// </summary>
	NotStarted,
	InProgress,
	Succeeded,
	Failed,
	// Player.cs's spellings: ready to download, scores downloaded, download over without scores
	Initialized = NotStarted,
	DownloadedScores = Succeeded,
	Downloaded = Failed
}
