using System;

// Stored as an int in PlayerPrefs ("Difficulty", "SaveGameDifficulty")
[Serializable]
public enum MenuItemGameDifficulty
{
    Easy,
    Medium,
    Hard
}
