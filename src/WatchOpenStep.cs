using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Pries a part open and later closes it. The first start shows the pry object and registers this
/// step with the ray controller for full-screen dragging. Dragging toward +z then scrubs the
/// WatchOpen animation, and at full progress the part slides away and the step ends. The second
/// start shows the part at its origin and ends the step after half a second.
/// </summary>
public class WatchOpenStep : BaseGameStep
{
    public Vector3 curPoint = Vector3.zero;
    [Header("翻开速度")]
    public float moveSpeed = 0.2f;
    public GameObject pryGO;
    private bool isOpen = true;

    public Animator animator;
    private float norTime;

    private bool isTweening;

    public override void DoRayUpdate(Vector3 point)
    {
        if (isTweening)
        {
            return;
        }

        if (curPoint == Vector3.zero)
        {
            curPoint = point;
            return;
        }

        float dis = point.z - curPoint.z;
        // Updated on every call, so only motion since the previous hit counts. With moveSpeed 0.2,
        // moving 0.5 units per call adds 0.1 and takes 10 calls.
        curPoint = point;

        if (dis > 0)
        {
            norTime += dis * moveSpeed;
            if (norTime >= 1f)
            {
                norTime = 1f;
                OldOut();
            }
            animator.speed = 1;
            animator.Play("WatchOpen", 0, norTime);
            animator.speed = 0;
        }
    }

    public override void DoStart()
    {
        base.DoStart();
        if(isOpen)
        {
            pryGO.SetActive(true);
            GameManager.GetInstance().GetCurGameCtrl().rayCtrl.isFullScreenMove = true;
            GameManager.GetInstance().GetCurGameCtrl().rayCtrl.gameStep = this;
        }
        else
        {
            gameObject.SetActive(true);
            gameObject.transform.localPosition = Vector3.zero;
            // Started after SetActive(true) because Unity can't start a coroutine on an inactive
            // object.
            StartCoroutine(Close());
        }
    }

    public void OldOut()
    {
        isTweening = true;
        pryGO.SetActive(false);
        gameObject.transform.DOLocalMoveZ(5f, 1f).onComplete = DoEnd;
    }

    public override void DoEnd()
    {
        base.DoEnd();
        // Only the first end undoes the full-screen setup; isOpen set to false sends later starts
        // down the close path.
        if (isOpen)
        {
            GameManager.GetInstance().GetCurGameCtrl().rayCtrl.isFullScreenMove = false;
            GameManager.GetInstance().GetCurGameCtrl().rayCtrl.gameStep = null;
            gameObject.SetActive(false);
            isOpen = false;
        }

        GameManager.GetInstance().GetCurGameCtrl().SingleStepEnd();
    }

    IEnumerator Close()
    {
        yield return new WaitForSeconds(0.5f);
        DoEnd();
    }
}
