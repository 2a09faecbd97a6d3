using System;

// Where an online score was played
[Serializable]
public enum GlobalScorePlatform
{
	iOS,
	Android,
	Windows,
	OSX
}
