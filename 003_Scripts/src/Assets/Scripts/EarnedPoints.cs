using UnityEngine;

public class EarnedPoints : MonoBehaviour 
{
	Renderer r;
	Transform t;
	float ttl = 1.0f;

	void Awake()  //  Once per pool item creation.
	{
		r = renderer;
		t = transform;
	}

	void Update () 
	{
		// ttl starts at 1 and loses 1.5 per second, so the text lives about two thirds of a
		// second.
		ttl -= Time.deltaTime * 1.5f;

		if(0.0f > ttl)
		{
			this.gameObject.active = false;
		}
		else
		{
			// Alpha follows ttl, so the text fades while rising 8 units per second.
			r.material.color = new Color(r.material.color.r, r.material.color.g, r.material.color.b, ttl);
			t.position = new Vector3(t.position.x, t.position.y + (Time.deltaTime * 8.0f), t.position.z);
		}
	}

	public void OnActivatedFromPool(Vector3 pos, Vector3 scale)  //  Each time the object is turned on with the pool.
	{
		ttl = 1;
		t.position = pos;
		t.localScale = scale;
	}
}
