using UnityEngine;

public class EnemyPyramid_Trifecta : MonoBehaviour {
	public Color explosionColor;
	public AudioClip sndExplosion;

	private bool hasSplit = false;

	void OnCollisionEnter(Collision collisionInfo) {
		// Guarded so repeated ball contacts during the same break-up spawn nothing twice.
		if(false == hasSplit && collisionInfo.gameObject.tag == "Ball") {
			hasSplit = true;
			SFXDirector.Play(sndExplosion, gameObject.transform.position*0.02f, 1);

			// The parent should not have a rigidbody
			Destroy(gameObject.GetComponent("Rigidbody"));

			// Each child becomes an independent enemy with its own body and scoring script.
			foreach(Transform child in transform) {
				// Now add rigidbody to the child
				Rigidbody r = (Rigidbody) child.gameObject.AddComponent(typeof(Rigidbody));
				r.useGravity = false;
				// Keeps the fragment on the play plane.
				r.constraints |= RigidbodyConstraints.FreezePositionZ; 
				// Add the enemy script too...
				EnemySimple es = (EnemySimple) child.gameObject.AddComponent("EnemySimple");
				es.playerScript = Player.Get();
				es.ballManager = BallManager.Get();
				AddRandomForce(r);
				// One explosion per child, all at the first contact point.
				ExplosionDirector.Create(ExplosionType.CIRCLE, collisionInfo.contacts[0].point, explosionColor);
			}
		}
	}

	/// <summary>
	/// Removes the empty parent once all fragments have been destroyed.
	/// </summary>
	void OnCheckSelfDestroy() {
		// If there are no more child objects, destroy this main pegs.
		if(0 == transform.childCount)
			Destroy(gameObject);
	}

	void AddRandomForce(Rigidbody rb) {
		// Magnitudes are x 1100–5100 and y 500–2000. The signs below point the push toward the
		// world origin.
		Vector3 forceOnPeer = new Vector3(1100 + Random.value*4000, 500 + Random.value*1500, 0);
		if(rb.position.x > 0)
			forceOnPeer.x = -forceOnPeer.x;
		if(rb.position.y > 0)
			forceOnPeer.y = -forceOnPeer.y;
		rb.AddForceAtPosition(forceOnPeer, rb.position);

		// Apply torque
		rb.AddRelativeTorque(new Vector3(100 + Random.value*1500, 100 + Random.value*1500, 100 + Random.value*1500));
	}

	void Main() {
		InvokeRepeating("OnCheckSelfDestroy", 1, 3);
	}
}
