/*
 * The old part follows the pointer at height 2 with no precondition. Reaching the recycle area
 * ends the step, unparents the part, hands it to physics, and moves the guide from hint 0 to hint
 * 1.
 */
using UnityEngine;

public class ReplacePhoneOldStep : BaseGameStep
{
    private Rigidbody rigidbody;
    public override void DoRayUpdate(Vector3 point)
    {
        SetFullScreenMove();
        transform.position = new Vector3(point.x, 2f, point.z);
    }

    public override void DoStart()
    {
        base.DoStart();
        rigidbody = GetComponent<Rigidbody>();
    }

    public override void ReachRecycle()
    {
        // isBoxLock is set on the first DoEnd, so later recycle hits are ignored.
        if(isBoxLock)
        {
            return;
        }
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
        // Turns the part into a falling physics body; the rigidbody comes from DoStart, which must
        // run first.
        rigidbody.isKinematic = false;
        rigidbody.useGravity = true;
        GameManager.GetInstance().GetCurGameCtrl().SingleStepEnd();
        GameManager.GetInstance().GetCurGameCtrl().gameUICtrl.HideGuideLogic(DataManager.GetInstance().user.curLevel, GameManager.GetInstance().GetCurGameCtrl().curTaskIndex, 0);
        GameManager.GetInstance().GetCurGameCtrl().gameUICtrl.ShowGuideLogic(DataManager.GetInstance().user.curLevel, GameManager.GetInstance().GetCurGameCtrl().curTaskIndex, 1);
    }

    public override void BackToOrigin()
    {
        transform.localPosition = Vector3.zero;
        GameManager.GetInstance().GetCurGameCtrl().rayCtrl.isFullScreenMove = false;
    }

}
