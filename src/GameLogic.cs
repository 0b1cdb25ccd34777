/*
 * Keeps the 108-entry deck and a 4 by 108 table of seat hands as static arrays, with -1 marking an
 * empty slot. resetGameElements refills the deck in order and shuffleCards permutes it.
 * getCardFromMainDeck reads the deck through card_index, which must be -1 before the first draw.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameLogic
{
    //deck information
    public static int[] CardsInMainDeck = new int[108];


    public static int[,] playerCards = new int[4, 108];
    public static int card_index;            //card for playerID card array


    //id information
    public static int player_turn = 1;
    public static int in_game_player_turn = 1;

    public static void resetGameElements()
    {
        for (int i = 0; i < 106; i++)
        {
            // i / 2 for i up to 105 gives two copies of each value 0 to 52; with the two lines
            // below, 52 appears four times.
            CardsInMainDeck[i] = Mathf.FloorToInt(i / 2);
        }

        CardsInMainDeck[106] = 52;
        CardsInMainDeck[107] = 52;

        card_index = -1;
        for (int j = 0; j <= 3; j++)
        {
            for (int i = 0; i < 108; i++)
            {
                playerCards[j, i] = -1;
            }

        }





    }

    public static void shuffleCards()
    {
        for (int i = 0; i < 108; i++)
        {
            int rand = UnityEngine.Random.Range(0, 108);

            int p = CardsInMainDeck[i];
            CardsInMainDeck[i] = CardsInMainDeck[rand];
            CardsInMainDeck[rand] = p;
        }
    }

    public static int getNumOfCardsInMainDeck()
    {
        return 107 - card_index;
    }

    public static int getCardFromMainDeck()
    {
        card_index++;
        // Past the last card the index is clamped to 107, OnFinishAction is called, and the last
        // card is returned again.
        if (card_index > 107)
        {
            card_index = 107;
            GameManager.instance.OnFinishAction(-1, 0.1f);
        }

        return CardsInMainDeck[card_index];

    }

    public static void sortTables(int playerType)
    {
        // Bubble sort in descending order, so -1 empty slots end up after every card.
        for (int j = 0; j < 108; j++)
        {
            for (int i = 1; i < 108; i++)
            {
                if (playerCards[playerType, i] > playerCards[playerType, i - 1])
                {
                    int x = playerCards[playerType, i - 1];
                    playerCards[playerType, i - 1] = playerCards[playerType, i];
                    playerCards[playerType, i] = x;
                }
            }
        }
    }

    public static void giveFirstCardsFromMainDeskToPlayers()
    {

        for (int i = 0; i <= 43; i++)
        {
            // Eleven cards per seat: i = 23 goes to seat 2, slot 1.
            int seat = i / 11;
            int card = getCardFromMainDeck();



            while (card == 1 || card == 27)
            {
                card = getCardFromMainDeck();
            }
            playerCards[seat, i % 11] = card;

        }

        for (int j = 0; j <= 3; j++)
        {
            sortTables(j);
        }
    }

    public static List<int> toCardList(int playerID)
    {
        List<int> ls = new List<int>();
        // Takes slots 0 to 14; unused slots come through as -1.
        for (int i = 0; i < 15; i++)
        {
            ls.Add(playerCards[playerID, i]);

        }

        return ls;
    }



}
