/*
 * Tracks progress of showing and buying in-app features.
 */
using System;

[Serializable]
public enum InAppFeatureDisplayStatus
{
    None,
    ShowingFeatureList,
    Purchasing,
    PurchaseComplete
}
