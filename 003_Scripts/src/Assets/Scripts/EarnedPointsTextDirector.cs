/*
 * Shows floating score text using objects from a pool of 16 "Prefabs/EarnedPoints" instances. Each
 * use sets the text and tint and restarts the object's fade through OnActivatedFromPool. The first
 * Get call creates a persistent host object, and AddComponent runs Awake, which builds the pool
 * before Get returns.
 */
using UnityEngine;

public class EarnedPointsTextDirector : MonoBehaviour 
{
	private GameObjectPool earnedPointsPool;

	//  Singleton methods.
	private static EarnedPointsTextDirector _earnedPointsTextDirector = null;
	public static EarnedPointsTextDirector Get()
	{
		if(null == _earnedPointsTextDirector)
		{
			GameObject tmp = new GameObject();
			tmp.name = "EarnedPointsTextDirector";
			_earnedPointsTextDirector = tmp.AddComponent<EarnedPointsTextDirector>();
			DontDestroyOnLoad(tmp);
		}
		return _earnedPointsTextDirector;
	}

	//  Static methods.
	public static void DisplayEarnedPoints(Vector3 position, Vector3 scale, int points, Color c, bool showPlusSign)
	{
		GameObject earnedPointsGameObject = Get().earnedPointsPool.GetObject();
		
		earnedPointsGameObject.name = "EarnedPoints";
		
		TextMesh earnedPointsText = earnedPointsGameObject.GetComponent<TextMesh>();
		EarnedPoints earnedPoints = earnedPointsGameObject.GetComponent<EarnedPoints>();
		earnedPoints.OnActivatedFromPool(position, scale);
		
		if(showPlusSign)
		{
			earnedPointsText.text = "+" + points.ToString();
		}
		else
		{
			earnedPointsText.text = points.ToString();
		}
		
		// Tint is halfway to white, so pure red (1,0,0) becomes (1,0.5,0.5).
		earnedPointsGameObject.renderer.material.color = Color.Lerp(c, Color.white, 0.5f);
	}

	//  MonoBehaviour methods.

	void  Awake () 
	{
		earnedPointsPool = GameObjectPool.Create("Earned Points Pool", (GameObject)Resources.Load("Prefabs/EarnedPoints"), 0.0f, 16);
	} 
}
