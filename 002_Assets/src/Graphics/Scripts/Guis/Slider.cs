/*
 * Restores a 0-to-1 setting from PlayerPrefs under prefName, or defaultValue when the key is
 * absent, and places sliderKnob along the object's local x axis from -0.5 to 0.5 by that fraction;
 * an optional percentText shows it as a percentage.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class Slider : MonoBehaviour
{
	public virtual void Start()
	{
		value = PlayerPrefs.GetFloat(prefName, defaultValue);
		UpdateKnobPosition();
	}
	
	private float Round( float value )
	{
		return value >= 0.05f ? value <= 0.95f ? value : 1 : 0;
	}
	
	private void UpdateKnobPosition()
	{
		Vector3 minCoords = transform.TransformPoint(new Vector3(-0.5f, 0, 0));
		Vector3 maxCoords = transform.TransformPoint(new Vector3(0.5f, 0, 0));
		sliderKnob.position = Vector3.Lerp(minCoords, maxCoords, value);
		if(null != percentText)
		{
			int percent;
			// Values below 0.05 show 0% and values above 0.95 show 100%; in between, 0.456
			// truncates to 45%.
			if(value < 0.05f)
			{
				percent = 0;
			}
			else
			{
				if(value > 0.95f)
				{
					percent = 100;
				}
				else
				{
					percent = ((int) (value * 100f));
				}
			}
			
			percentText.text = RuntimeServices.op_Addition(percent.ToString(), "%");
		}
	}
	
	public new virtual void Main()
	{
	}
	
	public string prefName;
	
	public Transform sliderKnob;
	
	public TextMesh percentText;
	
	public float defaultValue;
	
	[NonSerialized]
	private float value;
	
	[NonSerialized]
	private AudioClip sndTest;
}
