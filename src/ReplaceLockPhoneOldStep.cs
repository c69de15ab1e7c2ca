/*
 * Removes an old part held by locks. DoStart sets each lock with SetIsOn(true), and the part
 * follows the pointer at height 2 only after all locks have finished. Reaching the recycle area
 * ends the step, unparents the part and lets physics drop it.
 */
using UnityEngine;

public class ReplaceLockPhoneOldStep : BaseGameStep
{
    private Rigidbody rigidbody;

    public override void DoRayUpdate(Vector3 point)
    {
        if (!IsLockEnd())
        {
            return;
        }
        SetFullScreenMove();
        transform.position = new Vector3(point.x, 2f, point.z);
    }

    public override void DoStart()
    {
        base.DoStart();
        // Cached here, so DoEnd needs DoStart to have run first.
        rigidbody = GetComponent<Rigidbody>();
        for (int i = 0; i < locks.Count; ++i)
        {
            locks[i].SetIsOn(true);
            locks[i].DoStart();
        }
    }

    public override void ReachRecycle()
    {
        //回收
        DoEnd();
    }

    public override void DoEnd()
    {
        base.DoEnd();
        isUse = false;
        isBoxLock = true;
        transform.localScale = Vector3.one * 0.5f;
        transform.SetParent(null);
        rigidbody.isKinematic = false;
        rigidbody.useGravity = true;
        GameManager.GetInstance().GetCurGameCtrl().SingleStepEnd();
    }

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

    public override void BackToOrigin()
    {
        // Does not call base.BackToOrigin; it only resets local position and turns off full-screen
        // dragging.
        transform.localPosition = Vector3.zero;
        GameManager.GetInstance().GetCurGameCtrl().rayCtrl.isFullScreenMove = false;
    }
}
