/*
 * Holds the shared state and hooks of an interactive repair step. The ray controller calls
 * DoRayUpdate while a step is usable, and subclasses override DoStart, DoEnd and the other empty
 * hooks. Steps are linked in pairs through SetNextStep and SetPreStep, and DoEnd on one step
 * clears the wait of the step linked after it.
 */
using System.Collections.Generic;
using UnityEngine;

//游戏中所有的步骤的基类
public class BaseGameStep:MonoBehaviour
{
    public BoxCollider boxCollider;
    //所有的锁，只有锁全部解开才能下一步
    public List<ScrewForLock> locks = new List<ScrewForLock>();
    //是否当前使用,在游戏开始时会限制不能使用的碰撞体，防止玩家过早解锁
    public bool isUse;
    //前置步骤
    public BaseGameStep preStep;
    //后置步骤
    public BaseGameStep nextStep;
    //前置步骤是否完成 
    public bool isPreStepDone=true;
    //碰撞器是否被锁
    public bool isBoxLock = false;
    //前置步骤的父节点，即要放置到的位置
    public Transform nextParent;



    void Start()
    {

    }

    void Update()
    {

    }

    public virtual void DoStart()
    {
        // The collider is cached here rather than in Start, so unless it was assigned in the
        // inspector, SetIsUse before DoStart only changes isUse.
        boxCollider = gameObject.GetComponent<BoxCollider>();
    }

    public virtual bool IsStepOver()
    {
        return false;
    }

    public virtual void SetIsUse(bool use)
    {
        isUse = use;
        // A locked collider keeps its current enabled state; only isUse changes.
        if (boxCollider != null&&!isBoxLock)
        {
            boxCollider.enabled = use;
        }
    }




    public virtual void DoLockEnd()
    {

    }

    public virtual void DoEnd()
    {
        if (nextStep != null)
        {
            nextStep.isPreStepDone = true;
        }
    }

    public virtual void DoRayUpdate(Vector3 point)
    {

    }

    public virtual void SetOn(bool IsOn)
    {

    }

    //设置前置步骤
    public void SetPreStep(BaseGameStep step)
    {
        preStep = step;
        // This resets the default of true, so the step waits until the preceding step's DoEnd sets
        // the flag again.
        isPreStepDone = false;
        nextParent = step.gameObject.transform.parent;
    }

    //设置后置步骤
    public void SetNextStep(BaseGameStep step)
    {
        nextStep = step;
    }

    //进行射线检测时全局全屏监听
    public void SetFullScreenMove()
    {
        GameManager.GetInstance().GetCurGameCtrl().rayCtrl.isFullScreenMove = true;
    }

    //退出射线监测时全局回到初始状态
    public virtual void BackToOrigin()
    {

    }

    //全屏搓洗时，进入区域后回到设定地点
    public virtual void ReachRecycle()
    {
    }

    //判定是否放置到下一个位置
    public bool IsReachNext()
    {
        // Only the horizontal plane counts, because the target's y is replaced by this object's
        // own y; e.g. a position (0,3,0) against a target at (0.3,0,0.3) is about 0.42 apart and
        // counts as reached.
        return Vector3.Distance(transform.position, new Vector3(nextParent.position.x, transform.position.y, nextParent.position.z)) < 0.5f;
    }
}
