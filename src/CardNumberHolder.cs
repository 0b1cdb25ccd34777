/*
 * Data-only component holding a card number, set index and three state flags.
 */
using UnityEngine;

public class CardNumberHolder : MonoBehaviour {
    public int numberOfCard;
    public int setIndex;
    public bool isCardAddedFromMainPlayer;
    public bool cardHandled;
    public bool isTileCreatedFromBot;
}
