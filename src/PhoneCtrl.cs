/*
 * Item controller for a phone model. DoStart and DoEnd play the Animator states Start and End.
 * InitAnchor registers the Main child, the glass and back points, two screw points and six
 * old-part points under their short names, then adds Replace_1 to Replace_3 in order to
 * replaceAnchorList. Missing children are skipped. PlayAnim is not overridden, so task animations
 * passed through it do nothing on this model.
 */
using UnityEngine;

public class PhoneCtrl : ItemCtrl
{
    public Animator animator;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public override void DoStart()
    {
        base.DoStart();
        animator.Play("Start");
    }

    public override void DoEnd()
    {
        base.DoEnd();
        animator.Play("End");
    }

    public override void InitAnchor()
    {
        // Dictionary.Add throws on a repeated key, so this must run only once per instance.
        if (transform.Find("Main") != null)
        {
            anchorDic.Add("Main", transform.Find("Main"));
        }
        if (transform.Find("Main/GlassPoint") != null)
        {
            anchorDic.Add("GlassPoint", transform.Find("Main/GlassPoint"));
        }
        if (transform.Find("Main/Screw_1") != null)
        {
            anchorDic.Add("Screw_1", transform.Find("Main/Screw_1"));
        }
        if (transform.Find("Main/Screw_2") != null)
        {
            anchorDic.Add("Screw_2", transform.Find("Main/Screw_2"));
        }
        if (transform.Find("Main/BackPoint") != null)
        {
            anchorDic.Add("BackPoint", transform.Find("Main/BackPoint"));
        }
        if (transform.Find("Main/Old_1") != null)
        {
            anchorDic.Add("Old_1", transform.Find("Main/Old_1"));
        }
        if (transform.Find("Main/Old_2") != null)
        {
            anchorDic.Add("Old_2", transform.Find("Main/Old_2"));
        }
        if (transform.Find("Main/Old_3") != null)
        {
            anchorDic.Add("Old_3", transform.Find("Main/Old_3"));
        }
        if (transform.Find("Main/Old_4") != null)
        {
            anchorDic.Add("Old_4", transform.Find("Main/Old_4"));
        }
        if (transform.Find("Main/Old_5") != null)
        {
            anchorDic.Add("Old_5", transform.Find("Main/Old_5"));
        }
        if (transform.Find("Main/Old_6") != null)
        {
            anchorDic.Add("Old_6", transform.Find("Main/Old_6"));
        }
        // The order decides which replacement prefab goes where, since GameCtrl fills this list by
        // a running index.
        if (transform.Find("Replace_1") != null)
        {
            replaceAnchorList.Add(transform.Find("Replace_1"));
        }
        if (transform.Find("Replace_2") != null)
        {
            replaceAnchorList.Add(transform.Find("Replace_2"));
        }
        if (transform.Find("Replace_3") != null)
        {
            replaceAnchorList.Add(transform.Find("Replace_3"));
        }
    }
  
}
