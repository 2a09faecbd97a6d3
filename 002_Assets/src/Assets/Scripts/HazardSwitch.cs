using UnityEngine;
using System;

// One hazard switch: a trigger that is a child of the HazardDirector. It tells
// the director which switch a ball rolled onto.
[Serializable]
public class HazardSwitch : MonoBehaviour
{
    public virtual void OnTriggerEnter(Collider other)
    {
        if ("Ball" == other.gameObject.tag)
            ((HazardDirector)(transform.parent.GetComponent("HazardDirector"))).OnSwitchTriggerEnter(
                transform, other.gameObject);
    }
}
