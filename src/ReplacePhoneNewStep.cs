/*
 * Once the previous step is done, a new part follows the pointer at height 2. On reaching its
 * target, it snaps into nextParent with position, rotation and scale reset, and guide hint 1 is
 * hidden.
 */
using UnityEngine;

public class ReplacePhoneNewStep : BaseGameStep
{
    public override void DoRayUpdate(Vector3 point)
    {
        if(!isPreStepDone)
        {
            return;
        }

        SetFullScreenMove();
        transform.position = new Vector3(point.x, 2f, point.z);
        // Full scale while dragged; BackToOrigin shrinks it back to half.
        transform.localScale = Vector3.one;
        if (IsReachNext())
        {
            DoEnd();
        }
    }

    public override void DoStart()
    {
        base.DoStart();
    }

    public override void DoEnd()
    {
        base.DoEnd();
        isUse = false;
        GameManager.GetInstance().GetCurGameCtrl().rayCtrl.isFullScreenMove = false;
        transform.SetParent(nextParent);
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        // Hides hint 1 for the current level and task, the hint that ReplacePhoneOldStep shows.
        GameManager.GetInstance().GetCurGameCtrl().gameUICtrl.HideGuideLogic(DataManager.GetInstance().user.curLevel, GameManager.GetInstance().GetCurGameCtrl().curTaskIndex, 1);
        GameManager.GetInstance().GetCurGameCtrl().SingleStepEnd();
    }

    public override void BackToOrigin()
    {
        base.BackToOrigin();
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one * 0.5f;
        GameManager.GetInstance().GetCurGameCtrl().rayCtrl.isFullScreenMove = false;
    }
}
