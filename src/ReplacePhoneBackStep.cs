/*
 * Slides an object out and later back in by dragging along z. In the first phase, dragging toward
 * -z pushes it out to moveDis, then it flies off, hides and the step ends. When started again, it
 * reappears halfway, and dragging toward +z slides it back to 0, ending the step.
 */
using UnityEngine;
using DG.Tweening;

public class ReplacePhoneBackStep : BaseGameStep
{

    [Header("翻开速度")]
    public float moveSpeed = 0.2f;
    /// <summary>
    /// Current local z offset, kept between phases; after removal it equals moveDis.
    /// </summary>
    private float curDis = 0f;
    private bool isOn = true;

    [Header("移动距离")]
    public float moveDis = 6f;
    public Vector3 curPoint = Vector3.zero;

    private bool isTweening;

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

        if(curPoint == Vector3.zero)
        {
            curPoint = point;
            return;
        }

        // Measured from the first touch rather than the previous call. For example, 2 units behind
        // the anchor with moveSpeed 0.2 adds 0.4 per call and needs 15 calls to reach 6.
        float dis = point.z - curPoint.z;
        Debug.Log("dis:" + dis);

        if(isOn && dis < 0)
        {
            curDis -= dis * moveSpeed;
            if(curDis >= moveDis)
            {
                curDis = moveDis;
                OnOut();
            }
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, curDis);
        }
        else if(!isOn && dis > 0)
        {
            curDis -= dis * moveSpeed;
            if(curDis <= 0)
            {
                curDis = 0f;
                DoEnd();
            }
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, curDis);
        }
    }

    public override void DoStart()
    {
        base.DoStart();

        if (!isOn)
        {
            curPoint = Vector3.zero;
            gameObject.SetActive(true);
            boxCollider.enabled = true;
            // The object reappears at half the removal distance, which is 3 with the default
            // moveDis.
            curDis /= 2f;
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, curDis);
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
        gameObject.transform.DOLocalMoveZ(10f, 1f).onComplete = OnOutCallBack;
    }

    public void OnOutCallBack()
    {
        // Cleared first so the next DoStart takes the reinsertion path.
        isOn = false;
        DoEnd();
        gameObject.SetActive(false);
        isTweening = false;
    }
}
