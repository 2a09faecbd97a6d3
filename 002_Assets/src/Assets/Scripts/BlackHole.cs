using UnityEngine;

// A mini black hole (Prefabs/BlackHole, tagged "BlackHole"): it grows to its
// target scale, drifts across the playfield pulling the balls toward its
// centre, and shrinks away when its life time is over.
[System.Serializable]
public class BlackHole : MonoBehaviour
{
    public bool initialVelAlwaysNegative = false;
    public float lifeTime = 12.0f;
    public float speed = 10.0f;
    public float pullStrength = 40.0f;

    float targetScale;
    float currentScale;
    float tElapsed;
    Vector3 velocity;

    // Sent by BlackHoleSpawnDirector right after the spawn
    public virtual void SetTargetScale(float s)
    {
        targetScale = s;
    }

    public virtual void Awake()
    {
        gameObject.tag = "BlackHole";
        targetScale = transform.localScale.x;
    }

    public virtual void Start()
    {
        float angle = Random.value * Mathf.PI * 2;
        velocity = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * speed;
        if (initialVelAlwaysNegative && velocity.y > 0)
            velocity.y = -velocity.y;
        SetScale(0);
    }

    void SetScale(float s)
    {
        currentScale = s;
        transform.localScale = new Vector3(s, transform.localScale.y, s);
    }

    public virtual void Update()
    {
        tElapsed += Time.deltaTime;

        // Grow in during the first second, shrink out during the last
        float grow = Mathf.Clamp01(Mathf.Min(tElapsed, lifeTime - tElapsed));
        SetScale(targetScale * grow);
        if (tElapsed >= lifeTime)
        {
            Destroy(gameObject);
            return;
        }

        // Drift, bouncing off the playfield edges
        Vector3 pos = transform.position + velocity * Time.deltaTime;
        if (pos.x < -55 || pos.x > 55) velocity.x = -velocity.x;
        if (pos.y < -40 || pos.y > 80) velocity.y = -velocity.y;
        transform.position = pos;
    }

    public virtual void FixedUpdate()
    {
        float radius = currentScale;
        foreach (GameObject ballObj in GameObject.FindGameObjectsWithTag("Ball"))
        {
            Vector3 diff = transform.position - ballObj.transform.position;
            diff.z = 0;
            float distance = Vector3.Magnitude(diff);
            if (distance < radius && distance > 0.01f && null != ballObj.rigidbody)
            {
                // Stronger near the centre
                ballObj.rigidbody.AddForce(Vector3.Normalize(diff) * pullStrength *
                    (1 - distance / radius) * ballObj.rigidbody.mass);
            }
        }
    }
}
