/*
 * Holds an enemy's hit points, seeded from defaultHitpoints in Awake. Add applies a signed change
 * and returns the new total without clamping.
 */
using UnityEngine;

public class EnemyHitpoints : MonoBehaviour
{
	public int defaultHitpoints = 0;
	
	private int hitPoints = 0;

	//  MonoBehaviour methods.
	private void Awake()
	{
		hitPoints = defaultHitpoints;
	}

	//  Property methods.
	public int GetHitpoints()
	{
		return hitPoints;
	}

	public void SetHitpoints(int value)
	{
		hitPoints = value;
	}

	//  Utility methods.
	public int Add(int value)
	{
		hitPoints += value;

		return hitPoints;
	}
}
