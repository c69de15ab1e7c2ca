/*
 * Trigger zone: a Piece that enters calls its step's ReachRecycle, snaps horizontally onto the
 * zone's centre while keeping its height, and ends full-screen ray mode.
 */
using UnityEngine;

//全屏擦洗回收区
public class RecycleCtrl : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
       
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("enter----------");
        if (other.tag.Equals("Piece"))
        {
            other.GetComponent<BaseGameStep>().ReachRecycle();
            other.transform.position = new Vector3(transform.position.x, other.transform.position.y, transform.position.z);
            GameManager.GetInstance().GetCurGameCtrl().rayCtrl.isFullScreenMove = false;
        }
    }

}
