using UnityEngine;
using DG.Tweening;

/// <summary>
/// A screw that is removed and later put back by repeated DoRayUpdate calls, each moving it
/// moveSpeed along local y with a spin and a vibration. In the out phase, reaching moveDis makes it
/// fly up to y 10, hide, end the step and switch to the in phase. The next DoStart shows it again
/// at curDis, and further calls lower it to 0 before the step ends.
/// </summary>
public class ScrewStep : BaseGameStep
{

    private bool isTweening;
    [Header("移动速度")]
    public float moveSpeed = 0.01f;
    [Header("旋转速度")]
    public float rotSpeed = 5f;

    [Header("移动距离")]
    public float moveDis = 0.12f;
    private float curDis = 0f;
    private bool isOn = true;
    public GameObject eff;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void DoRayUpdate(Vector3 point)
    {
        if(isTweening)
        {
            return;
        }

        if(isOn)
        {
            // With the defaults, 0.12 / 0.01 is roughly 12 calls to unscrew.
            curDis += moveSpeed;
            if(curDis >= moveDis)
            {
                curDis = moveDis;
                OnOut();
            }
            Handheld.Vibrate();
            transform.localPosition = new Vector3(transform.localPosition.x, curDis, transform.localPosition.z);
            transform.Rotate(Vector3.up * rotSpeed);
        }
        else
        {
            curDis -= moveSpeed;
            if(curDis <= 0)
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
        if(!isOn)
        {
            boxCollider.enabled = true;
            // curDis still holds moveDis from the out phase, so the screw reappears at y 0.12, not
            // at y 10 where the tween left it.
            transform.localPosition = new Vector3(transform.localPosition.x, curDis, transform.localPosition.z);
            gameObject.SetActive(true);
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
        // Blocks input until the fly-out tween finishes.
        isTweening = true;
        gameObject.transform.DOLocalMoveY(10f, 1f).onComplete = OnOutCallBack;
    }

    public void OnOutCallBack()
    {
        Debug.Log("OnOutCallBack");
        DoEnd();
        gameObject.SetActive(false);
        isTweening = false;
        isOn = false;
    }
}
