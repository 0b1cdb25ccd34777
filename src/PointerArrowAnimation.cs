/*
 * Pulses this object's scale forever between 0.85 and 1.15, taking one second each way, with each
 * sequence's completion starting the opposite one.
 */
using UnityEngine;
using DG.Tweening;

public class PointerArrowAnimation : MonoBehaviour
{
    public void StartArrowTweens()
    {
        // The ease is global to DOTween, so it applies to every tween created afterwards, not only
        // this arrow's.
        DOTween.defaultEaseType = Ease.InOutSine;
        // Each call starts another independent loop; nothing here stops it.
        AnimateRewardedVideoButton();
    }

    public void AnimateRewardedVideoButton()
    {
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(transform.DOScale(new Vector2(0.85f, 0.85f), 1f));
        mySequence.OnComplete(() => OnAnimateRewardedVideoBtnFinished());
    }

    private void OnAnimateRewardedVideoBtnFinished()
    {
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(transform.DOScale(new Vector2(1.15f, 1.15f), 1f));
        mySequence.OnComplete(() => AnimateRewardedVideoButton());
    }
}
