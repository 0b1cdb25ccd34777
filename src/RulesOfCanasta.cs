using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rules' numbers and the team questions the game and the bots ask. Seats 0 and 2 are our
/// team, 1 and 3 the opponents.
/// </summary>
public class RulesOfCanasta : MonoBehaviour
{
    public static RulesOfCanasta instance;

    // The 2s; the joker (52) is tested apart.
    public List<int> wildCardNumbers = new List<int> { 0, 13, 26, 39 };
    public List<int> blackThreeCardNumbers = new List<int> { 14, 40 };
    public int minCardStackNeededForCanasta = 7;
    public int NATURAL_CANASTA_POINT = 500, MIXED_CANASTA_POINT = 300, RED_THREE_BONUS = 100, WIN_POINT = 5000;
    public int MIN_TIER_1_POINT = 1500, MIN_TIER_2_POINT = 3000;
    public int MIN_OPEN_HAND_TIER_1 = 50, MIN_OPEN_HAND_TIER_2 = 90, MIN_OPEN_HAND_TIER_3 = 120;
    public bool isCanastaDone, isOpponentCanastaDone;
    // Each hand's points, a row of the scoreboard each.
    public List<int> playerTeamPoints = new List<int>(), opponentTeamPoints = new List<int>();

    void Awake()
    {
        instance = this;
    }

    public int FindCardPoint(int card)
    {
        return GamePlayHelper.getCardValue(card);
    }

    public int getMinPointToOpenHand(int seat)
    {
        return seat % 2 == 0 ? GameManager.instance.pointNeedToOpen : GameManager.instance.pointNeedToOpenOpp;
    }

    public bool hasPlayerCanasta(int seat)
    {
        return (seat % 2 == 0 ? GameManager.instance.canastas : GameManager.instance.canastas_opponent).Count > 0;
    }

    /// <summary>
    /// True when the card (a wild card or joker, or one of the meld's rank) laid on one of the
    /// team's melds brings it to a canasta.
    /// </summary>
    public bool canPlayerMakeCanasta(int card, int seat)
    {
        foreach (MiddleCardSet ms in seat % 2 == 0 ? GameCore.middleCardSetList : GameCore.middleCardSetList2)
        {
            if (ms.cardNumbers.Count + 1 >= minCardStackNeededForCanasta &&
                (card == 52 || wildCardNumbers.Contains(card) || ms.cardNumbers.Exists(c => c % 13 == card % 13)))
            {
                return true;
            }
        }
        return false;
    }
}

/// <summary>
/// The type a meld laid by the person gets (0, as sets of one rank).
/// </summary>
public static class MiddleType
{
    public const int middleSmall = 0;
}
