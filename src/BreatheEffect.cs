/*
 * Pulses the object's scale between minScale and maxScale with a DOTween sequence built once in
 * Start. Each leg of the pulse takes interval seconds.
 */
using DG.Tweening;
using UnityEngine;

public class BreatheEffect : MonoBehaviour
{
    [SerializeField]
    private Vector3 minScale = new Vector3(1.0f, 1.0f, 1.0f);
    [SerializeField]
    private Vector3 maxScale = new Vector3(1.3f, 1.3f,1.3f);
    [SerializeField]
    private float interval = 1.0f;

    Sequence animSequence;

    private void Start()
    {
        animSequence = DOTween.Sequence();
        animSequence.SetAutoKill(false);
        animSequence.Append(transform.DOScale(maxScale, interval));
        animSequence.Append(transform.DOScale(minScale, interval));
        // A loop count of -1 makes the pulse repeat forever.
        animSequence.SetLoops(-1, LoopType.Yoyo);
    }
}
