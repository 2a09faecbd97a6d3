/*
 * Holds one downloaded row of a score board; the constructor sets all four values, and their
 * private setters keep them fixed afterwards.
 */
using System;

// One downloaded row of an online score board
[Serializable]
public class GlobalScore
{
	public GlobalScore(string playerName, int value, GlobalScorePlatform platform, string formattedValue)
	{
		PlayerName = playerName;
		Value = value;
		Platform = platform;
		// Kept as the caller passes it; unlike GlobalPlatformScore, it is not computed from Value.
		FormattedValue = formattedValue;
	}
	
	public string PlayerName { get; private set; }
	
	public int Value { get; private set; }
	
	public GlobalScorePlatform Platform { get; private set; }
	
	public string FormattedValue { get; private set; }
}
