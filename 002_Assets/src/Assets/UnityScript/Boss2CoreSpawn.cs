/*
 * Serializable spawn settings holding a prefab, its start position and rotation, count,
 * separation, mirroring, grid placements and t.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Boss2CoreSpawn
{
	public GameObject prefab;

	public UnityEngine.Vector3 initialPos;

	public UnityEngine.Vector3 initialRot;

	public int count;

	public float separation;

	public bool mirror = true;

	public int[] gridPlacements;

	public float t;
}
