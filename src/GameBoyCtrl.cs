/*
 * Item controller for a device model. DoStart and DoEnd play the Animator states Start and End,
 * and PlayAnim passes any state name to the animator. InitAnchor registers each child found under
 * Main in anchorDic by its short name, and adds Replace_1 to Replace_3 to replaceAnchorList in
 * that order, skipping any that are missing. GameCtrl looks up step prefab positions by these keys
 * and fills the replacement list by index.
 */
using UnityEngine;

public class GameBoyCtrl : ItemCtrl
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
        // GameCtrl reads the Main key without checking, as the camera target, so a model without
        // this child fails there.
        if (transform.Find("Main") != null)
        {
            // Dictionary.Add throws on an existing key, so InitAnchor can run only once per
            // instance.
            anchorDic.Add("Main", transform.Find("Main"));
        }
        if (transform.Find("Main/Skin") != null)
        {
            anchorDic.Add("Skin", transform.Find("Main/Skin"));
        }
        if (transform.Find("Main/Clip_1") != null)
        {
            anchorDic.Add("Clip_1", transform.Find("Main/Clip_1"));
        }
        if (transform.Find("Main/Clip_2") != null)
        {
            anchorDic.Add("Clip_2", transform.Find("Main/Clip_2"));
        }
        if (transform.Find("Main/Clip_3") != null)
        {
            anchorDic.Add("Clip_3", transform.Find("Main/Clip_3"));
        }
        if (transform.Find("Main/Battery") != null)
        {
            anchorDic.Add("Battery", transform.Find("Main/Battery"));
        }
        if (transform.Find("Main/Screen") != null)
        {
            anchorDic.Add("Screen", transform.Find("Main/Screen"));
        }
        if (transform.Find("Main/Btn_1") != null)
        {
            anchorDic.Add("Btn_1", transform.Find("Main/Btn_1"));
        }
        if (transform.Find("Main/Btn_2") != null)
        {
            anchorDic.Add("Btn_2", transform.Find("Main/Btn_2"));
        }
        if (transform.Find("Main/Back") != null)
        {
            anchorDic.Add("Back", transform.Find("Main/Back"));
        }
        if (transform.Find("Main/Screw_1") != null)
        {
            anchorDic.Add("Screw_1", transform.Find("Main/Screw_1"));
        }
        if (transform.Find("Main/Screw_2") != null)
        {
            anchorDic.Add("Screw_2", transform.Find("Main/Screw_2"));
        }
        if (transform.Find("Main/Screw_3") != null)
        {
            anchorDic.Add("Screw_3", transform.Find("Main/Screw_3"));
        }
        if (transform.Find("Main/Screw_4") != null)
        {
            anchorDic.Add("Screw_4", transform.Find("Main/Screw_4"));
        }
        // Order matters here: GameCtrl places replacement parts into this list by a running index,
        // so Replace_1 takes the first one.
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

    public override void PlayAnim(string anim)
    {
        base.PlayAnim(anim);
        animator.Play(anim);
    }
}
