/*
 * Chooses which unlock menu view is shown.
 */
using System;

[Serializable]
public enum UnlockMenuDisplay
{
    AllUnlocks,
    FeatureCodes,
    FeatureCodeSubmission
}
