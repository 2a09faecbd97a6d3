using System;
using UnityEngine;

// Makes the explosions: a short lived "Explosion" object at the spot, lit in
// the explosion's colour, sized by its style, that removes itself.
[Serializable]
public class ExplosionDirector : MonoBehaviour
{
	// Size and lifetime of each style, in ExplosionType order
	static float[] sizes = { 4, 6, 8, 14, 30, 10, 6, 10, 12 };
	static float[] lifetimes = { 0.3f, 0.4f, 0.5f, 0.7f, 1.2f, 0.5f, 0.3f, 0.5f, 0.6f };

	private static ExplosionDirector theExplosionDirector = null;

	public static ExplosionDirector Get()
	{
		if (null == theExplosionDirector)
		{
			GameObject tmp = new GameObject();
			tmp.name = "ExplosionDirector";
			theExplosionDirector = tmp.AddComponent<ExplosionDirector>();
			DontDestroyOnLoad(tmp);
		}
		return theExplosionDirector;
	}

	public static void Create(ExplosionType type, Vector3 position, Color color)
	{
		Get();
		float size = sizes[(int)type];

		GameObject explosion = new GameObject("Explosion");
		explosion.transform.position = position;
		explosion.transform.localScale = new Vector3(size, size, size);

		Light flash = explosion.AddComponent<Light>();
		flash.color = color;
		flash.range = size * 2;
		flash.intensity = ConfigurationDirector.GetFlashIntensity();

		Destroy(explosion, lifetimes[(int)type]);
	}

	// Fewer particles where the device is not up to many
	public static float AdjustParticleSize(float size)
	{
		return ConfigurationDirector.GetHighQuality() ? size : size * 0.5f;
	}

	// Gives a particle effect made from a prefab the particle size for this device
	public static void PrepareParticles(GameObject instance, GameObject prefab)
	{
		ParticleEmitter emitter = (ParticleEmitter)instance.GetComponent(typeof(ParticleEmitter));
		ParticleEmitter source = (ParticleEmitter)prefab.GetComponent(typeof(ParticleEmitter));
		if (null != emitter && null != source)
		{
			emitter.minSize = AdjustParticleSize(source.minSize);
			emitter.maxSize = AdjustParticleSize(source.maxSize);
		}
	}
}
