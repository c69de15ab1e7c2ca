using UnityEngine;
using DG.Tweening;

/// <summary>
/// Lock screw driven by repeated DoRayUpdate calls; each call moves it a fixed moveSpeed along
/// local y and spins it, whatever the point. Turning out (isOn true) ends at moveDis and hides the
/// screw, while turning in ends at 0 and switches to the unlocked material. isEnd blocks further
/// input and is the flag the lock-phone steps check.
/// </summary>
public class ScrewForLock : BaseGameStep
{
    public BaseGameStep mainStep;
    [Header("移动速度")]
    public float moveSpeed = 0.01f;
    [Header("旋转速度")]
    public float rotSpeed = 5f;

    [Header("移动距离")]
    public float moveDis = 0.8f;
    private float curDis = 0f;
    private bool isOn = true;

    public bool isEnd;

    public MeshRenderer render;
    public Material lockMat;
    public Material unLockMat;

    public override void DoRayUpdate(Vector3 point)
    {
        if (isEnd)
        {
            return;
        }

        if (isOn)
        {
            // With the defaults, 0.8 / 0.01 means roughly 80 calls to finish.
            curDis += moveSpeed;
            if (curDis >= moveDis)
            {
                curDis = moveDis;
                DoEnd();
            }
            Handheld.Vibrate();
            transform.localPosition = new Vector3(transform.localPosition.x, curDis, transform.localPosition.z);
            transform.Rotate(Vector3.up * rotSpeed);
        }
        else
        {
            curDis -= moveSpeed;
            if (curDis <= 0)
            {
                curDis = 0f;
                DoEnd();
            }
            Handheld.Vibrate();
            transform.localPosition = new Vector3(transform.localPosition.x, curDis, transform.localPosition.z);
            transform.Rotate(Vector3.up * rotSpeed);
        }
    }

    public override void DoStart()
    {
        base.DoStart();
    }

    public void SetIsOn(bool on)
    {
        isOn = on;
    }

    public override void DoEnd()
    {
        base.DoEnd();

        // Unlike ScrewStep, this does not call SingleStepEnd; completion is read through isEnd.
        boxCollider.enabled = false;
        isEnd = true;
        if(isOn)
        {
            gameObject.SetActive(false);
        }
        else
        {
            render.material = unLockMat;
        }
    }
}
