/*
 * Groups a seat's cards into same-number sets and decides whether a single card can join one of a
 * team's table sets. Card values are integers where v / 13 is the suit and v % 13 the number, and
 * every match test rests on getNumberEqual. splitCardList finds groups in a list of values, colors
 * the matching card objects and collects them as MiddleCardSet entries in playerCardSets. isleCard
 * walks the team's sets in GameCore. When isAction is set, it appends the card, updates the team's
 * running points and labels, and records canastas by set index.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using System;
using UnityEngine.UI;

public class GamePlayHelper
{
    
    private static RowType rowType;
    /// <summary>
    /// Parallel lists rebuilt by each splitCardList call, one entry per group: start position,
    /// size, type and direction.
    /// </summary>
    public static List<int> cardSetsPos;
    public static List<int> cardSPairPos;
    public static List<int> cardSetsSize;
    public static List<int> cardSetsType;
    public static List<bool> cardSetsIncreasing;

    public enum RowType
    {
        Upper,
        Middle,
        Lower,
    }

    public static int setCounter = 0;
    /// <summary>
    /// Cleared only by an Upper row call, so calls for the other rows add to the same collection.
    /// </summary>
    public static List<MiddleCardSet> playerCardSets = new List<MiddleCardSet>();
    public static List<GameObject> playerCardPairsGameObjects = new List<GameObject>();
    public static int seriCount = 0;
    public static int pairCount = 0;
    public static bool canAddTwoSide;
    public static int middleSetIndex = -1;
    public static int indexOfCardObject = -1;
    public static float jokerX;
    public static float jokerY;

    //splits card list for players
    public static void splitCardList(List<int> _cardList, List<GameObject> list, RowType row)
    {
        if (row == RowType.Upper)
        {
            playerCardSets.Clear();
            playerCardPairsGameObjects.Clear();
            seriCount = 0;
            pairCount = 0;
        }
        rowType = row;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].transform.childCount == 0)
            {
                GameManager.instance.MarkCardsForDye(list[i]);
                GameManager.instance.MarkForIsCard(list[i]);
            }
                
            int index = GameManager.instance.FindIndexOnThePlayerCardList(list[i].name);
            int cardNum = GameManager.instance.playerCardList[index].cardNum;
            // The result is not used; for seat 0 with isAction false, isleCard only tests and
            // logs, so no set or score changes.
            singleBotTileIsCheck(cardNum, 0);

        }

        cardSetsPos = new List<int>();
        cardSPairPos = new List<int>();
        cardSetsSize = new List<int>();
        cardSetsType = new List<int>();
        cardSetsIncreasing = new List<bool>();
        // A group needs three cards, so lists of two or fewer produce none.
        if (_cardList.Count > 2)
        {
            for (int i = 0; i < _cardList.Count - 2; i++)
            {

                // All three pairs are compared because getNumberEqual is not symmetric: it accepts
                // a multiple of 13 only as its second argument, and 52 in either place.
                if (getNumberEqual(_cardList[i + 1], _cardList[i], 0) && getNumberEqual(_cardList[i + 2], _cardList[i], 0) && getNumberEqual(_cardList[i + 2], _cardList[i + 1], 0))
                {

                    // The first natural card of the triple (neither 52 nor a multiple of 13) sets
                    // the rank that any further cards must match.
                    int referenceCard = 0;     // first natural card
                    // If all three are 52 or multiples of 13, referenceCard stays 0, and
                    // getNumberEqual then accepts every following card.
                    for (int k = i; k < i + 3; k++)
                    {
                        if (_cardList[k] != 52 && _cardList[k] % 13 != 0)
                        {
                            referenceCard = _cardList[k];
                            break;
                        }
                    }

                    // Example: for [16, 3, 52, 29, 7] the triple at 0 matches, with 16 as
                    // reference. 29 (number 3) grows the group to 4 and 7 stops it, giving
                    // position 0, size 4.
                    int size = 3;
                    for (int k = i + 3; k < _cardList.Count; k++)
                    {
                        if (getNumberEqual(_cardList[k], referenceCard, 0))
                        {
                            size++;
                        }
                        else
                        {
                            break;
                        }
                    }

                    cardSetsPos.Add(i);
                    cardSetsSize.Add(size);
                    cardSetsType.Add(0);
                    cardSetsIncreasing.Add(true);

                    // With the loop's own increment, i moves to the first card after the group, so
                    // groups never overlap; in the example i becomes 3, then 4.
                    i += size - 1;

                }
                else
                {
                    continue;
                }
            }
        }







        // position indexes both _cardList and list, so list must hold the card objects in the same
        // order and be at least as long.
        for (int i = 0; i < cardSetsPos.Count; i++)
        {
            List<int> cardSet = new List<int>();
            int seriType = cardSetsType[i];
            for (int j = 0; j < cardSetsSize[i]; j++)
            {
                int position = cardSetsPos[i] + j;
                cardSet.Add(_cardList[position]);
                list[position].transform.GetChild(0).gameObject.SetActive(true);
                for (int k = 0; k < cardSetsSize.Count; k++)
                {
                    // The color comes from the static setCounter, not from the group index, so all
                    // groups in a call share it; values above 5 leave the color as it was.
                    switch (setCounter)
                    {
                        case 0:
                            list[position].transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color(255f / 255f, 149f / 255f, 0f, 1f);
                            break;
                        case 1:
                            list[position].transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color(97f / 255f, 253f / 255f, 29f / 255f, 1f);
                            break;
                        case 2:
                            list[position].transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color(28f / 255f, 1f, 198f / 255f, 1f);
                            break;
                        case 3:
                            list[position].transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color(169f / 255f, 46f / 255f, 1f, 1f);
                            break;
                        case 4:
                            list[position].transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color(1f, 0f, 0f, 1f);
                            break;
                        case 5:
                            list[position].transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color(0f, 0.4f, 1f, 1f);
                            break;
                        default:
                            break;
                    }

                }
            }

            // isIncreasing is true, so cards keep list order, and bigCardGameObjectList receives
            // the matching objects in that same order.
            MiddleCardSet middleCardSet = new MiddleCardSet(cardSet, cardSetsType[i], cardSetsIncreasing[i]);
            for (int j = 0; j < cardSetsSize[i]; j++)
            {
                int position = cardSetsPos[i] + j;
                middleCardSet.bigCardGameObjectList.Add(list[position]);

            }

            playerCardSets.Add(middleCardSet); ;
        }
    }

    /// <summary>
    /// Sums getCardValue over all cards; setType and isIncreasing do not change the total. [52, 12,
    /// 7] gives 50 + 20 + 10 = 80.
    /// </summary>
    public static int sumSeriPoint(List<int> _cards, int setType, bool isIncreasing)
    {
        int point = 0;
        for (int i = 0; i < _cards.Count; i++)
        {
            point += getCardValue(_cards[i]);

        }
        return point;
    }

    /// <summary>
    /// 52 scores 50, numbers 0 and 12 score 20, numbers 6 to 11 score 10, and 1 to 5 score 5. For
    /// example, 19 (number 6) scores 10 and 18 scores 5.
    /// </summary>
    public static int getCardValue(int cardNum)
    {
        if (cardNum == 52)
        {
            return 50;
        }
        else if (cardNum % 13 == 0 || cardNum % 13 == 12)
        {
            return 20;

        }
        else if (cardNum % 13 >= 6)
        {
            return 10;
        }
        else
        {
            return 5;
        }
    }

    //get card suit
    public static int getSuit(int _v)
    {
        // Gives 0 to 3 for values 0 to 51 and 4 for 52.
        return _v / 13;
    }

    //get card equal number
    public static int getNumber(int _v)
    {
        // 52 reports number 1 rather than 52 % 13, which is 0.
        if (_v == 52)
        {
            return 1;
        }

        return _v % 13;
    }

    public static bool getSuitEqual(int _v, int _r)
    {
        if (_v == 52 || _r == 52)
            return true;

        if (getSuit(_v) == getSuit(_r))
            return true;

        return false;
    }

    public static bool getSuitNotEqual(int _v, int _r)
    {
        if (_v == 52 || _r == 52)
            return true;
        if (getSuit(_v) != getSuit(_r))
            return true;

        return false;
    }

    /// <summary>
    /// True if either card is 52, if _inc is 0 and _r is a multiple of 13, or if the number of _v
    /// plus _inc equals the number of _r. With _inc 1, 2 and 16 match; with _inc 0, (16, 13) match
    /// but (13, 16) do not.
    /// </summary>
    public static bool getNumberEqual(int _v, int _r, int _inc)
    {
        if (_v == 52 || _r == 52)
            return true;

        if (_inc == 0 && _r == 52)
            return true;
        if (_inc == 0 && _r % 13 == 0)
            return true;
        if (getNumber(_v) + _inc == getNumber(_r))
            return true;
        return false;
    }

 

    public static bool singleBotTileIsCheck(int t_id, int player)
    {

        // Seats other than 0 without a canasta and with two or fewer cards may only play a card
        // that canPlayerMakeCanasta accepts.
        if (player != 0)
        {
            if (RulesOfCanasta.instance.hasPlayerCanasta(player) == false)
            {
                //Eğer kişier bu aşamada kanasta yapmadıysa ve toplam kart sayısı 2 veya 1 ise  
                if (GameAI.countTheCards(player) <= 2)
                {
                    //Eğer bu kart kanastaya yarıyorsa devam ettir
                    if (!RulesOfCanasta.instance.canPlayerMakeCanasta(t_id, player))
                    {
                        return false;


                    }

                }
            }
            
        }
        
        // isAction false adds nothing, and -1 lets isleCard try every set of the seat's team.
        return isleCard(t_id, player, false, -1, 0f);

    }

    public static bool isleCard(int t_id, int player, bool isAction, int checkOnlyOneSet, float delay)
    {
        Debug.Log("CHECKONLYONESET:" + checkOnlyOneSet.ToString());

        if (isAction)
        {
            Debug.LogWarning("checkOnlyOneSet:" + checkOnlyOneSet.ToString());

        }
        List<MiddleCardSet> currentSet;
        Transform openedCardHolder;
        // Seats 0 and 2 use middleCardSetList and openedCards; seats 1 and 3 use
        // middleCardSetList2 and openedCards_2.
        if (player == 0 || player == 2)
        {
            currentSet = GameCore.middleCardSetList;
            openedCardHolder = GameManager.instance.openedCards.transform;
        }
        else
        {
            currentSet = GameCore.middleCardSetList2;
            openedCardHolder = GameManager.instance.openedCards_2.transform;
        }

        int start = 0;
        int finish = currentSet.Count - 1;
        // A chosen index limits the search to that one set; with -1 and an empty list, finish is
        // -1 and the method returns false.
        if (checkOnlyOneSet != -1)
        {
            start = checkOnlyOneSet;
            finish = checkOnlyOneSet;
        }

        int indexToCheck, indexToCheck2;
        // The team's two seats, used to ask whether either partner has opened.
        if (player == 0 || player == 2)
        {
            indexToCheck = 0;
            indexToCheck2 = 2;
        }
        else
        {
            indexToCheck = 1;
            indexToCheck2 = 3;
        }
        // Once the team has opened, a 52 or multiple of 13 played onto one chosen set is refused
        // if such cards already number at least the natural ones, counted before adding. Example:
        // [16, 29, 52] passes (1 against 2), while [16, 52] is refused.
        if (t_id % 13 == 0 || t_id == 52)
        {
            if (GameCore.playerData_didOpenned[indexToCheck] || GameCore.playerData_didOpenned[indexToCheck2])
            {
                if (isAction)
                {
                    if (checkOnlyOneSet != -1)
                    {
                        MiddleCardSet ms = currentSet[start];
                        int numOfNatural = 0;
                        int numOfJoker = 0;
                        for (int a = 0; a < ms.cardNumbers.Count; a++)
                        {
                            Debug.Log("ms.cardNumbers[a]->" + ms.cardNumbers[a]);
                            if (ms.cardNumbers[a] != 52 && ms.cardNumbers[a] % 13 != 0)
                            {
                                numOfNatural++;
                            }
                            else
                            {
                                numOfJoker++;
                            }
                        }
                        Debug.Log("numOfJoker:" + numOfJoker.ToString());
                        Debug.Log("numOfNatural:" + numOfNatural.ToString());
                        if (numOfJoker >= numOfNatural)
                        {
                            // Starts from setWarningTR and switches to the English, German or
                            // Spanish array by selected language; any other language keeps
                            // setWarningTR.
                            string message = LanguageManager.instance.setWarningTR[0];
                            switch (LanguageManager.instance.selectedLanguage)
                            {
                                case LanguageManager.Languages.English:
                                    message = LanguageManager.instance.setWarningEng[0];

                                    break;
                                case LanguageManager.Languages.German:
                                    message = LanguageManager.instance.setWarningGer[0];

                                    break;
                                case LanguageManager.Languages.Spanish:
                                    message = LanguageManager.instance.setWarningSpanish[0];

                                    break;
                                default:
                                    break;
                            }
                            GameManager.instance.SetWarning(message);
                            // A refusal undoes the move's animation and unchecks every selected
                            // card before returning false.
                            GameManager.instance.OnPlayerIsleUndoAnimation();
                            GameManager.instance.UnCheckAllSelectedCards();
                            return false;
                        }

                    }
                }


             
            }
            
        }
        Debug.Log("START:" + start.ToString());
        Debug.Log("FİNİSH:" + finish.ToString());

        for (int setIndex = start; setIndex <= finish; setIndex++)
        {
            MiddleCardSet ms = currentSet[setIndex];
            // If no card is natural, card_sample stays -1, whose number in C# is -1 % 13 = -1, so
            // such a set only accepts 52 or a multiple of 13.
            int card_sample = -1;
            int card_sample_index = -1;
            for (int i = 0; i < ms.cardNumbers.Count; i++)
            {
                Debug.Log("Card-->" + ms.cardNumbers[i]);
                if (ms.cardNumbers[i] != 52 && ms.cardNumbers[i] % 13 != 0)
                {
                    card_sample = ms.cardNumbers[i];
                    card_sample_index = i;
                    break;
                }
            }

           
            if (getNumberEqual(card_sample, t_id, 0))
            {
                if (t_id % 13 == 0 || t_id == 52)
                {
                    // A 52 or multiple of 13 that matches still needs canAddJokerOr2 to allow it;
                    // otherwise the next set is tried.
                    if (GameAI.canAddJokerOr2(ms.cardNumbers) == false)
                    {
                        continue;
                    }
                }
                int numOfCards = GameAI.countTheCards(player);

                if (player != 0)
                {
                    // A bot holding 3, 2 or 1 cards skips sets of at most 3, 4 or 5 cards
                    // respectively. For example, with 2 cards it skips a 4-card set but may use a
                    // 5-card one. Seat 0 is never limited here.
                    if (numOfCards == 3 && ms.cardNumbers.Count <= 3 ||
                      (numOfCards == 2 && ms.cardNumbers.Count <= 4) ||
                      (numOfCards == 1 && ms.cardNumbers.Count <= 5))
                    {
                        continue;
                    }
                }


  
                if (isAction)
                {
                    // The count before Add is the new card's index, passed to
                    // CreateOpenedCardsForAI with the set index.
                    int openedCardIndex = ms.cardNumbers.Count;
                    ms.cardNumbers.Add(t_id);
                    // Seat 2 scores into totalPointsThisTurn and seats 1 and 3 into
                    // AIPointsThisTurn, each label adding redThreeBonus or redThreeBonusOpponent;
                    // seat 0 scores nothing here.
                    if (player == 2)
                    {
                        GameCore.totalPointsThisTurn += RulesOfCanasta.instance.FindCardPoint(t_id);

                        AINameGenerator.instance.ourTeamText.text = AINameGenerator.instance.fullOurTeamText + "(" + (GameCore.totalPointsThisTurn + GameCore.redThreeBonus).ToString() + ")";
                    }
                    else if (player == 1 || player == 3)
                    {
                        GameCore.AIPointsThisTurn += RulesOfCanasta.instance.FindCardPoint(t_id);
                        AINameGenerator.instance.opponentTeamText.text =
                            AINameGenerator.instance.fullOpponentTeamText + "(" + (GameCore.AIPointsThisTurn + GameCore.redThreeBonusOpponent).ToString() + ")";
                    }
                    GameManager.instance.CreateOpenedCardsForAI(openedCardHolder, t_id, openedCardIndex, setIndex, player, delay, true);

                    Debug.LogWarning("Add to card to renk -> " + t_id);

                }

                if (player == 2)
                {
                    bool isNatural = true;
                    bool isCanasta = false;
                    // A set of at least minCardStackNeededForCanasta cards is a canasta, and it is
                    // natural only if no card is 52 or in wildCardNumbers. Keying canastas by set
                    // index adds each set's bonus once.
                    if (ms.cardNumbers.Count >= RulesOfCanasta.instance.minCardStackNeededForCanasta)
                    {
                        isCanasta = true;
                    }

                    if (isCanasta)
                    {
                        for (int a = 0; a < ms.cardNumbers.Count; a++)
                        {
                            if (ms.cardNumbers[a] == 52)
                            {
                                isNatural = false;
                            }
                            for (int b = 0; b < RulesOfCanasta.instance.wildCardNumbers.Count; b++)
                            {
                                if (ms.cardNumbers[a] == RulesOfCanasta.instance.wildCardNumbers[b])
                                {
                                    isNatural = false;
                                }
                            }
                        }
                        if (isNatural && !GameManager.instance.canastas.ContainsKey(setIndex))
                        {
                            Debug.LogWarning("FOUNDCARDINDEX:" + setIndex.ToString());
                            GameCore.totalPointsThisTurn += RulesOfCanasta.instance.NATURAL_CANASTA_POINT;
                            GameManager.instance.canastas.Add(setIndex, 1);
                            Debug.LogWarning("<color=red>NATUREL KANASTA OLDU.</color>");
                            RulesOfCanasta.instance.isCanastaDone = true;
                        }
                        else if (!isNatural && !GameManager.instance.canastas.ContainsKey(setIndex))
                        {
                            GameManager.instance.canastas.Add(setIndex, 1);
                            GameCore.totalPointsThisTurn += RulesOfCanasta.instance.MIXED_CANASTA_POINT;
                            Debug.LogWarning("<color=red>MIXED KANASTA OLDU.</color>");
                            RulesOfCanasta.instance.isCanastaDone = true;
                        }

                        AINameGenerator.instance.ourTeamText.text = AINameGenerator.instance.fullOurTeamText + "(" + (GameCore.totalPointsThisTurn + GameCore.redThreeBonus).ToString() + ")";

                    }

                }
                else if (player == 1 || player == 3)
                {
                    // Same test as for seat 2, but scoring into AIPointsThisTurn,
                    // canastas_opponent and isOpponentCanastaDone.
                    bool isNatural = true;
                    bool isCanasta = false;
                    if (ms.cardNumbers.Count >= RulesOfCanasta.instance.minCardStackNeededForCanasta)
                    {
                        isCanasta = true;
                    }

                    if (isCanasta)
                    {
                        for (int a = 0; a < ms.cardNumbers.Count; a++)
                        {
                            if (ms.cardNumbers[a] == 52)
                            {
                                isNatural = false;
                            }
                            for (int b = 0; b < RulesOfCanasta.instance.wildCardNumbers.Count; b++)
                            {
                                if (ms.cardNumbers[a] == RulesOfCanasta.instance.wildCardNumbers[b])
                                {
                                    isNatural = false;
                                }
                            }
                        }
                        if (isNatural && !GameManager.instance.canastas_opponent.ContainsKey(setIndex))
                        {
                            GameCore.AIPointsThisTurn += RulesOfCanasta.instance.NATURAL_CANASTA_POINT;
                            GameManager.instance.canastas_opponent.Add(setIndex, 1);
                            Debug.LogWarning("<color=red>RAKİP NATUREL KANASTA YAPTI.</color>");
                            RulesOfCanasta.instance.isOpponentCanastaDone = true;
                        }
                        else if (!isNatural && !GameManager.instance.canastas_opponent.ContainsKey(setIndex))
                        {
                            GameManager.instance.canastas_opponent.Add(setIndex, 1);
                            GameCore.AIPointsThisTurn += RulesOfCanasta.instance.MIXED_CANASTA_POINT;
                            Debug.LogWarning("<color=red>RAKİP MIXED KANASTA YAPTI</color>");
                            RulesOfCanasta.instance.isOpponentCanastaDone = true;
                        }

                        AINameGenerator.instance.opponentTeamText.text = AINameGenerator.instance.fullOpponentTeamText + "(" + (GameCore.AIPointsThisTurn + GameCore.redThreeBonusOpponent).ToString() + ")";

                    }

                }
                
                // Stops at the first accepting set, so when several match, only the lowest index
                // receives the card.
                return true;
            }
           
        }
        return false;
    }

    public static void giveJoker(int playerID)
    {
        GameManager.instance.CreateTweenForJokerAI(playerID);
    }

    /// <summary>
    /// Picks the team set that accepts a 52 or multiple of 13 and has the most cards below canasta
    /// size; on a tie the earlier set wins, since the test is strictly greater.
    /// </summary>
    public static int getPerWithMaxNumOfCards(int player)
    {
        
        List<MiddleCardSet> currentSet;
        if (player == 0 || player == 2)
        {
            currentSet = GameCore.middleCardSetList;

        }
        else
        {
            currentSet = GameCore.middleCardSetList2;
        }

        int maxNumOfCards = 0;
        int perID = -1;
        for (int i = 0; i < currentSet.Count; i++)
        {
            MiddleCardSet _ms = currentSet[i];
            // perID == -1 lets the first set that accepts a wild be chosen even with 7 or more
            // cards; such a set counts as 0, so any later set under 7 still wins over it.
            if ((_ms.cardNumbers.Count > maxNumOfCards && _ms.cardNumbers.Count < RulesOfCanasta.instance.minCardStackNeededForCanasta) || perID == -1)
            {
                if (GameAI.canAddJokerOr2(_ms.cardNumbers))
                {
                    // Example with counts 8, 4, 5, all accepting and a minimum of 7: set 0 is
                    // taken with max 0, then set 1 with 4, then set 2 with 5.
                    maxNumOfCards = _ms.cardNumbers.Count < RulesOfCanasta.instance.minCardStackNeededForCanasta ? _ms.cardNumbers.Count : 0;
                    perID = i;
                }


            }
        }
        // With no accepting set, or no sets at all, it logs an error and returns 0.
        if(perID == -1)
        {
            Debug.LogError("Error getPerWithMaxNumOfCards");
            perID = 0;
        }
        return perID;

    }



}
