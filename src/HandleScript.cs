/*
 * Reacts to the pointer entering and leaving this UI area. On entry, while a card is dragged,
 * canThrowCard is true, canPullCard is false and GameCore.playerData_didOpenned[0] is true, it
 * shrinks the dragged card to 0.24 and fades middleFade in. On exit it restores the card's full
 * scale and fades middleFade out.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;

public class HandleScript : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public bool isInHandleArea;
    public bool canScaleGameobject;
    public Transform cardFollower;
    public Tweener tween;

    public Image middleFade;

    public void OnPointerEnter(PointerEventData eventData)
    {
        isInHandleArea = true;
        canScaleGameobject = true;
        if(GameManager.instance.draggingCard != null && canScaleGameobject && GameCore.canThrowCard == true && GameCore.canPullCard == false && GameCore.playerData_didOpenned[0] == true)
        {         
            tween = GameManager.instance.draggingCard.transform.DOScale(new Vector3(0.24f,0.24f,0.24f), 0.6f);
            middleFade.DOFade(0.8f, 0.5f);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isInHandleArea = false;
        canScaleGameobject = false;
        if (GameManager.instance.draggingCard != null && canScaleGameobject == false)
        {
            // Skipped when the card is already at scale 1, for example when the entry did not
            // shrink it, so no redundant tween or fade starts.
            if(GameManager.instance.draggingCard.transform.localScale.x != 1.0f)
            {
                GameManager.instance.draggingCard.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.6f);
                middleFade.DOFade(0.0f, 0.5f);
            }
        }
    }
}
