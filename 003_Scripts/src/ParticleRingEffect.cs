using UnityEngine;

// The atom bomb shock wave: a ring of particles flying out from this object,
// emitted through its legacy ParticleEmitter.
public class ParticleRingEffect : MonoBehaviour
{
    public int particleCount = 72;
    public float ringSpeed = 60.0f;
    public float particleSize = 2.0f;
    public float particleEnergy = 1.5f;
    public Color ringColor = new Color(0.5f, 0.5f, 1.0f, 1.0f);

    public void EmitRing()
    {
        ParticleEmitter emitter = particleEmitter;
        if (null == emitter)
        {
            return;
        }

        for (int i = 0; i < particleCount; i++)
        {
            float angle = i * Mathf.PI * 2.0f / particleCount;
            Vector3 direction = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0);
            emitter.Emit(transform.position, direction * ringSpeed, particleSize, particleEnergy, ringColor);
        }
    }
}
