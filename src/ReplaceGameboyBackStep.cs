/*
 * Drag step for a back cover that slides along local x. While the cover is on, pulling the pointer
 * toward negative z pushes it out up to moveDis; a tween then slides it to x -5, hides it and ends
 * the step. When started again it reappears at its out position, and dragging toward positive z
 * slides it back to zero and ends the step again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ReplaceGameboyBackStep : BaseGameStep
{
    private float curDis;
    [Header("翻开速度")]
    private float moveSpeed = 0.5f;

    private bool isOn = true;
    [Header("移动距离")]
    public float moveDis=2;

    public Vector3 curPoint=Vector3.zero;

    private bool isTweening = false;

    public override void DoRayUpdate(Vector3 point)
    {
        if (isTweening) { return; }
        // Zero means there is no previous point, so the first call only stores an anchor.
        if (curPoint == Vector3.zero)
        {
            curPoint = point;
        }
        else
        {
            float dis = point.z - curPoint.z;
            Debug.Log("dis:"+dis);
            if (isOn)
            {
                if (dis < 0)
                {
                    // dis is negative here, so curDis grows; e.g. a pointer move of -1 in z adds
                    // 0.5.
                    curDis -= dis * moveSpeed;
                    if(curDis >= moveDis)
                    {
                        curDis = moveDis;
                        OnOut();
                    }
                    transform.localPosition = new Vector3(-curDis, transform.localPosition.y, transform.localPosition.z);
                }
            }
            else
            {
                if (dis > 0)
                {
                    curDis -= dis * moveSpeed;
                    if (curDis <= 0)
                    {
                        curDis = 0;
                        DoEnd();
                        
                    }
                    transform.localPosition = new Vector3(-curDis, transform.localPosition.y, transform.localPosition.z);
                }
            }
        }

        // Stored after every call, so each dis measures only the movement since the last update.
        curPoint = point;
    }

    public override void DoStart()
    {
        base.DoStart();
        if (!isOn)
        {
            curPoint = Vector3.zero;
            gameObject.SetActive(true);
            boxCollider.enabled = true;
            transform.localPosition = new Vector3(-curDis, transform.localPosition.y, transform.localPosition.z);
        }
      
    }

    public override void DoEnd()
    {
        base.DoEnd();
        
        boxCollider.enabled = false;
        GameManager.GetInstance().GetCurGameCtrl().SingleStepEnd();
    }

    public void OnOut()
    {
        isTweening = true;
        // isTweening blocks drag input until the tween finishes.
        gameObject.transform.DOLocalMoveX(-5, 1f).onComplete = OnOutCallBack;
    }
    public void OnOutCallBack()
    {
        isOn = false;
        gameObject.SetActive(false);
        isTweening = false;
        DoEnd();
    }
}
