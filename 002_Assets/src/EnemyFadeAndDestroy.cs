/*
 * Fades the enemy from its original color to transparent black over one second, then destroys it
 * through EnemyBase.
 */
using UnityEngine;

public class EnemyFadeAndDestroy : MonoBehaviour {
	public EnemyBase enemyBase = null;
	private float fadeEnd;
	private Color origColor;

	void Start() {
		fadeEnd = Time.time + 1;

		origColor = enemyBase.vectorColor;
	}

	void Update() {
		if(Time.time >= fadeEnd) {
			enemyBase.DestroyEnemy();
		} else {
			enemyBase.ChangeColor(Color.Lerp(new Color(0,0,0,0), origColor, fadeEnd-Time.time));
		}
	}
}
