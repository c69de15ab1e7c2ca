/*
 * Step that ignores pointer updates by leaving DoRayUpdate empty.
 */
using UnityEngine;

public class PhoneSwitchStep : BaseGameStep
{
    public override void DoRayUpdate(Vector3 point)
    {
    }

    
}
