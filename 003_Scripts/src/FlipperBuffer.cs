/*
 * Holds references to a flipper and a tangent transform, with no logic.
 */
using UnityEngine;

public class FlipperBuffer : MonoBehaviour 
{
    public Flipper flipper;
    public Transform flipperTangent;
}
