/*
 * At start, hands a red target colour to the scene's Background component.
 */
using UnityEngine;

[System.Serializable]
public class FinalBossStageDirector : MonoBehaviour
{
	public virtual void Start ()
	{
		GameObject backObj = GameObject.Find("Background");
		Background backgroundScript = (Background)backObj.GetComponent("Background");
		backgroundScript.SetTargetColor(new Color(1,0,0,1));
	}
}
