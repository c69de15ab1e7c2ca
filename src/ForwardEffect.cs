/*
 * Loops a UI element's local move to end over two seconds, restarting from its starting position
 * on each loop. When isHasStart is set, start records the element's anchored position.
 */
using DG.Tweening;
using UnityEngine;

public class ForwardEffect : MonoBehaviour
{
    public bool isHasStart = true;
    public Vector3 start;
    public Vector3 end;
    Sequence animSequence;

    private void Start()
    {
        RectTransform rect = GetComponent<RectTransform>();
        if (isHasStart)
        {
            start = rect.anchoredPosition;
        }
       
        animSequence = DOTween.Sequence();
        animSequence.SetAutoKill(false);
        animSequence.Append(rect.DOLocalMove(end, 2f));
        animSequence.SetLoops(-1, LoopType.Restart);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
