/*
 * When this trigger overlaps another object named "Boss4ObjTrigger", its Boss4Obj absorbs the
 * Boss4Obj on that object's parent.
 */
using UnityEngine;

[System.Serializable]
public class Boss4ObjTrigger : MonoBehaviour {

	public Boss4Obj boss4Obj;

	public void OnTriggerEnter(Collider other) 
	{
		if(other.gameObject.name == "Boss4ObjTrigger")
			boss4Obj.Merge(other.gameObject.transform.parent.GetComponent("Boss4Obj") as Boss4Obj);
	}
}
