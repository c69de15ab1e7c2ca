/*
 * Each frame while the left button is held, routes the pointer to a game step. Normally it
 * raycasts from the camera and picks the step on the hit object. In full-screen mode it converts
 * the mouse to a world point at this object's depth and sends it to the stored step. Releasing the
 * button in full-screen mode sends BackToOrigin to that step.
 */
using UnityEngine;

public class CameraRayCtrl : MonoBehaviour
{
    //MainCamera组件
    public Camera mainCamera;
    public BaseGameStep gameStep;
    public bool isFullScreenMove = false;

    private Vector3 screenPosition;
    private Vector3 mousePositionOnScreen;
    private Vector3 mousePositionInWorld;

    void Start()
    {
        //获取主相机
        mainCamera = Camera.main;
    }

    void Update()
    {
        RayInput();
    }

    public void RayInput()
    {
        if (Input.GetMouseButton(0))
        {
            if (isFullScreenMove && gameStep!=null)
            {
                // The depth comes from this controller's own transform, so the world point lies at
                // the same camera distance as it.
                screenPosition = Camera.main.WorldToScreenPoint(transform.position); //根据物体的世界坐标，获得鼠标目标方向的三维空间坐标。  
                mousePositionOnScreen = Input.mousePosition;
                mousePositionOnScreen.z = screenPosition.z; //让俩个物体的Z轴数值一致 
                mousePositionInWorld = Camera.main.ScreenToWorldPoint(mousePositionOnScreen);//获得物体的屏幕鼠标三维方向坐标（此时获得的物体是世界坐标）

                gameStep.DoRayUpdate(mousePositionInWorld);
            }
            else
            {
                RaycastHit hit;
                //检测发射射线
                if (Physics.Raycast(mainCamera.ScreenPointToRay(Input.mousePosition), out hit))//注意hit.transform获取挂载的组件，hit.transform.gameObject获取的是挂载的gameobj
                {
                    GameObject obj = hit.collider.gameObject;
                    if (obj != null && obj.tag.Equals("Piece"))
                    {
                        gameStep = obj.GetComponent<BaseGameStep>();
                        // The hit step is stored even when it is not usable; only its update is
                        // skipped.
                        if (gameStep.isUse)
                        {
                            gameStep.DoRayUpdate(hit.point);
                        }
                    }
                }
                else
                {
                    // A miss clears the stored step, but a hit on an object without the Piece tag
                    // keeps the previous one.
                    gameStep = null;
                }
            }          
        }
        else
        {
            if (isFullScreenMove && gameStep!=null)
            {
                gameStep.BackToOrigin();
            }
        }
    }
}
