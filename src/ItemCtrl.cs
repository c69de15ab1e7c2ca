/*
 * Base for a device model. It holds named anchor transforms and an ordered list of replacement
 * anchors that subclasses fill in InitAnchor, and it swaps the screen between a good and a bad
 * material. DoStart, DoEnd and PlayAnim are empty hooks for subclasses.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemCtrl : MonoBehaviour
{
    //锚点集合
    public Dictionary<string,Transform> anchorDic = new Dictionary<string, Transform>();
    //更换物体的锚点列表
    public List<Transform> replaceAnchorList = new List<Transform>();
    //屏幕
    public Renderer screenRender;
    public Material goodMat;
    public Material badMat;

    

    void Start()
    {

    }

    void Update()
    {
       
    }

    public void SetScreenMat(bool isGood)
    {
        if (isGood)
        {
            screenRender.material = goodMat;
        }
        else
        {
            screenRender.material = badMat;
        }
    }

    public void HideChild(string key)
    {
        if (anchorDic.ContainsKey(key) && anchorDic[key].childCount > 0)
        {
            // Only the first child is hidden; a missing key or an anchor with no children does
            // nothing.
            anchorDic[key].GetChild(0).gameObject.SetActive(false);
        }
    }

    public virtual void InitAnchor()
    {

    }

    public virtual void DoStart()
    {

    }

    public virtual void DoEnd()
    {

    }

    public virtual void PlayAnim(string anim)
    {

    }
}
