using UnityEngine;
using DG.Tweening;

/// <summary>
/// Swaps an old piece for a new one by horizontal dragging. Dragging toward +x pushes the old piece
/// out along z; at moveDis it tweens away, the new piece appears, and the guide moves from hint 0
/// to hint 1. Dragging toward -x then brings the new piece from moveDis back to 0, ending the step.
/// </summary>
public class WatchStrapStep : BaseGameStep
{
    public Vector3 curPoint = Vector3.zero;
    private bool isTweening;
    [Header("距离")]
    public float moveDis = 2f;
    [Header("速度")]
    public float moveSpeed = 0.1f;
    /// <summary>
    /// Shared by both phases: it rises to moveDis for the old piece, then falls back to 0 for the
    /// new one.
    /// </summary>
    private float curDis;
    public GameObject oldGO;
    public GameObject newGO;
    public bool isOut;

    public override void DoStart()
    {
        base.DoStart();
    }

    public override void DoEnd()
    {
        base.DoEnd();
        boxCollider.enabled = false;
        GameManager.GetInstance().GetCurGameCtrl().gameUICtrl.HideGuideLogic(DataManager.GetInstance().user.curLevel, GameManager.GetInstance().GetCurGameCtrl().curTaskIndex, 1);
        GameManager.GetInstance().GetCurGameCtrl().SingleStepEnd();
    }

    public override void DoRayUpdate(Vector3 point)
    {
        if(isTweening)
        {
            return;
        }

        if (curPoint == Vector3.zero)
        {
            curPoint = point;
            return;
        }

        float dis = point.x - curPoint.x;
        // Only motion since the previous hit counts. Example: with moveSpeed 0.1 and 1 unit per
        // call, each call adds 0.1, so 20 calls reach 2.
        curPoint = point;

        if (!isOut && dis > 0)
        {
            curDis += dis * moveSpeed;
            if (curDis >= moveDis)
            {
                curDis = moveDis;
                OldOut();
            }
            oldGO.transform.localPosition = new Vector3(oldGO.transform.localPosition.x, oldGO.transform.localPosition.y, curDis);
        }
        else if (isOut && dis < 0)
        {
            curDis += dis * moveSpeed;
            if (curDis <= 0)
            {
                curDis = 0;
                DoEnd();
            }
            newGO.transform.localPosition = new Vector3(newGO.transform.localPosition.x, newGO.transform.localPosition.y, curDis);
        }
    }

    public void OldOut()
    {
        // Blocks drag input during the half-second tween; the callback clears it.
        isTweening = true;
        oldGO.transform.DOLocalMoveZ(10f, 0.5f).onComplete = OldOutCallBack;
    }

    public void OldOutCallBack()
    {
        isTweening = false;
        isOut = true;
        oldGO.SetActive(false);
        newGO.SetActive(true);
        GameManager.GetInstance().GetCurGameCtrl().gameUICtrl.HideGuideLogic(DataManager.GetInstance().user.curLevel, GameManager.GetInstance().GetCurGameCtrl().curTaskIndex, 0);
        GameManager.GetInstance().GetCurGameCtrl().gameUICtrl.ShowGuideLogic(DataManager.GetInstance().user.curLevel, GameManager.GetInstance().GetCurGameCtrl().curTaskIndex, 1);
    }
}
