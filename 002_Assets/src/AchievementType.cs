/*
 * How an achievement's unlocked feature is configured: not at all, by slider, or by toggle.
 */
using System;

[Serializable]
public enum AchievementType
{
	None,
	Slider,
	Toggle
}
