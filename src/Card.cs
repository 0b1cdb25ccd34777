/*
 * Turns a card number into a suit and a sprite file name: 52 is the joker, and otherwise the suit
 * comes from number / 13 and the rank from number % 13 + 1.
 */
using UnityEngine;

[System.Serializable]
public class Card
{
    public int lineOfCard;
    public string cardFileName;
    public CardType cardType;
    public int cardNum;
    public enum CardType
    {
        Sinek = 0,
        Karo = 1,
        Kupa = 2,
        Maca = 3,
        Joker = 4,
    }

    public Card(int cardNumber)
    {
        cardNum = cardNumber;

        int rank = cardNum % 13 + 1;
        if(cardNumber == 52)
        {
            cardType = CardType.Joker;
            cardFileName = "joker";
        }
        else
        {
            // Blocks run Karo, Sinek, Kupa, Maca, unlike enum order; 27 gives "kupa_2". Numbers
            // above 52 keep Sinek and a name of only the rank.
            int suitBlock = cardNumber / 13;
            if(suitBlock == 0)
            {
                cardType = CardType.Karo;
                cardFileName = "karo_";
            }
            else if(suitBlock == 1)
            {
                cardType = CardType.Sinek;
                cardFileName = "sinek_";
            }
            else if(suitBlock == 2)
            {
                cardType = CardType.Kupa;
                cardFileName = "kupa_";
            }
            else if(suitBlock ==3)
            {
                cardType = CardType.Maca;
                cardFileName = "maca_";
            }
            cardFileName += rank;
        }
    }
}
