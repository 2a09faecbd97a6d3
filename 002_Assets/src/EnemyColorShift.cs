/*
 * Cycles an enemy's color each frame by blending adjacent list entries over time, scaled by
 * brightness and made opaque, and sends it to the sibling EnemyBase.
 */
using UnityEngine;

public class EnemyColorShift : MonoBehaviour {
	public Color[] colorShiftArray;
	public float colorShiftPhase;
	public float colorShiftSpeed;
	public float brightness = 1.0f;

	private EnemyBase enemyBase;

	void Start() {
		enemyBase = (EnemyBase)gameObject.GetComponent("EnemyBase");
	}

	void Update() {
		if(colorShiftArray.Length > 0 && null != enemyBase) {
			float ct = Time.time*colorShiftSpeed + colorShiftPhase;
			// With three colors, ct 2.3 blends entries 2 and 0 at weight 0.3.
			int   c1 = (int)ct;

			Color c1Color = colorShiftArray[c1%colorShiftArray.Length];
			Color c2Color = colorShiftArray[(c1+1)%colorShiftArray.Length];
			Color newColor = Color.Lerp(c1Color, c2Color, ct-c1)*brightness;
			newColor.a = 1.0f;

			enemyBase.ChangeColor(newColor);
		}
	}
}
