using UnityEngine;

public class BumperSlot : MonoBehaviour {
	public Renderer[] lights;
	public AudioClip slotSound;
	public Component player;
	Transform t;
	/// <summary>
	/// Counts lit lamps from 0 to 3; it also indexes the next lamp to light, so lights needs at
	/// least three entries.
	/// </summary>
	int phase = 0;

	void Start() {
		ResetLights();
		t = transform;
	}

	void OnTriggerEnter(Collider other) {
		int points = 0;
		// Four hits in a row score 10, 50, 100, then 500, which dims all lamps and starts over.
		if (phase == 3) {
			points = 500;
			ResetLights();
		} else {
			switch (phase) {
				case 0:
					points = 10;
				break;
				case 1:
					points = 50;
				break;
				case 2:
					points = 100;
				break;
			}
			// Lights the current lamp, then advances the phase.
			lights[phase++].material.SetColor("_Emission", Color.white);
		}
		player.SendMessage("AddScoreFlat", points);
		EarnedPointsTextDirector.DisplayEarnedPoints(t.position, new Vector3(1.5f, 1.5f, 1.0f), points, Color.white, true);
		SFXDirector.Play(slotSound, t.position * 0.02f);
	}

	void ResetLights() {
		foreach (Renderer light in lights) {
			light.material.SetColor("_Emission", new Color(0.1f, 0.1f, 0.1f, 1.0f));
		}
		phase = 0;
	}
}
