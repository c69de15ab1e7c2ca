/*
 * An ItemCtrl for the watch model that adds Animator playback to the base start, end and animation
 * calls, and registers the watch's named child transforms as anchors. InitAnchor looks up each
 * expected child by path and adds only those that exist, so a model lacking a part simply has no
 * anchor for it. Replacement anchors go into a separate list in Replace_1 to Replace_3 order.
 */
using UnityEngine;

public class WatchCtrl : ItemCtrl
{
    public Animator animator;
    public override void DoStart()
    {
        base.DoStart();
        // animator must be assigned and have a state named Start, since Play looks the state up by
        // name.
        animator.Play("Start");
    }

    public override void DoEnd()
    {
        base.DoEnd();
        animator.Play("End");
    }

    public override void InitAnchor()
    {

        if (transform.Find("Main") != null)
        {
            // Keys are the last path segment of each child, except this first one, which maps the
            // Main child itself.
            anchorDic.Add("Main", transform.Find("Main"));
        }

        if (transform.Find("Main/Strap_1") != null)
        {
            anchorDic.Add("Strap_1", transform.Find("Main/Strap_1"));
        }

        if (transform.Find("Main/Strap_2") != null)
        {
            anchorDic.Add("Strap_2", transform.Find("Main/Strap_2"));
        }
        if (transform.Find("Main/Battery") != null)
        {
            anchorDic.Add("Battery", transform.Find("Main/Battery"));
        }
        if (transform.Find("Main/Buttons") != null)
        {
            anchorDic.Add("Buttons", transform.Find("Main/Buttons"));
        }

        if (transform.Find("Main/Chip") != null)
        {
            anchorDic.Add("Chip", transform.Find("Main/Chip"));
        }
        if (transform.Find("Main/CylindeInside") != null)
        {
            anchorDic.Add("CylindeInside", transform.Find("Main/CylindeInside"));
        }
        if (transform.Find("Main/Case") != null)
        {
            anchorDic.Add("Case", transform.Find("Main/Case"));
        }

        if (transform.Find("Main/Screen") != null)
        {
            anchorDic.Add("Screen", transform.Find("Main/Screen"));
        }

        if (transform.Find("Main/Glass") != null)
        {
            anchorDic.Add("Glass", transform.Find("Main/Glass"));
        }
        if (transform.Find("Main/Rust") != null)
        {
            anchorDic.Add("Rust", transform.Find("Main/Rust"));
        }
        // Replace children sit directly under the root, not under Main, and are appended in order,
        // so a missing Replace_1 puts Replace_2 at index 0.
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
    }

    public override void PlayAnim(string anim)
    {
        base.PlayAnim(anim);
        // The anim name goes straight to the Animator as a state name after the base has handled
        // it.
        animator.Play( anim);
    }

}
