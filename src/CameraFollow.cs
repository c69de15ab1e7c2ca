/*
 * Each physics step moves the camera part way toward the target's position plus offset and turns
 * it to face the target; PlayEff switches on the win effect object.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform target;
    public Vector3 offset;
    public float smoothing = 5f;

    public GameObject winEff;

    void Start()
    {
    }

    void FixedUpdate()
    {
        if (target == null)
        {
            return;
        }


        // Camera follows the target with the specified offset position
        Vector3 targetCamPos = target.position + offset;
        // With smoothing 5 and a 0.02 s step, the camera covers 10% of the remaining distance per
        // step.
        transform.position = Vector3.Lerp(transform.position, targetCamPos, smoothing * Time.deltaTime);

        transform.LookAt(target);
    }

    public void PlayEff()
    {
        winEff.SetActive(true);
    }
}
