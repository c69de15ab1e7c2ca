/*
 * Places a new part held by locks. DoStart sets each lock to turn with SetIsOn(false). The part
 * follows the pointer at height 2 only after every lock has finished and the previous step is
 * done. Reaching the target parents it under nextParent and ends the step.
 */
using UnityEngine;

public class ReplaceLockPhoneNewStep : BaseGameStep
{
    public override void DoStart()
    {
        base.DoStart();
        for (int i = 0; i < locks.Count; ++i)
        {
            locks[i].SetIsOn(false);
            locks[i].DoStart();
        }
    }

    public override void DoRayUpdate(Vector3 point)
    {
        if (!IsLockEnd() || !isPreStepDone)
        {
            return;
        }

        SetFullScreenMove();
        transform.position = new Vector3(point.x, 2f, point.z);
        transform.localScale = Vector3.one;
        if (IsReachNext())
        {
            DoEnd();
        }
    }

    public override void DoEnd()
    {
        base.DoEnd();
        isUse = false;
        GameManager.GetInstance().GetCurGameCtrl().rayCtrl.isFullScreenMove = false;
        transform.SetParent(nextParent);
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        GameManager.GetInstance().GetCurGameCtrl().SingleStepEnd();
    }

    public override void BackToOrigin()
    {
        base.BackToOrigin();
        // Half scale is the resting size; dragging and placing use full scale.
        transform.localScale = Vector3.one * 0.5f;
        GameManager.GetInstance().GetCurGameCtrl().rayCtrl.isFullScreenMove = false;
    }

    /// <summary>
    /// Returns true for an empty list, so a step without locks can move at once.
    /// </summary>
    public bool IsLockEnd()
    {
        for (int i = 0; i < locks.Count; ++i)
        {
            if (!locks[i].isEnd)
            {
                return false;
            }
        }

        return true;
    }
}
