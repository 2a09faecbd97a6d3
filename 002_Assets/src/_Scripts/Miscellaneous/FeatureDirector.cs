using System;
using UnityEngine;

[Serializable]
public class FeatureDirector : MonoBehaviour
{
    // The in-app store product that upgrades the game to the full edition
    const string fullVersionProduct = "FullVersion";

    public static FeatureVersionType Version {
        get {
            return InAppStore.IsPurchased (fullVersionProduct) ? FeatureVersionType.Full : FeatureVersionType.Free;
        }
    }
}
