/*
 * Starts and finishes the cleaning stage. DoStart prepares the pen and puts the ray controller
 * into full-screen mode aimed at it. DoEnd, reached through the pen's main link, undoes that and
 * reports one finished item to the game controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class CleanStep : BaseGameStep
{
    public BaseGameStep cleanPen;
    public MeshCollider meshCollider;
	
    public override void DoStart()
    {
        base.DoStart();
        cleanPen.DoStart();
        gameObject.SetActive(true);
        GameManager.GetInstance().GetCurGameCtrl().rayCtrl.isFullScreenMove = true;
        GameManager.GetInstance().GetCurGameCtrl().rayCtrl.gameStep = cleanPen;
    }

    public override void DoEnd()
    {
        base.DoEnd();
        meshCollider.enabled = false;
        GameManager.GetInstance().GetCurGameCtrl().rayCtrl.isFullScreenMove = false;
        GameManager.GetInstance().GetCurGameCtrl().rayCtrl.gameStep = null;
        gameObject.SetActive(false);
		GameManager.GetInstance().GetCurGameCtrl().SingleStepEnd();


    }
	
	
	
}
