using System;

// The sum of the high scores played on one platform
[Serializable]
public class GlobalPlatformScore
{
	public GlobalPlatformScore(GlobalScorePlatform platform, int value)
	{
		Platform = platform;
		Value = value;
	}
	
	public GlobalScorePlatform Platform { get; private set; }
	
	public int Value { get; private set; }
	
	public string FormattedValue { get { return GlobalScoreDirector.Comma(Value); } }
}
