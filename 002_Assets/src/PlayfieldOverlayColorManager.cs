/*
 * Eases a colour toward a target and pushes it either to an EnemyBase component or to the object's
 * renderer material. The material receives it as its main colour or as its _Emission property.
 * SetTargetColor and RestoreDefaultColor only move the goal, and Update closes the gap gradually.
 * SetActiveColor, SetUseActivatedColor and RestoreDefaultColorImmediate apply at once through
 * UpdateColor. When activated mode is off, the pushed colour is dimmed toward black by
 * inactiveColorIntensity.
 */
using System;

[System.Serializable]
public class PlayfieldOverlayColorManager : UnityEngine.MonoBehaviour {
	public UnityEngine.Color activatedColor;
	private bool useActivatedColor;
	
	private UnityEngine.Color activeColor;
	private UnityEngine.Color targetColor;
	public float inactiveColorIntensity = 0.3f;
	
	public EnemyBase enemyBase;
	public bool hasEmissiveColor;
	
	public virtual void SetUseActivatedColor(bool value) {
		useActivatedColor = value;
		UpdateColor();
	}
	
	public virtual void SetTargetColor(UnityEngine.Color c) {
		targetColor = c;
	}
	
	public virtual void SetActiveColor(UnityEngine.Color c) {
		activeColor = c;
		UpdateColor();
	}
	
	public virtual void RestoreDefaultColor() {
		targetColor = activatedColor;
	}
	
	public virtual void RestoreDefaultColorImmediate() {
		activeColor = activatedColor;
		targetColor = activatedColor;
		UpdateColor();
	}
	
	public virtual void Start() {
		activeColor = activatedColor;
		// A null result selects the renderer path in UpdateColor.
		this.enemyBase = (EnemyBase)GetComponent("EnemyBase");
		RestoreDefaultColor();
		UpdateColor();
	}
	
	public virtual void Update() {
		if(activeColor != targetColor) {
			// Each frame moves deltaTime of the remaining difference, about 1.7% at 60 fps, so the
			// approach slows as it nears the target.
			activeColor = UnityEngine.Color.Lerp(activeColor,targetColor,UnityEngine.Time.deltaTime);
			UpdateColor();
		}
	}
	
	private void UpdateColor() {
		if(useActivatedColor) {
			if(null == enemyBase) {
				if(null != renderer) {
					if(hasEmissiveColor)
						renderer.material.SetColor("_Emission", activeColor);
					else
						renderer.material.color = activeColor;
				}
			}
			else enemyBase.ChangeColor(activeColor);
		}
		else {
			if(null == enemyBase) {
				if(null != renderer) {
					// At intensity 0.3, white becomes (0.3, 0.3, 0.3) with alpha staying 1.
					UnityEngine.Color color = UnityEngine.Color.Lerp(new UnityEngine.Color(0, 0, 0, 1), activeColor, inactiveColorIntensity);
					
					if(hasEmissiveColor)
						renderer.material.SetColor("_Emission", color);
					else
						renderer.material.color = color;
				}
			}
			else enemyBase.ChangeColor(UnityEngine.Color.Lerp(new UnityEngine.Color(0,0,0,1),activeColor,inactiveColorIntensity));
		}
	}
}
