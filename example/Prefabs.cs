// The playfield's prefabs: the balls, the speed-boost trail, the floating points text and the bonus spiral.
using UnityEngine;

public static class Prefabs
{
	// Wired into the Game scene's inspector fields
	public static GameObject Ball, BallNoLight, BallRampTrail, EnhancementParticles;

	public static void Register ()
	{
		BallRampTrail = Build.Prefab ("BallRampTrail", go => {
			go.AddComponent<ParticleEmitter> ();
			go.AddComponent<BallRampTrail> ();
		}, false);
		EnhancementParticles = Build.Prefab ("EnhancementParticles", go => go.AddComponent<ParticleEmitter> (), false);
		Ball = BallPrefab ("Prefabs/Ball", true);
		BallNoLight = BallPrefab ("Prefabs/BallNoLight", false);

		// Pooled by EarnedPointsTextDirector
		Build.Prefab ("Prefabs/EarnedPoints", go => {
			go.AddComponent<MeshRenderer> ();
			go.AddComponent<TextMesh> ();
			go.AddComponent<EarnedPoints> ();
		});

		// Spawned by BonusPowerUpDirector; the ball takes it through its trigger
		Build.Prefab ("Prefabs/BonusSpiral", go => {
			go.AddComponent<MeshRenderer> ();
			go.AddComponent<SphereCollider> ();
			TextMesh points = Build.Text ("Points", go.transform);
			BonusSpiral spiral = go.AddComponent<BonusSpiral> ();
			spiral.pointsMesh = points;
			spiral.fadeInOut = points.gameObject.AddComponent<FadeInOut> ();
			spiral.sndBonus = Build.Sound ("bonus_spiral");
		});
	}

	// A ball 5 units across (Ball.CalculateStandardSize at strength 1); the lit one carries its own light
	static GameObject BallPrefab (string path, bool lit)
	{
		return Build.Prefab (path, go => {
			go.tag = "Ball";
			go.transform.localScale = new Vector3 (5, 5, 5);
			go.AddComponent<MeshRenderer> ();
			go.AddComponent<Rigidbody> ();
			go.AddComponent<SphereCollider> ();
			Build.Obj ("FireHalo", go.transform).AddComponent<ParticleEmitter> ();
			Build.Obj ("FireTrail", go.transform).AddComponent<ParticleEmitter> ();
			GameObject superTrail = Build.Obj ("SuperTrail", go.transform);
			superTrail.AddComponent<ParticleEmitter> ();
			Build.Text ("Multiplier", go.transform);
			if (lit)
				Build.Obj ("BallLight", go.transform).AddComponent<Light> ();
			go.AddComponent<Ball> ().superTrail = superTrail;
		});
	}
}
