/*
 * Names the single action an achievement detail button can trigger.
 */
using System;

[Serializable]
public enum EAchievementDetailButtonType
{
    LaunchEnduranceMode
}
