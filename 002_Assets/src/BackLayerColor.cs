using System;
using UnityEngine;

///<summary>
/// Unity main script file for managing backlayer colors.
///</summary>
[Serializable]
public class BackLayerColor : MonoBehaviour
{

	public float brightnessMinimum;
	public float brightnessMaximum;
	public float colorShiftFreq;
	public bool enableColorShifting;
	public Color defaultColor;
	public bool hasEmissiveColor;
	
	private float brightness = 0;
	private float flashBrightness = 0;
	private Color activeColor;
	private Color targetColor;
	private float flashCap;

	/**
	 * Constructor
	 */
	public BackLayerColor()
	{
		this.brightnessMinimum = 0.25f;
		// The default maximum is large enough that brightness is effectively capped only by
		// flashCap.
		this.brightnessMaximum = 9999;
		this.defaultColor = new Color(1, 1, 1, 1);
	}

	/**
	 * Applies the desired colors to the renderer.
	 */	
	private void UpdateColor()
	{
		if (this.hasEmissiveColor){
			this.renderer.material.SetColor("_Emission", this.GetCurrentColor());
		}
		this.renderer.material.color = this.GetCurrentColor();
	}

	/**
	 * Gets the desired color.
	 */
	public virtual Color GetCurrentColor()
	{
		// Non-mobile platforms draw the colour at 75% intensity; alpha is never scaled.
		if (!ConfigurationDirector.IsMobile()) {
			return new Color(this.brightness * this.activeColor.r * 0.75f,
			                 this.brightness * this.activeColor.g * 0.75f,
			                 this.brightness * this.activeColor.b * 0.75f,
			                 this.activeColor.a);
		} else {
			return new Color(this.brightness * this.activeColor.r,
			                 this.brightness * this.activeColor.g,
			                 this.brightness * this.activeColor.b,
			                 this.activeColor.a);
		}
	}

	/**
	 *	Awake is called before Start, and is used to initialize class properties.
	 */
	public virtual void Awake()
	{
		this.flashCap = ConfigurationDirector.GetFlashIntensity();
		// The minimum is scaled in place, so from here on it already includes the global
		// background brightness.
		this.brightnessMinimum *= ConfigurationDirector.GetGlobalBackgroundBrightness();
		this.brightness = this.brightnessMinimum;
		this.activeColor = this.defaultColor;
		this.targetColor = this.defaultColor;
		this.UpdateColor();
	}

	/**
	 *	Called one every frame, and is used for updating object position/state.
	 */
	public virtual void Update()
	{
		// The material is only rewritten on frames where the colour or the brightness changed.
		bool modified = false;

		if (this.enableColorShifting)
		{
			this.defaultColor = new Color(
				0.7f + Mathf.Sin(Time.timeSinceLevelLoad * this.colorShiftFreq) * 0.3f,
				0.7f + Mathf.Cos(Time.timeSinceLevelLoad * this.colorShiftFreq * 1.3f) * 0.3f,
				0.7f - Mathf.Cos(Time.timeSinceLevelLoad * this.colorShiftFreq * 2.1f) * 0.3f
			);
			this.targetColor = this.defaultColor;
		}

		if (this.activeColor != this.targetColor)
		{
			// Each frame closes a deltaTime fraction of the remaining gap, so the colour eases
			// toward the target with no fixed end time.
			this.activeColor = Color.Lerp(this.activeColor, this.targetColor, Time.deltaTime);
			modified = true;
		}

		if (this.flashBrightness > 0)
		{
			// A flash decays by one brightness unit per second back to brightnessMinimum.
			this.flashBrightness -= Time.deltaTime;
			if (this.flashBrightness < 0){
				this.flashBrightness = 0;
			}
			this.brightness = Mathf.Min(this.brightnessMinimum + this.flashBrightness, this.brightnessMaximum);
			modified = true;
		}

		if (modified){
			this.UpdateColor();
		}
	}

	/**
	 * Sets the current target color for the layer.  The transition will be performed automatically
	 * over a determined amount of time.
	 */
	public virtual void SetLayerTargetColor(Color c)
	{
		this.targetColor = c;
	}

	/**
	 * Immediately sets the current active color for this layer.
	 */
	public virtual void SetLayerActiveColor(Color c)
	{
		this.activeColor = c;
		this.UpdateColor();
	}

	/**
	 * Returns the default blend color for this layer.
	 */
	public virtual void RestoreLayerDefaultColor()
	{
		this.targetColor = this.defaultColor;
	}

	/**
	 * Immediately restores the default color for this layer.
	 */
	public virtual void RestoreLayerDefaultColorImmediate()
	{
		this.targetColor = this.defaultColor;
		this.activeColor = this.defaultColor;
		this.UpdateColor();
	}

	/**
	 * Immediately flashes the layer bright, before dimming to its current normal color.
	 */
	public virtual void LayerFlash(float d)
	{
		// Flashes add up but never exceed flashCap. The material is not updated here; the next
		// Update sees flashBrightness > 0 and applies it.
		this.flashBrightness += d;
		if (this.flashBrightness > this.flashCap){
			this.flashBrightness = this.flashCap;
		}
		this.brightness = this.brightnessMinimum + this.flashBrightness;
		if (this.brightness > this.brightnessMaximum){
			this.brightness = this.brightnessMaximum;
		}
	}
}
