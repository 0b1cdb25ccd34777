/*
 * Holds shared static state for a four-seat card game, along with the routines that start a game
 * and each hand. StartNewGame zeroes the per-game scores, picks a seat and calls StartNewHand.
 * StartNewHand resets the per-hand fields and the deck, reshuffles until the deck suits the deal,
 * and deals. It then draws a top card for the thrown pile and hands control to seat 0 or to
 * GameManager's bot routine. Seats 0 and 2 share one table set list and seats 1 and 3 the other.
 * StartNewHand must run before play, since the set lists are null until it creates them.
 */
using DG.Tweening;
using DG.Tweening.Core;
using System.Collections.Generic;
using UnityEngine;

public class GameCore
{
    /// <summary>
    /// StartNewGame sets this to 0 and each StartNewHand adds 1, so the first hand of a game is 1.
    /// </summary>
    public static int numOfPlayedGame;

    #region Game

    public static bool IS_DEBUG = false;
    public static bool IS_TUTORIAL = true;

    public static int turnCount;
    public static int tile_counter;
    public static int minTotalOpen;
    public static int minTotalOpenPair;
    /// <summary>
    /// Starting value only; StartNewHand overwrites it every hand.
    /// </summary>
    public static int minBotHandOpen = 45;
    public static int middlePerOrder;
    public static int middlePairOrder;
    public static int totalPoints;
    public static int totalPointsThisTurn;

    public static int[] playersTotalPoints = new int[4];

    public static bool isPairOpenned = false;
    public static bool didAPersonOpenned = false;
    public static bool isKatlamali = false;
    public static int redThreeBonus;
    public static int redThreeBonusOpponent;
    public static bool[] playerData_didOpenned = new bool[4];
    public static bool[] playerData_isPair = new bool[4];

    public static int AITotalPoints;
    public static int AIPointsThisTurn;

    public static int GOSTERGE_CARD;

    public static bool IS_OPENNED_AND_FINISHED;



    /// <summary>
    /// Read by isleCard and getPerWithMaxNumOfCards for seats 0 and 2, while middleCardSetList2
    /// serves seats 1 and 3.
    /// </summary>
    public static List<MiddleCardSet> middleCardSetList;
    public static List<MiddleCardSet> middleCardSetList2;

    public static float playSpeedOpenHand = 0.3f;
    public static float playSpeedTurn = 0.7f;
    public static float playSpeedFromCornerToBot = 1f;
    public static float playSpeedSmallCardMove = 0.5f;

    public static int MIN_HAND_NUMBER = 1;
    public static int MAX_HAND_NUMBER = 7;


    public static int finishNum = 3;

    /// <summary>
    /// Rows are hand numbers and columns seats; the extra row lets hands 1 to MAX_HAND_NUMBER index
    /// directly, and StartNewGame does not clear row 0.
    /// </summary>
    public static int[,] playerPointDatas_positive = new int[MAX_HAND_NUMBER + 1, 4];
    public static int[,] playerPointDatas_negative = new int[MAX_HAND_NUMBER + 1, 4];





    public static bool canThrowCard = false;
    public static bool canPullCard = true;


    public static bool splashScreen = true;

    #endregion

    #region Platform Specific Services Loading
    public static bool isGameServicesLoaded = false;
    #endregion

    public static void StartNewGame()
    {
        numOfPlayedGame = 0;
        for (int i = 0; i < 4; i++)
        {
            playersTotalPoints[i] = 0;
        }
        // Clears rows 1 to MAX_HAND_NUMBER, one for each hand of the game.
        for (int i = 1; i <= MAX_HAND_NUMBER; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                playerPointDatas_positive[i, j] = 0;
                playerPointDatas_negative[i, j] = 0;
            }
        }
        // StartNewHand advances player_turn before play, so the seat picked here is one before the
        // first to act; a random 3 wraps to seat 0.
        if (TutorialManager.instance.isTutorialActive)
        {
            GameLogic.player_turn = 0;
        }
        else
        {
            GameLogic.player_turn = Random.Range(0, 4);
        }
        StartNewHand();

    }

    public static void StartNewHand()
    {
        Debug.Log("StartNewHand CALLED!");
        GameLogic.resetGameElements();
        turnCount = 0;
        numOfPlayedGame += 1;
        Debug.LogWarning("NUM OF PLAYED GAMES:" + numOfPlayedGame);

        tile_counter = 0;
        minTotalOpen = 51;
        minTotalOpenPair = 5;
        middlePerOrder = -1;
        middlePairOrder = -1;
        middleCardSetList = new List<MiddleCardSet>();
        middleCardSetList2 = new List<MiddleCardSet>();
        totalPointsThisTurn = 0;
        AIPointsThisTurn = 0;
        redThreeBonus = 0;
        redThreeBonusOpponent = 0;
        didAPersonOpenned = false;
        isPairOpenned = false;
        isKatlamali = false;

        IS_OPENNED_AND_FINISHED = false;
     

        GameManager.instance.isCardPullFromCorner = false;
        GameCore.canPullCard = false;
        canThrowCard = false;
        // Unity's integer Random.Range excludes the upper bound, giving 40 to 54.
        minBotHandOpen = Random.Range(40, 55);
        for (int i = 0; i < 4; i++)
        {
            playerData_didOpenned[i] = false;
            playerData_isPair[i] = false;
            // -1 marks an empty slot, which sortTables moves to the end of the row.
            for (int j = 0; j < 108; j++)
            {
                GameLogic.playerCards[i, j] = -1;
            }
        }

        // Reshuffles until no card 1 or 27 lies in positions 0 to 44 and position 44 is neither 52
        // nor a multiple of 13. Since the deal redraws on 1 or 27, it then takes exactly positions
        // 0 to 43, and the top-card draw starts at 44.
        while (true)
        {
            GameLogic.shuffleCards();
            // Rewinds the draw pointer so the deal reads from position 0.
            GameLogic.card_index = -1;

            bool deckIsValid = true;
            if (GameLogic.CardsInMainDeck[44] == 52 || GameLogic.CardsInMainDeck[44] % 13 == 0)
            {
                deckIsValid = false;
            }
            for (int i = 0; i <= 44; i++)
            {
                if (GameLogic.CardsInMainDeck[i] == 1 || GameLogic.CardsInMainDeck[i] == 27)
                {
                    deckIsValid = false;
                    break;
                }
            }

            if (deckIsValid)
                break;

        }

        GameLogic.giveFirstCardsFromMainDeskToPlayers();

        // Advances the start seat, wrapping from seat 3 to seat 0.
        GameLogic.player_turn++;
        if (GameLogic.player_turn > 3)
            GameLogic.player_turn = 0;

        if (TutorialManager.instance.isTutorialActive)
        {
            GameLogic.player_turn = 0;
        }
        GameLogic.in_game_player_turn = GameLogic.player_turn;

        if (GameLogic.in_game_player_turn == 0)
        {
            if (!TutorialManager.instance.isTutorialActive)
            {
                // Shows the pull arrow for seat 0 outside the tutorial and fades it from alpha 0
                // to 1 over one second.
                GameManager.instance.arrowPull.SetActive(true);
                GameManager.instance.arrowPull.GetComponent<UnityEngine.UI.Image>().color = new Color(1f, 1f, 1f, 0f);
                GameManager.instance.arrowPull.GetComponent<UnityEngine.UI.Image>().DOFade(1f, 1f);
            }

        }
        // Redraws while the card is 52 or listed in wildCardNumbers; skipped cards stay drawn, and
        // the accepted one becomes the top of the thrown pile.
        int card = GameLogic.getCardFromMainDeck();
        while (card == 52 || (RulesOfCanasta.instance.wildCardNumbers.Contains(card)))
        {
            card = GameLogic.getCardFromMainDeck();
        }

        GameManager.instance.AddTopCardToThrownCards(card);


        //FOR DEBUG PURPOSE
        if (IS_DEBUG)
        {

            // Applied after the deal and before sorting: seat 2 acts first, seat 3 slots 0 to 10
            // and two seat 0 slots are overwritten.
            GameLogic.in_game_player_turn = 2;
            GameLogic.playerCards[3, 0] = 12;
            GameLogic.playerCards[3, 1] = 25;
            GameLogic.playerCards[3, 2] = 37;
            GameLogic.playerCards[3, 3] = 10;
            GameLogic.playerCards[3, 4] = 9;
            GameLogic.playerCards[3, 5] = 8;
            GameLogic.playerCards[3, 6] = 7;
            GameLogic.playerCards[3, 7] = 6;
            GameLogic.playerCards[3, 8] = 8;
            GameLogic.playerCards[3, 9] = 5;
            GameLogic.playerCards[3, 10] = 0;

            GameLogic.playerCards[0, 1] = 51;
            GameLogic.playerCards[0, 5] = 38;
        }
        if (IS_TUTORIAL)
        {

            // Runs whenever IS_TUTORIAL is true, whatever isTutorialActive says, and replaces all
            // eleven dealt slots of seat 0.
            GameLogic.playerCards[0, 1] = 12;
            GameLogic.playerCards[0, 5] = 25;
            GameLogic.playerCards[0, 3] = 38;
            GameLogic.playerCards[0, 0] = 2;
            GameLogic.playerCards[0, 4] = 28;
            GameLogic.playerCards[0, 2] = 9;
            GameLogic.playerCards[0, 6] = 3;
            GameLogic.playerCards[0, 7] = 8;
            GameLogic.playerCards[0, 8] = 5;
            GameLogic.playerCards[0, 9] = 11;
            GameLogic.playerCards[0, 10] = 6;
        }
        // Re-sorts only the start seat's row.
        GameLogic.sortTables(GameLogic.player_turn);
        Debug.Log(GameLogic.in_game_player_turn + "\tGameLogic.in_game_player_turn ");
        canThrowCard = false;


        // Seat 0 waits for input with pulling enabled; any other seat hands control to the bot
        // routine.
        if (GameLogic.in_game_player_turn == 0)

            GameCore.canPullCard = true;
        else
        {
            GameManager.instance.InvokePlayBot();
        }

    }
}
