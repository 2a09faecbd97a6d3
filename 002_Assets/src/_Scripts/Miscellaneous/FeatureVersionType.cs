using System;

// The edition being played: Free is the unpaid edition, Full the purchased one, Lite the separate lite build
[Serializable]
public enum FeatureVersionType
{
    Free,
    Lite,
    Full
}
