using UnityEngine;

// One spawn warp: grows to maxGrowSize, tells its owner it is open, holds,
// then shrinks away. The life spans may be changed right after creation.
[System.Serializable]
public class SpawnWarp : MonoBehaviour
{
	public float growLifeSpan = 0.5f;
	public float holdLifeSpan = 0.5f;
	public float shrinkLifeSpan = 0.5f;
	public float maxGrowSize = 3.0f;
	public GameObject owner;

	float tElapsed;
	bool isOpen;

	public virtual void Start()
	{
		transform.localScale = Vector3.zero;
	}

	public virtual void Update()
	{
		tElapsed += Time.deltaTime;

		float size;
		if (tElapsed < growLifeSpan)
		{
			size = maxGrowSize * tElapsed / growLifeSpan;
		}
		else if (tElapsed < growLifeSpan + holdLifeSpan)
		{
			size = maxGrowSize;
		}
		else
		{
			size = maxGrowSize * (1 - (tElapsed - growLifeSpan - holdLifeSpan) / shrinkLifeSpan);
		}

		if (!isOpen && tElapsed >= growLifeSpan)
		{
			isOpen = true;
			// The owner may be gone after a level change
			if (null != owner)
			{
				owner.SendMessage("OnSpawnWarpOpened", transform, SendMessageOptions.DontRequireReceiver);
			}
		}

		if (size <= 0)
		{
			Destroy(gameObject);
		}
		else
		{
			transform.localScale = new Vector3(size, size, size);
		}
	}
}
