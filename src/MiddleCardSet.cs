/*
 * Holds one laid set as a list of card values, its type and the card objects shown for it.
 */
using System.Collections.Generic;
using UnityEngine;

public class MiddleCardSet
{
    public List<int> cardNumbers;
    public int setType;
    public List<GameObject> bigCardGameObjectList;

    public MiddleCardSet(List<int> cardNums, int typeOfSet, bool isIncreasing)
    {
        cardNumbers = new List<int>();

        // cardNumbers is always a new list; with isIncreasing false the order is reversed, so [3,
        // 16, 29] becomes [29, 16, 3].
        if (isIncreasing)
        {
            for (int i = 0; i < cardNums.Count; i++)
            {
                cardNumbers.Add(cardNums[i]);
            }
        }
        else
        {
            List<int> reversedCardNumbers = new List<int> { };
            for (int i = cardNums.Count - 1; i >= 0; i--)
            {
                reversedCardNumbers.Add(cardNums[i]);

            }
            cardNumbers = reversedCardNumbers;
        }
        setType = typeOfSet;
        bigCardGameObjectList = new List<GameObject>();

    }
}
