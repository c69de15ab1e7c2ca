/*
 * Swaps an old object for a new one by dragging along z. Dragging toward -z scrubs the old
 * object's Open animation; at full progress it flies away, the new object appears in its Close
 * pose, and the step ends. When the step starts again, the new object slides into place, and
 * dragging toward +z scrubs Close back to zero before the step ends.
 */
using UnityEngine;
using DG.Tweening;

public class ReplaceGlassStep : BaseGameStep
{
    public GameObject oldGO;
    public GameObject newGO;
    public Animator animatorOld;
    public Animator animatorNew;
    [Header("翻开速度")]
    public float moveSpeed = 0.2f;
    public Vector3 curPoint = Vector3.zero;
    /// <summary>
    /// Normalized animation time from 0 to 1, driven by drag distance.
    /// </summary>
    private float norTime;

    private bool isOld = true;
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
        if (isTweening)
        {
            return;
        }

        // Zero means no anchor yet: the first hit is stored but not applied, and a real hit
        // exactly at the origin also counts as unset.
        if (curPoint == Vector3.zero)
        {
            curPoint = point;
            return;
        }

        // Measured from the anchor rather than the previous call, so holding still keeps adding.
        // Example: with anchor z 3, point z 2 and moveSpeed 0.2, each call adds 0.2 and norTime
        // reaches 1 after five calls.
        float dis = point.z - curPoint.z;
        Debug.Log("dis:" + dis);

        if (isOld && dis < 0)
        {
            norTime -= dis * moveSpeed;
            if (norTime >= 1f)
            {
                norTime = 1f;
                OldOut();
            }
            // Speed is set to 1 just long enough to jump to norTime, then set to 0 so the pose
            // holds between drags.
            animatorOld.speed = 1;
            animatorOld.Play("Open", 0, norTime);
            animatorOld.speed = 0;
        }
        else if (!isOld && dis > 0)
        {
            norTime -= dis * moveSpeed;
            if (norTime <= 0f)
            {
                norTime = 0f;
                DoEnd();
            }
            animatorNew.speed = 1;
            animatorNew.Play("Close", 0, norTime);
            animatorNew.speed = 0;
        }
    }

    public override void DoStart()
    {
        base.DoStart();

        if (!isOld)
        {
            newGO.transform.DOLocalMoveZ(0, 1f).onComplete = NewInCallBack;
        }
        
    }

    public override void DoEnd()
    {
        base.DoEnd();

        boxCollider.enabled = false;
        GameManager.GetInstance().GetCurGameCtrl().SingleStepEnd();
    }

    public void OldOut()
    {
        // Blocks drag input until NewInCallBack runs after the next DoStart.
        isTweening = true;
        oldGO.transform.DOLocalMoveZ(-10f, 1f).onComplete = OldOutCallBack;
    }

    public void OldOutCallBack()
    {
        norTime = 1f;
        oldGO.SetActive(false);
        newGO.SetActive(true);

        animatorNew.speed = 1;
        animatorNew.Play("Close", 0, norTime);
        animatorNew.speed = 0;

        isOld = false;
        DoEnd();
    }

    public void NewInCallBack()
    {
        curPoint = Vector3.zero;
        isTweening = false;
    }
}
