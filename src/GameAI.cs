/*
 * Plays one turn for a bot seat (1 to 3), and for seat 0 only arranges the hand into two display
 * rows. BotAI counts the hand and splits it into same-rank groups and loose cards. It may then
 * take the discard pile or draw from the deck, and it attaches jokers and rank-0 cards to groups.
 * After that it opens or lays melds and lays off single cards through GamePlayHelper and
 * GameManager, and finally picks a discard into TILE_WILL_THROW, which throwCardAnim removes from
 * the hand and animates. Hands live in GameLogic.playerCards, a row of 108 slots per seat where -1
 * marks an empty slot. Ids 0-51 are suit * 13 + rank, and 52 is the joker. The static lists are
 * overwritten on each call, and _pairs and _pairs_type must come from the same setPairs call
 * before calculateSeriPlayerPoint reads them.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GameAI
{
    #region BOT AI
    //static variables

    public static List<List<int>> _pairs; //Contains pairs player's or ai's pair.
    /// <summary>
    /// Parallel to _pairs: setPairs rebuilds it with one type code, 1, per returned group, and
    /// calculateSeriPlayerPoint and the held-back scoring in BotAI read it by the same index as
    /// _pairs.
    /// </summary>
    public static List<int> _pairs_type;

    /// <summary>
    /// Display layout for seat 0: BotAI replaces both lists with fresh ones and fills them in
    /// placement order, then returns before any bot action.
    /// </summary>
    public static List<int> _upperRow = new List<int>();
    public static List<int> _middleRow = new List<int>();
    /// <summary>
    /// The discard chosen by BotAI and consumed by throwCardAnim; it keeps its value between calls,
    /// and every BotAI run that reaches the throw section sets it again before throwing.
    /// </summary>
    public static int TILE_WILL_THROW=-1;
    /// <summary>
    /// _cardList holds the hand as card ids (-1 skipped, 52 counted as a joker), cardOnCorner is
    /// the top of the discard pile, and canGetCardFromDeck gates the deck draw. Seat 0 only gets
    /// its rows arranged; seats 1-3 draw or take the pile, meld, lay off and discard within this
    /// one call.
    /// </summary>
    public static void BotAI(List<int> _cardList, int playerID, int cardOnCorner, bool canGetCardFromDeck)
    {
        #region BOT INITALIZE
        // Set once this call lays any card, so UpdateMiddleCardPosition repositions the table
        // melds before the discard.
        bool handOpened = false; // check if this bot has opened hand or not.
        // Jokers are kept out of cardCounts; they are later attached to groups, or for seat 0
        // shown first in the rows.
        int zeroCount = 0;  //0 card or wild cards
        // The count comes from GameLogic.playerCards, not from _cardList, and is recounted from
        // that array after each change to the hand.
        int cardCount = countTheCards(playerID);  //default hand card count

        // Indexed by ids 0..51 only, which is why id 52 is diverted before the increment. The
        // grouping passes handle a count of 1 or 2 per id.
        int[] cardCounts = new int[52];   //contains tilenums with their's indexes

        List<List<int>> color_pairs = new List<List<int>>();
        List<int> OK_tiles = new List<int>();   //if tile can be throwed we add the tile into this list

        foreach (int t_id in _cardList)  //fill  list of cardCounts
        {
            if (t_id == -1)
                continue;
            if (t_id == 52)
            {
                zeroCount++;
                continue;
            }
            cardCounts[t_id]++;
        }

        // First grouping pass: for ranks 2-12, when the hand holds more than two cards of one rank
        // across all suits, all of them become one group and their counts drop to zero. Example:
        // ids 5, 18 and 31 are all rank 5, so sum_pair is 3 and the group is [5, 18, 31]. Ranks 0
        // and 1 are never grouped and end up loose.
        for (int rank = 0; rank <= 12; rank++)
        {

            int sum_pair = 0;
            List<int> _pair = new List<int>();
            for (int suit = 0; suit <= 3; suit++)
            {
                int t_id = suit * 13 + rank;                         //set pairs
                if (cardCounts[t_id] == 1)
                {
                    sum_pair++;
                    _pair.Add(t_id);
                }
                else if (cardCounts[t_id] == 2)
                {
                    // A count of 2 puts the id in twice, so the decrement loop below clears both
                    // copies and the rank ends at zero.
                    sum_pair += 2;
                    _pair.Add(t_id);
                    _pair.Add(t_id);
                }
            }
            if (sum_pair > 2 && rank != 0 && rank != 1)                    
            {

                for (int j = 0; j < _pair.Count; j++)
                {
                    int cardId = _pair[j];
                    cardCounts[cardId]--;   
                }
                color_pairs.Add(_pair);
            }
        }
        bool isCardFromCorner = false;
        bool canOpenTileOnCorner = false;
        int cID = cardOnCorner;
        // When CheckTopOfTheDroppedCardList accepts cID this is a normal turn. Otherwise seats 1-3
        // treat cID as a pile card they may take, and the cID > 0 test leaves card 0 out.
        bool normalBotPlay = GameManager.instance.CheckTopOfTheDroppedCardList(cID);
        if (normalBotPlay)
            isCardFromCorner = false;
        else if (playerID != 0 && cID > 0)
            isCardFromCorner = true;

        // Snapshot of the groups of three or more, read by calculateSeriPlayerPoint while the pile
        // is weighed below.
        _pairs = setPairs(color_pairs);
        cardCount = countTheCards(playerID);
        if (isCardFromCorner)
        {
            // A joker or rank-0 corner card leaves canOpenTileOnCorner false, so such a card is
            // never taken from the pile.
            if (cID == 52 || cID % 13 == 0) //if corner is a wild card
                canOpenTileOnCorner = false;
        }

        for (int rank = 0; rank <= 12; rank++)
        {

            int sum_pair = 0;
            List<int> _pair = new List<int>();
            for (int suit = 0; suit <= 3; suit++)
            {
                int t_id = suit * 13 + rank;                         //set pairs
                if (cardCounts[t_id] == 1)
                {
                    sum_pair++;
                    _pair.Add(t_id);
                }
                else if (cardCounts[t_id] == 2)
                {
                    sum_pair += 2;
                    _pair.Add(t_id);
                    _pair.Add(t_id);
                }
            }
            if (sum_pair > 2 && rank != 0 && rank != 1)
            {

                for (int j = 0; j < _pair.Count; j++)
                {
                    int cardId = _pair[j];
                    cardCounts[cardId]--;
                }
                color_pairs.Add(_pair);
            }



        }
        // Pairs pass: any remaining rank (except 0 and 1) with 2 cards becomes a 2-card group.
        // After this, cardCounts holds only singletons.
        for (int rank = 0; rank <= 12; rank++)  //serisiz ciftler
        {

            int sum_pair = 0;
            List<int> _pair = new List<int>();
            for (int suit = 0; suit <= 3; suit++)
            {
                int t_id = suit * 13 + rank;                         //set pairs
                if (cardCounts[t_id] == 1)
                {
                    sum_pair++;
                    _pair.Add(t_id);
                }
                else if (cardCounts[t_id] == 2)
                {
                    sum_pair += 2;
                    _pair.Add(t_id);
                    _pair.Add(t_id);
                }
            }
            if (sum_pair > 1 && rank != 0 && rank != 1)
            {

                for (int j = 0; j < _pair.Count; j++)
                {
                    int cardId = _pair[j];
                    cardCounts[cardId]--;
                }
                color_pairs.Add(_pair);
            }
        }

        // Every card still counted, ranks 0 and 1 included, becomes a loose tile in OK_tiles, one
        // entry per copy. These tiles are the first discard candidates later on.
        for (int m = 0; m <= 51; m++)               //check cardCounts
        {
            if (cardCounts[m] != 0)
            {
                for (int c = 1; c <= cardCounts[m]; c++)
                {
                    OK_tiles.Add(m);
                }
            }
        }

        #endregion

        #region ACTION AFTER TAKING CORNER CARD
        // A corner card is considered only if it is natural and outside wildCardNumbers, and only
        // while fewer than five cards lie on the pile or this seat has not opened.
        if (isCardFromCorner && !canOpenTileOnCorner)
        {
            if (cID != 52)
            {
                if (!RulesOfCanasta.instance.wildCardNumbers.Contains(cID))
                {
                    if (GameManager.instance.droppedCardList.Count < 5 || GameCore.playerData_didOpenned[playerID] == false)
                    {
                        for (int i = 0; i < color_pairs.Count; i++)
                        {
                            Debug.LogWarning("color_pairs.Count->" + color_pairs.Count);
                            // Each rank sits in at most one group, so at most one group can match
                            // the corner card's rank. Reading index 1 needs at least two cards,
                            // which every group has.
                            if (color_pairs[i][1] % 13 == cID % 13 && color_pairs[i].Count > 1)
                            {
                                _pairs = setPairs(color_pairs);
                                // Points for opening with the pile are the existing groups of
                                // three or more plus the corner card. A two-card group is not in
                                // _pairs yet, so it is counted as three cards at the corner card's
                                // value: with a corner value of 10, a pair adds 10 * 3 = 30. A
                                // larger group is already counted and adds only the corner card's
                                // value.
                                int pointOfSeri = calculateSeriPlayerPoint();
                                if (color_pairs[i].Count < 3)
                                    pointOfSeri += gtv(cID) * (color_pairs[i].Count + 1);
                                else
                                    pointOfSeri += gtv(cID);
                                // A seat that has already opened takes the pile whatever the
                                // points.
                                if (pointOfSeri >= RulesOfCanasta.instance.getMinPointToOpenHand(playerID) || GameCore.playerData_didOpenned[playerID])
                                {
                                    canOpenTileOnCorner = true;
                                    Debug.Log("CORNER TILE GET 8");
                                    // The corner card joins its group here. It enters the hand in
                                    // the canOpenTileOnCorner branch after the pull section, and
                                    // that flag also stops the deck draw.
                                    color_pairs[i].Add(cID);
                                    // Once either index 0 or 1 has opened, the bot takes the rest
                                    // of the pile (all but the top card, which the corner-card path
                                    // below adds) into empty hand slots, one card a slot.
                                    if (GameCore.playerData_didOpenned[0] || GameCore.playerData_didOpenned[1])
                                    {
                                        for (int cardP = GameManager.instance.droppedCardList.Count - 2; cardP >= 0; cardP--)
                                        {
                                            // Each pile card goes to the first free slot of the
                                            // 108. If no slot is free, the card stays on the pile.
                                            for (int ind = 0; ind < 108; ind++)
                                            {
                                                if (GameLogic.playerCards[playerID, ind] == -1)
                                                {
                                                    if (GameManager.instance.droppedCardList.Count > 0)
                                                    {
                                                        GameLogic.playerCards[playerID, ind] = GameManager.instance.droppedCardList[cardP].cardNum;
                                                        Debug.LogWarning("yerdeki diger kartları AI'a ver");
                                                        GameManager.instance.droppedCardList.Remove(GameManager.instance.droppedCardList[cardP]);
                                                    }
                                                    break;

                                                }
                                            }
                                        }

                                        // The pile images are animated in one call after the data
                                        // has moved. The taken cards enter only the hand array,
                                        // not OK_tiles or the groups, so the discard search
                                        // reaches them only through its hand-wide fallbacks.
                                        GameManager.instance.TweenFromCornerToTakeAll(playerID);
                                        // heldCount is only logged.
                                        int heldCount = 0;
                                        for (int m = 0; m < 108; m++)
                                        {
                                            if (GameLogic.playerCards[playerID, m] != -1)
                                            {
                                                heldCount++;
                                            }
                                        }
                                        Debug.Log("Card Count:" + heldCount);
                                    }
                                    else
                                    {
                                        // Before either seat 0 or seat 1 has opened, only the card
                                        // under the top one (index Count - 2) is taken, and only
                                        // when the pile holds at least two cards.
                                        if (GameManager.instance.droppedCardList.Count > 1)
                                        {
                                            int cardP = (GameManager.instance.droppedCardList.Count - 2);
                                            Debug.LogWarning("<color=red>BOT ATILAN KARTLARDAN BİRİNİ ALACAK.</color>");
                                            // The image is looked up at the same index among
                                            // thrownCardImgParent's children, which relies on that
                                            // child order following droppedCardList. The image
                                            // flies to the bot's hand anchor and is destroyed when
                                            // the tween completes.
                                            GameObject go = GameManager.instance.thrownCardImgParent.transform.GetChild(cardP).gameObject;
                                            switch (playerID)
                                            {
                                                case 1:
                                                    Sequence RTL_seq11 = DOTween.Sequence();
                                                    // The delay grows with the group index i. Integer
                                                    // Random.Range excludes its upper bound, so seat 1
                                                    // tilts by -90 to 89 degrees, seat 2 by 0 to 179,
                                                    // and seat 3 by a fixed 90.
                                                    RTL_seq11.Append(go.transform.DOMove(new Vector3(GameManager.instance.card_Img_AI_1.position.x, GameManager.instance.card_Img_AI_1.position.y, GameManager.instance.card_Img_AI_1.position.z), GameCore.playSpeedFromCornerToBot, false).SetDelay((i + 1) * 0.02f));
                                                    RTL_seq11.Join(go.transform.DORotate(new Vector3(0f, 0f, Random.Range(-90, 90)), 0.4f+(i*0.2f)));
                                                    RTL_seq11.OnComplete(() =>
                                                    {
                                                        GameManager.instance.DestroyCornerCard(go);
                                                    });
                                                    break;
                                                case 2:
                                                    Sequence RTL_seq12 = DOTween.Sequence();
                                                    RTL_seq12.Append(go.transform.DOMove(new Vector3(GameManager.instance.card_Img_AI_2.position.x, GameManager.instance.card_Img_AI_2.position.y, GameManager.instance.card_Img_AI_2.position.z), GameCore.playSpeedFromCornerToBot, false).SetDelay((i + 1) * 0.02f));
                                                    RTL_seq12.Join(go.transform.DORotate(new Vector3(0f, 0f, Random.Range(0, 180)), 0.4f+(i*0.2f)));
                                                    RTL_seq12.OnComplete(() =>
                                                    {
                                                        GameManager.instance.DestroyCornerCard(go);
                                                    });
                                                    break;
                                                case 3:
                                                    Sequence RTL_seq13 = DOTween.Sequence();
                                                    RTL_seq13.Append(go.transform.DOMove(new Vector3(GameManager.instance.card_Img_AI_3.position.x, GameManager.instance.card_Img_AI_3.position.y, GameManager.instance.card_Img_AI_3.position.z), GameCore.playSpeedFromCornerToBot, false).SetDelay((i + 1) * 0.02f));
                                                    RTL_seq13.Join(go.transform.DORotate(new Vector3(0f, 0f, 90), 0.4f+(i*0.2f)));
                                                    RTL_seq13.OnComplete(() =>
                                                    {
                                                        GameManager.instance.DestroyCornerCard(go);
                                                    });
                                                    break;
                                            }

                                            for (int m = 0; m < 108; m++)
                                            {

                                                if (GameLogic.playerCards[playerID, m] == -1)
                                                {
                                                    // Unlike the take-all path, this card is also added
                                                    // to OK_tiles, which makes it an early discard
                                                    // candidate.
                                                    GameLogic.playerCards[playerID, m] = GameManager.instance.droppedCardList[cardP].cardNum;
                                                    OK_tiles.Add(GameLogic.playerCards[playerID, m]);
                                                    GameManager.instance.droppedCardList.Remove(GameManager.instance.droppedCardList[cardP]);
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }

                }
            }
        }
        #endregion

        #region PULL CARD IF BOT CAN'T DO ANY ACTION
        cardCount = countTheCards(playerID);

        // Seats 1-3 draw only when they are not taking the pile. An empty deck before the draw
        // ends the turn through OnFinishAction(-1, ...) with no discard.
        if (playerID != 0 && canOpenTileOnCorner == false && canGetCardFromDeck)
        {
            if (GameLogic.getNumOfCardsInMainDeck() > 0)
            {
                int card = 0;
                // Cards 1 and 27 are passed to OnGetRedThree (with true for seat 2) and the loop
                // draws again, so the hand gets the next card instead. Running out mid-loop also
                // calls OnCardsFinished and returns.
                while (true)
                {
                    if (GameLogic.getNumOfCardsInMainDeck() <= 0)
                    {
                        GameManager.instance.OnCardsFinished();
                        GameManager.instance.OnFinishAction(-1, GameCore.playSpeedTurn);
                        return;

                    }
                    card = GameLogic.getCardFromMainDeck();
                    if (card == 1 || card == 27)
                    {
                        if (playerID == 2)
                        {
                            PullCardFromDeckScript.instance.OnGetRedThree(card, true);
                        }
                        else
                            PullCardFromDeckScript.instance.OnGetRedThree(card, false);
                    }
                    else
                        break;
                }
                // The drawn card takes the first empty slot; if no slot is free it is not stored
                // in the hand.
                for (int m = 0; m < 108; m++)
                {
                    if (GameLogic.playerCards[playerID, m] == -1)
                    {
                        GameLogic.playerCards[playerID, m] = card;
                        break;
                    }
                }
                GameManager.instance.flipCard_3.Play();

                GameManager.instance.CreateTweenForAIBotsPull(playerID);
                GameManager.instance.UpdateTotalDeckCardsOnStartOfGame();
                // The drawn card is sorted like the initial hand. A joker raises zeroCount and a
                // rank 0 or 1 card becomes loose. Any other card extends the group whose first
                // card has the same rank, or else becomes loose. Example: drawing 20 (rank 7) with
                // the group [7, 33] gives [7, 33, 20].
                if (card == 52)
                    zeroCount++;
                else if (card % 13 == 0 || card % 13 == 1)
                    OK_tiles.Add(card);
                else
                {
                    bool canAddColorPair = false;
                    for (int i = 0; i < color_pairs.Count; i++)
                    {

                        if (color_pairs[i][0] % 13 == card % 13)
                        {
                            color_pairs[i].Add(card);
                            canAddColorPair = true;
                            break;
                        }
                    }
                    if (!canAddColorPair)
                        OK_tiles.Add(card);
                }
            }
            else
            {
                GameManager.instance.OnFinishAction(-1, GameCore.playSpeedTurn);
                return;
            }
        }
        else if (canOpenTileOnCorner)
        {
            // The corner card, already added to its group above, goes into the first empty slot
            // and is animated from the pile.
            for (int m = 0; m < 108; m++)
            {
                if (GameLogic.playerCards[playerID, m] == -1)
                {
                    GameLogic.playerCards[playerID, m] = cID;
                    break;
                }
            }
            Debug.Log("GET TILE FROM CORNER->" + cID);
            GameManager.instance.TweenFromCorner(playerID);
        }
        #endregion

        #region GROUPING ZERO COUNT TILES

        // First joker round: each joker goes to the two-card group whose first card has the
        // highest gtv value, and a tie keeps the earlier group. The group then has three cards and
        // drops out of later searches. Example: with one joker and pairs worth 5 and 10, the pair
        // worth 10 becomes [x, x, 52].
        if (zeroCount > 0 && playerID != 0)
        {

            for (int m = zeroCount; m >= 1; m--)
            {
                int highestPoint = -1;
                int selectedMode = -1;
                int selectedIndex = 0;
                for (int i = 0; i < color_pairs.Count; i++)
                {
                    //normal colour set
                    if (color_pairs[i].Count == 2 && gtv(color_pairs[i][0]) > highestPoint)
                    {
                        highestPoint = gtv(color_pairs[i][0]);
                        selectedIndex = i;
                        selectedMode = 5;
                    }

                }

                // With no two-card group left, the joker stays in zeroCount for the next round.
                if (selectedMode == 5)
                {
                    zeroCount--;
                    color_pairs[selectedIndex].Add(52);
                }
            }
        }
        // Second round: leftover jokers go onto the 3-card group with the highest card value.
        if (zeroCount > 0 && playerID != 0)
        {
            for (int m = zeroCount; m >= 1; m--)
            {
                int highestPoint = -1;
                int selectedMode = -1;
                int selectedIndex = 0;
                if (zeroCount > 0)
                {
                    // The three-card groups include those filled in the first round, so a group
                    // can receive a second joker here.
                    for (int i = 0; i < color_pairs.Count; i++)
                    {
                        //normal colour set
                        if (color_pairs[i].Count == 3 && zeroCount > 0 && gtv(color_pairs[i][1]) > highestPoint)
                        {
                            highestPoint = gtv(color_pairs[i][1]);
                            selectedIndex = i;
                            selectedMode = 9;
                        }

                    }
                }


                if (selectedMode == 9)
                {
                    zeroCount--;
                    color_pairs[selectedIndex].Add(52);
                }
            }
        }

        // Loose rank-0 cards are attached, scanning from the end of both lists, to the last
        // two-card group that canAddJokerOr2 accepts. Their OK_tiles entry becomes -1 so later
        // steps skip it. A natural pair accepts, since it has 0 wild cards against 2 natural ones.
        if (playerID != 0)
        {
            for (int i = OK_tiles.Count - 1; i >= 0; i--)
            {
                if (OK_tiles[i] % 13 == 0)
                {
                    for (int k = color_pairs.Count - 1; k >= 0; k--)
                    {
                        if (color_pairs[k].Count == 2 && canAddJokerOr2(color_pairs[k]))
                        {
                            color_pairs[k].Add(OK_tiles[i]);
                            OK_tiles[i] = -1;
                            break;
                        }
                    }
                }
            }
        }
        #endregion

        #region ORGANISING WHOLE CARDS

        // Seat 0 only gets a display layout. Cards fill _upperRow until itemCount passes
        // middleRowItemOrder, then _middleRow. rowCounter never exceeds 1, so everything after the
        // switch stays in the middle row. Example: 14 cards give a threshold of 14 / 2 + 1 = 8.
        if (playerID == 0)
        {
            int middleRowItemOrder = (cardCount / 2) + 1;
            int itemCount = 0;
            int rowCounter = 0;
            // With six cards or fewer, the upper row is skipped entirely.
            if (cardCount <= 6)
                rowCounter = 1;

            _upperRow = new List<int>();
            _middleRow = new List<int>();

            // Placement order is jokers, loose rank-0 cards, groups of three or more, smaller
            // groups, then the other loose cards in rank order.
            if (zeroCount > 0)
            {
                for (int cZ = 1; cZ <= zeroCount; cZ++)
                {
                    itemCount++;
                    if (rowCounter == 0)
                        _upperRow.Add(52);
                    else
                        _middleRow.Add(52);
                }
            }

            for (int i = 0; i < OK_tiles.Count; i++)
            {

                if (OK_tiles[i] != -1)
                {
                    if (OK_tiles[i] % 13 == 0)
                    {
                        {
                            if (itemCount > middleRowItemOrder && rowCounter < 1)
                            {
                                itemCount = 0;
                                rowCounter++;
                            }
                        }
                        itemCount++;

                        if (rowCounter == 0)
                            _upperRow.Add(OK_tiles[i]);
                        else
                            _middleRow.Add(OK_tiles[i]);
                    }
                }
            }

            ///SORTING OK TILE LIST FOR EASY SEARCH
            int _lengthSort = OK_tiles.Count;
            // Bubble sort of the loose tiles by getNumber, in ascending rank. Entries of -1 and
            // jokers have getNumber -1 and move to the front. Only the last loop reads the sorted
            // order.
            for (int i = 1; i < _lengthSort; ++i)
            {
                for (int j = 0; j < (_lengthSort) - i; ++j)
                {
                    if (getNumber(OK_tiles[j]) > getNumber(OK_tiles[j + 1]))
                    {
                        int sayi = OK_tiles[j];
                        OK_tiles[j] = OK_tiles[j + 1];
                        OK_tiles[j + 1] = sayi;

                    }
                }
            }


            for (int i = 0; i < color_pairs.Count; i++)
            {

                if (color_pairs[i].Count > 2)
                {
                    // A whole group moves to the middle row when it would push the upper row past
                    // the threshold, unless the upper row is still empty. The per-card check below
                    // can still switch rows partway through a group.
                    if ((itemCount + color_pairs[i].Count) > middleRowItemOrder && rowCounter != 1 && itemCount != 0)
                    {
                        itemCount = 0;
                        rowCounter++;
                    }

                    // A group that starts with a joker is reversed in place, for example [52, 7,
                    // 20] becomes [20, 7, 52].
                    if (color_pairs[i][0] == 52)
                    {
                        List<int> reversedGroup = new List<int>();
                        for (int si = color_pairs[i].Count - 1; si >= 0; si--)
                        {
                            reversedGroup.Add(color_pairs[i][si]);

                        }
                        for (int d = 0; d < color_pairs[i].Count; d++)
                        {
                            color_pairs[i][d] = reversedGroup[d];
                        }
                    }
                    for (int pairItemCounter = 0; pairItemCounter < color_pairs[i].Count; pairItemCounter++)
                    {
                        if ((itemCount) > middleRowItemOrder && rowCounter < 1 && itemCount != 0)
                        {
                            itemCount = 0;
                            rowCounter++;
                        }
                        itemCount++;
                        if (rowCounter==0)
                          {
                            _upperRow.Add(color_pairs[i][pairItemCounter]);
                         }
                        else
                        {
                            _middleRow.Add(color_pairs[i][pairItemCounter]);
                        }

                    }
                }
            }

            // Groups of one or two cards come next. They use the same whole-group row check but
            // have no per-card switch.
            for (int i = 0; i < color_pairs.Count; i++)
            {

                if (color_pairs[i].Count < 3)
                {
                    if ((itemCount + color_pairs[i].Count) > middleRowItemOrder && rowCounter != 1 && itemCount != 0)
                    {
                        itemCount = 0;
                        rowCounter++;
                    }

                    for (int pairItemCounter = 0; pairItemCounter < color_pairs[i].Count; pairItemCounter++)
                    {
                        itemCount++;
                        if (rowCounter == 0)
                            _upperRow.Add(color_pairs[i][pairItemCounter]);
                        else
                            _middleRow.Add(color_pairs[i][pairItemCounter]);
                    }
                }
            }

            // The remaining natural loose cards, now in rank order, close the layout. The return
            // keeps seat 0 out of all bot actions below.
            for (int i = 0; i < OK_tiles.Count; i++)
            {

                if (OK_tiles[i] != -1)
                {
                    if (OK_tiles[i] % 13 != 0)
                    {
                        {
                            if (itemCount > middleRowItemOrder && rowCounter < 1)
                            {
                                itemCount = 0;
                                rowCounter++;
                            }
                        }
                        itemCount++;

                        if (rowCounter == 0)
                            _upperRow.Add(OK_tiles[i]);
                        else
                            _middleRow.Add(OK_tiles[i]);
                    }


                }
            }
            return;
        }
        #endregion

        #region GETS ACTION TIME
        // Accumulates animation delays; each laid meld adds playSpeedOpenHand.
        float localOrder = GameCore.playSpeedFromCornerToBot;
        bool handAction = true;
        _pairs = setPairs(color_pairs);
        if (_pairs.Count > 0)
        {

            int pointOfSeri = calculateSeriPlayerPoint();

            // Total number of cards in all melds of three or more.
            int seriTileCounts = 0;
            for (int n = 0; n < _pairs.Count; n++)
            {
                seriTileCounts += _pairs[n].Count;
            }
            if (seriTileCounts + 2 >= cardCount && RulesOfCanasta.instance.hasPlayerCanasta(playerID) == false)
            {
                bool privilegedSeri = false;
                for (int n = 0; n < _pairs.Count; n++)
                {
                    if (_pairs[n].Count >= RulesOfCanasta.instance.minCardStackNeededForCanasta)
                    {
                        privilegedSeri = true;
                        break;
                    }
                }
                if (privilegedSeri)
                    handAction = true;
            }
            // An unopened seat lays nothing when its melds are worth less than
            // getMinPointToOpenHand.
            if (pointOfSeri < RulesOfCanasta.instance.getMinPointToOpenHand(playerID) && GameCore.playerData_didOpenned[playerID] == false)
            {
                handAction = false;
            }
            if (handAction)
            {
                // Both halves of this test reduce to seriTileCounts < cardCount, so melds are laid
                // only when at least one card stays in hand.
                if ((seriTileCounts < cardCount && GameCore.playerData_didOpenned[playerID] == true) || (seriTileCounts < cardCount && GameCore.playerData_didOpenned[playerID] == false))
                {
                    localOrder += _pairs.Count * GameCore.playSpeedOpenHand;
                    // Opening sets the flag for both seats of a side: 1 and 3 together, or 0 and 2
                    // together along with GameManager's two hand-opened flags.
                    if (GameCore.playerData_didOpenned[playerID] == false)
                    {
                        if (playerID == 1 || playerID == 3)
                        {
                            GameCore.playerData_didOpenned[1] = true;
                            GameCore.playerData_didOpenned[3] = true;
                        }
                        else
                        {
                            GameCore.playerData_didOpenned[0] = true;
                            GameCore.playerData_didOpenned[2] = true;
                            GameManager.instance.isPlayerOpenedHand = true;
                            GameManager.instance.isMyMateOpenedHand = true;
                        }
                        GameCore.IS_OPENNED_AND_FINISHED = true;
                        string botName = GameManager.instance.AI_1_Name.text;
                        // Seat 2 adds its meld points to totalPointsThisTurn and the ourTeam
                        // label. Seats 1 and 3 add theirs to AIPointsThisTurn and the opponent
                        // label. Each label shows the points plus that side's redThreeBonus value.
                        if (playerID == 2)
                        {
                            botName = GameManager.instance.AI_2_Name.text;
                            GameCore.totalPointsThisTurn += pointOfSeri;
                            AINameGenerator.instance.ourTeamText.text = AINameGenerator.instance.fullOurTeamText + "(" + (GameCore.totalPointsThisTurn + GameCore.redThreeBonus) + ")";
                        }
                        else if (playerID == 1)
                        {
                            botName = GameManager.instance.AI_1_Name.text;
                            GameCore.AIPointsThisTurn += pointOfSeri;
                            AINameGenerator.instance.opponentTeamText.text = AINameGenerator.instance.fullOpponentTeamText + "(" + (GameCore.AIPointsThisTurn + GameCore.redThreeBonusOpponent) + ")";
                        }
                        else if (playerID == 3)
                        {
                            botName = GameManager.instance.AI_3_Name.text;
                            GameCore.AIPointsThisTurn += pointOfSeri;
                            AINameGenerator.instance.opponentTeamText.text = AINameGenerator.instance.fullOpponentTeamText + "(" + (GameCore.AIPointsThisTurn + GameCore.redThreeBonusOpponent) + ")";
                        }
                        // The first text is kept for any language other than English, German or
                        // Spanish.
                        string text = botName + " " + pointOfSeri + " puanlık seri açıyor!";
                        switch (LanguageManager.instance.selectedLanguage)
                        {
                            case LanguageManager.Languages.English:
                                text = botName + " opens a series of " + pointOfSeri + " points!";
                                break;
                            case LanguageManager.Languages.German:
                                text = botName + " öffnet eine reihe von " + pointOfSeri + " punkten!";
                                break;
                            case LanguageManager.Languages.Spanish:
                                text = botName + " abre una serie de " + pointOfSeri + " puntos!";
                                break;
                            default:
                                break;
                        }
                        GameManager.instance.SetWarning(text);
                    }
                    else
                    {
                        // A seat that has already opened adds its points without an announcement.
                        if (playerID == 2)
                        {
                            GameCore.totalPointsThisTurn += pointOfSeri;
                            AINameGenerator.instance.ourTeamText.text = AINameGenerator.instance.fullOurTeamText + "(" + (GameCore.totalPointsThisTurn + GameCore.redThreeBonus) + ")";
                        }
                        else if (playerID == 1 || playerID == 3)
                        {
                            GameCore.AIPointsThisTurn += pointOfSeri;
                            AINameGenerator.instance.opponentTeamText.text = AINameGenerator.instance.fullOpponentTeamText + "(" + (GameCore.AIPointsThisTurn + GameCore.redThreeBonusOpponent) + ")";
                        }
                    }
                    for (int i = 0; i < _pairs.Count; i++)
                    {
                        // Keeps the last meld in hand when laying it would leave fewer than two
                        // cards (its size + 1 >= cards left), the seat has no canasta, and the
                        // meld is shorter than a canasta. Example: with 5 cards left and a 4-card
                        // last meld, 4 + 1 >= 5, so the meld is held back. cardCount drops as
                        // earlier melds are laid.
                        bool heldBack = i == _pairs.Count - 1 && _pairs[i].Count + 1 >= cardCount && RulesOfCanasta.instance.hasPlayerCanasta(playerID) == false && _pairs[i].Count < RulesOfCanasta.instance.minCardStackNeededForCanasta;

                        MiddleCardSet _set = new MiddleCardSet(_pairs[i], 1, true);

                        // A meld whose first card singleBotTileIsCheck accepts is not laid as a
                        // new set; its cards are added one by one to existing table melds through
                        // isleCard.
                        if (!heldBack && !GamePlayHelper.singleBotTileIsCheck(_set.cardNumbers[0], playerID))
                        {
                            Debug.LogWarning("pairs[" + i + "]:" + _set.cardNumbers[0]);
                            GameManager.instance.CardSetsToMiddle(_set, playerID, i * GameCore.playSpeedOpenHand + GameCore.playSpeedFromCornerToBot);
                        }
                        else
                        {
                            // Counted above with the other melds: a held-back meld is not laid, and
                            // isleCard counts each card it lays.
                            int pointOfSet = GamePlayHelper.sumSeriPoint(_set.cardNumbers, _pairs_type[i], true);
                            if (playerID == 2) GameCore.totalPointsThisTurn -= pointOfSet; else GameCore.AIPointsThisTurn -= pointOfSet;
                            AINameGenerator.instance.ourTeamText.text = AINameGenerator.instance.fullOurTeamText + "(" + (GameCore.totalPointsThisTurn + GameCore.redThreeBonus) + ")";
                            AINameGenerator.instance.opponentTeamText.text = AINameGenerator.instance.fullOpponentTeamText + "(" + (GameCore.AIPointsThisTurn + GameCore.redThreeBonusOpponent) + ")";
                            if (heldBack) continue;
                            float localOrder2 = i * GameCore.playSpeedOpenHand + GameCore.playSpeedFromCornerToBot;
                            for (int f = 0; f < _set.cardNumbers.Count; f++)
                            {
                                GamePlayHelper.isleCard(_set.cardNumbers[f], playerID, true, -1, localOrder2);
                            }

                        }
                        // After each laid meld, the local count drops by the meld's size and one
                        // hand slot per card id is cleared. A held-back meld skips all of this
                        // through the continue above.
                        GameManager.instance.PlayBotOpenSound(0.8f, playerID, i);

                        cardCount -= _pairs[i].Count;
                        disableValidPairsTiles(_pairs[i], playerID);
                    }
                    Debug.Log("_pairs.count->" + _pairs.Count);
                    cardCount = countTheCards(playerID);
                    handOpened = true;
                }
            }
        }
        else
        {
            handAction = false;
        }

        cardCount = countTheCards(playerID);
        float pointSeriLocalOrder = localOrder;
        if (playerID == 1)
            Debug.Log("TILE_COUNT->" + cardCount);
        // An opened seat then lays off every card singleBotTileIsCheck accepts, while keeping at
        // least one card (cardCount > 1) for the discard.
        if (GameCore.playerData_didOpenned[playerID] == true)
        {
            ///Simple case first
            //mevcut kartları olabildiğince atmaya çalış
            for (int i = 0; i < 108; i++)
            {

                if (cardCount > 1 && GameLogic.playerCards[playerID, i] != -1)
                {
                    Debug.Log("Check card-> " + GameLogic.playerCards[playerID, i]);
                    if (GameLogic.playerCards[playerID, i] == 52 || GameLogic.playerCards[playerID, i] % 13 == 0)
                    {
                        // Wild cards (joker or rank 0) are held while more than five cards remain,
                        // unless the seat has no canasta and canPlayerMakeCanasta accepts the
                        // card. Example: with 7 cards, a wild card that fails that check is
                        // skipped; with 5 or fewer it may be laid.
                        int tileCountBorderForShutdown = 5; 
                        if (RulesOfCanasta.instance.hasPlayerCanasta(playerID)==false && RulesOfCanasta.instance.canPlayerMakeCanasta(GameLogic.playerCards[playerID, i],playerID))
                        {
                        }
                        else
                        {
                            if (cardCount > tileCountBorderForShutdown)
                                continue;
                        }
                       
                    }
                    if (GamePlayHelper.singleBotTileIsCheck(GameLogic.playerCards[playerID, i], playerID) == true)
                    {
                        // With two cards left, seat 2 does not lay the card. It records goOutCard
                        // and starts the go-out wait, and the turn ends here without a discard.
                        if (cardCount == 2 && playerID == 2)
                        {
                            if (handOpened)
                                GameManager.instance.UpdateMiddleCardPosition(playerID);
                            GameManager.instance.goOutCard = GameLogic.playerCards[playerID, i];
                            GameManager.instance.ActivateWaitTimeForMayIGoOut(pointSeriLocalOrder + GameCore.playSpeedOpenHand);
                            return;
                        }
                        else
                        {
                            handOpened = true;
                            pointSeriLocalOrder += GameCore.playSpeedOpenHand;
                            Debug.Log("ISLE CARD-> " + GameLogic.playerCards[playerID, i]);

                            if (GameLogic.playerCards[playerID, i] == 52 || GameLogic.playerCards[playerID, i] % 13 == 0)
                            {
                                // A wild card goes onto the table meld with the most cards, or, when
                                // that meld refuses it, onto the first that takes it; a natural card
                                // goes to its own rank's meld.
                                if (!GamePlayHelper.isleCard(GameLogic.playerCards[playerID, i], playerID, true,GamePlayHelper.getPerWithMaxNumOfCards(playerID), pointSeriLocalOrder))
                                    GamePlayHelper.isleCard(GameLogic.playerCards[playerID, i], playerID, true,-1,pointSeriLocalOrder);
                            }
                            else
                                GamePlayHelper.isleCard(GameLogic.playerCards[playerID, i], playerID, true,-1,pointSeriLocalOrder);

                            // disableTile clears the first slot that holds this id, which can be a
                            // slot other than i. cardCount is then recounted from the array.
                            disableTile(playerID, GameLogic.playerCards[playerID, i]);
                            cardCount = countTheCards(playerID);
                        }
                       
                    }

                }
            }
        }
        if (handOpened)
            GameManager.instance.UpdateMiddleCardPosition(playerID);
        cardCount = countTheCards(playerID);

        #endregion

        #region ORGANISE HAND FOR THROW 

        bool next = true;

        bool needWildTile = false;
        List<int> WillUsedTiles = new List<int>();
        // Discard priority 1: loose natural cards (not the joker, not rank 0) that cannot be laid
        // off and are still in hand. findThrowTile then picks one of them.
        for (int i = 0; i < OK_tiles.Count; i++)
        {
            if (OK_tiles[i] != -1)
            {
                if (OK_tiles[i] != 52)
                {
                    if (GamePlayHelper.singleBotTileIsCheck(OK_tiles[i], playerID) == false)
                    {
                        if (isTileOnBot(OK_tiles[i], playerID))
                        {
                            if (OK_tiles[i] % 13 != 0)
                            {
                                WillUsedTiles.Add(OK_tiles[i]);
                                TILE_WILL_THROW = OK_tiles[i];
                                next = false;
                            }
                        }
                    }
                }
            }

        }
        if (WillUsedTiles.Count > 0)
        {
            TILE_WILL_THROW = findThrowTile(WillUsedTiles, playerID);
        }
       
        bool wildInHand = false;
        int wildNumber = 0;
        // Priority 2 runs only when priority 1 found nothing and uses the cards of groups smaller
        // than three that cannot be laid off. For a group of three or more, when the pile holds
        // more than one card of that group's rank, the last wildCardNumbers card found in hand is
        // noted.
        if (next == true)
        {
            for (int m = 0; m < color_pairs.Count; m++)
            {

                if (color_pairs[m].Count < 3)
                {
                    for (int t = 0; t < color_pairs[m].Count; t++)
                    {
                        if (color_pairs[m][t] != -1)
                        {
                            if (GamePlayHelper.singleBotTileIsCheck(color_pairs[m][t], playerID) == false)
                            {
                                if (isTileOnBot(color_pairs[m][t], playerID))
                                {
                                    TILE_WILL_THROW = color_pairs[m][t];
                                    WillUsedTiles.Add(TILE_WILL_THROW);
                                    next = false;
                                }
                            }
                        }

                    }
                }
                else
                {
                    int id = color_pairs[m][0];
                    int number = id % 13;
                    int matchs = 0;
                    foreach (Card card in GameManager.instance.droppedCardList)
                    {
                        if (card.cardNum % 13 == number)
                        {
                            matchs++;
                        }
                    }

                    if (matchs > 1)
                    {
                        for (int i = 0; i < 108; i++)
                        {
                            if (GameLogic.playerCards[playerID, i] != -1)
                            {
                                if (RulesOfCanasta.instance.wildCardNumbers.Contains(GameLogic.playerCards[playerID, i]))
                                {
                                    wildInHand = true;
                                    wildNumber = GameLogic.playerCards[playerID, i];
                                }
                            }
                        }
                    }
                }

            }
            if (WillUsedTiles.Count > 0)
            {
                TILE_WILL_THROW = findThrowTile(WillUsedTiles, playerID);
            }
        }

        // A wild card noted above replaces the chosen discard, unless that discard is already in
        // wildCardNumbers.
        if (RulesOfCanasta.instance.wildCardNumbers.Contains(TILE_WILL_THROW) == false && wildInHand == true)
        {
            TILE_WILL_THROW = wildNumber;
            wildInHand = false;
            next = false;
        }


        // Priority 3 is any group card that cannot be laid off, priority 4 any hand card that
        // cannot be laid off, and priority 5 any hand card at all. Each level runs only when the
        // earlier ones found nothing.
        if (next == true)
        {
            for (int i = 0; i < color_pairs.Count; i++)
            {
                for (int j = 0; j < color_pairs[i].Count; j++)
                {
                    if (color_pairs[i][j] != -1)
                    {
                        if (GamePlayHelper.singleBotTileIsCheck(color_pairs[i][j], playerID) == false)
                        {
                            if (isTileOnBot(color_pairs[i][j], playerID))
                            {
                                TILE_WILL_THROW = color_pairs[i][j];
                                WillUsedTiles.Add(TILE_WILL_THROW);
                                next = false;
                            }
                        }
                    }
                }
            }
            if (WillUsedTiles.Count > 0)
            {
                TILE_WILL_THROW = findThrowTile(WillUsedTiles, playerID);
            }
        }
        if (next == true)
        {
            for (int i = 0; i < 108; i++)
            {
                if (GameLogic.playerCards[playerID, i] != -1)
                {
                    if (GamePlayHelper.singleBotTileIsCheck(GameLogic.playerCards[playerID, i], playerID) == false)
                    {
                        TILE_WILL_THROW = GameLogic.playerCards[playerID, i];
                        WillUsedTiles.Add(TILE_WILL_THROW);
                        next = false;
                    }
                }
            }
            if (WillUsedTiles.Count > 0)
            {
                TILE_WILL_THROW = findThrowTile(WillUsedTiles, playerID);
            }
        }
        if (next == true)
        {
            for (int i = 0; i < 108; i++)
            {
                if (GameLogic.playerCards[playerID, i] != -1)
                {
                    TILE_WILL_THROW = GameLogic.playerCards[playerID, i];
                    WillUsedTiles.Add(TILE_WILL_THROW);
                    next = false;
                }
            }
            if (WillUsedTiles.Count > 0)
            {
                TILE_WILL_THROW = findThrowTile(WillUsedTiles, playerID);
            }
        }

        // When every search fails, as with an empty hand, the discard falls back to id 0 and an
        // error is logged.
        if (next == true)
        {
            TILE_WILL_THROW = 0;
            Debug.LogError("THE CARD WILL BE THROWN COULDNT FOUND");
        }
		// If the choice is still -1, the first natural card in hand is used, then any card at all.
		if (TILE_WILL_THROW == -1)
		{
			for (int i = 0; i < 108; i++)
			{
				if (GameLogic.playerCards[playerID, i] != 52 && GameLogic.playerCards[playerID, i] != -1 && GameLogic.playerCards[playerID, i] % 13 != 0)
				{
					TILE_WILL_THROW = GameLogic.playerCards[playerID,i];
					break;
				}
			}
		}
		if(TILE_WILL_THROW==-1)
			for (int i = 0; i < 108; i++)
			{
				if (GameLogic.playerCards[playerID, i] != -1)
				{
					TILE_WILL_THROW = GameLogic.playerCards[playerID, i];
					break;
				}
			}
        // The throw is scheduled after all lay animations through pointSeriLocalOrder.
        throwCardAnim(playerID, pointSeriLocalOrder);
        #endregion ORGANISE HAND FOR THROW
    }
    #endregion

    #region FIND WHICH CARD TO THROW
    /// <summary>
    /// Removes one copy of TILE_WILL_THROW from the hand, appends it to droppedCardList, and builds
    /// its image under thrownCardImgParent, animated with a delay of BOT_LOCAL_ORDER +
    /// playSpeedTurn. If the hand is empty after the throw, OnFinishAction is also scheduled for
    /// this seat and the throw tween gets false. Otherwise IS_OPENNED_AND_FINISHED is reset and the
    /// tween gets true.
    /// </summary>
    public static void throwCardAnim(int playerID,float BOT_LOCAL_ORDER)
    {
        disableTile(playerID, TILE_WILL_THROW);
        int cardCount = countTheCards(playerID);
        bool is_ZeroCard_Thrown = false;
        // Rank-0 cards and the joker are flagged as a wild throw for the tween.
        if (TILE_WILL_THROW % 13 == 0 || TILE_WILL_THROW == 52)
        {
            is_ZeroCard_Thrown = true;
        }
        Card card = new Card(TILE_WILL_THROW);
        GameManager.instance.droppedCardList.Add(card);

        #region sprite attaching to dump in middle of the table
        GameObject droppedCard = new GameObject("DropCard_");
        CardNumberHolder numberHolder = droppedCard.AddComponent<CardNumberHolder>();
        numberHolder.numberOfCard = TILE_WILL_THROW;
        droppedCard.AddComponent<Image>();
        droppedCard.transform.SetParent(GameManager.instance.thrownCardImgParent.transform, false);
		GameManager.instance.MarkCardsForDye(droppedCard);
		// The image gets a random tilt of -11 to 10 degrees.
		droppedCard.transform.DORotate(new Vector3(0f, 0f, Random.Range(-11, 11)),0.01f);
        Image cardImage = droppedCard.GetComponent<Image>();
        cardImage.raycastTarget = false;
        // The sprite is found by matching its name to card.cardFileName; with no match, the Image
        // has no sprite.
        foreach (Sprite item in AllCardsHolder.instance.cards_spriteSheet)
        {
            if (item.name == card.cardFileName)
            {
                cardImage.sprite = item;
                break;
            }
        }


        cardImage.SetNativeSize();
        droppedCard.GetComponent<RectTransform>().localScale = new Vector3(0.6f, 0.6f, 0.6f);
        cardImage.color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);



        #endregion

        if (cardCount <= 0)
        {
            GameManager.instance.OnFinishAction(playerID, BOT_LOCAL_ORDER + GameCore.playSpeedTurn);
            GameManager.instance.CreateTweenForBotThrow(playerID, droppedCard, BOT_LOCAL_ORDER + GameCore.playSpeedTurn, false,is_ZeroCard_Thrown);
        }
        else
        {
            GameCore.IS_OPENNED_AND_FINISHED = false;
            GameManager.instance.CreateTweenForBotThrow(playerID, droppedCard, BOT_LOCAL_ORDER + GameCore.playSpeedTurn, true, is_ZeroCard_Thrown);

        }
    }
    

    /// <summary>
    /// Requires a non-empty list; BotAI calls it only when its candidate list has entries. The
    /// first rank-1 card is returned at once. Otherwise the joker counts as 999 and other cards by
    /// gtv: an opened seat picks the highest value, an unopened seat the lowest, and a tie keeps
    /// the earlier entry. Example: values [5, 10, 20] give 20 when opened and 5 when not.
    /// </summary>
    public static int findThrowTile(List<int> OK_tiles, int playerID)
    {
        for (int i = 0; i < OK_tiles.Count; i++)
        {
            if (OK_tiles[i] % 13 == 1)
                return OK_tiles[i];
        }

        int biggestElement = OK_tiles[0];
        int highestPointBefore = gtv(OK_tiles[0]);

        if (biggestElement == 52)
            highestPointBefore = 999;
        for (int i = 0; i < OK_tiles.Count; i++)
        {
            int highestPointAfter = gtv(OK_tiles[i]);
            if (OK_tiles[i] == 52)
                highestPointAfter = 999;
            {
                if (GameCore.playerData_didOpenned[playerID])
                {
                    if (highestPointAfter > highestPointBefore)
                    {
                        highestPointBefore = highestPointAfter;
                        biggestElement = OK_tiles[i];
                    }
                }
                else
                {
                    if (highestPointAfter < highestPointBefore)
                    {
                        highestPointBefore = highestPointAfter;
                        biggestElement = OK_tiles[i];
                    }
                }
            }
        }

        return biggestElement;
    }



    /// <summary>
    /// Clears one hand slot per list entry, so an id listed twice clears two slots.
    /// </summary>
    public static void disableValidPairsTiles(List<int> pairs,int player)
    {
        for (int i = 0; i < pairs.Count; i++)
        {
            disableTile(player, pairs[i]);
        }
    }

    /// <summary>
    /// Clears only the first slot that holds t_id; an id not in the hand changes nothing.
    /// </summary>
    public static void disableTile(int player,int t_id)
    {
        for (int k = 0; k < 108; k++)
        {
            if (GameLogic.playerCards[player, k] == t_id)
            {
                GameLogic.playerCards[player, k] = -1;
                break;
            }
        }
    }
    /// <summary>
    /// Logs each inner list on its own line through PrintList, with entries separated by tabs.
    /// </summary>
    public static void DebugList(List<List<int>> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            PrintList(list[i]);
        }
    }

    public static void PrintList(List<int> list)
    {
        string debug = string.Empty;
        for (int i = 0; i < list.Count; i++)
        {
            debug += list[i] + "\t";
        }
        Debug.Log(debug);
    }

    /// <summary>
    /// Returns copies of every group with three or more cards, leaving the input unchanged, and
    /// rebuilds _pairs_type with one entry per copy. Smaller groups are dropped, so indexes in the
    /// result do not match those in color_pairs.
    /// </summary>
    public static List<List<int>> setPairs(List<List<int>> color_pairs)
    {

        //C# List Copy By Value
        List<List<int>> copies = new List<List<int>>();
        _pairs_type = new List<int>();

        for (int i = 0; i < color_pairs.Count; i++)
        {
            if (color_pairs[i].Count >= 3)
            {
                _pairs_type.Add(1);
                List<int> copy = new List<int>();
                for (int k = 0; k < color_pairs[i].Count; k++)
                {
                    copy.Add(color_pairs[i][k]);
                }
                copies.Add(copy);
            }
        }

        return copies;
    }


    /// <summary>
    /// Returns an ascending sorted copy; the input list is not changed.
    /// </summary>
    public static List<int> copyBotTiles(List<int> _cardList)
    {
        List<int> t = new List<int>();

        for (int i = 0; i < _cardList.Count; i++)
        {
            t.Add(_cardList[i]);
        }
        t.Sort();
        return t;
    }
    /// <summary>
    /// Returns an unsorted copy of the list.
    /// </summary>
    public static List<int> copyPlayerTiles(List<int> _cardList)
    {
        List<int> t = new List<int>();

        for (int i = 0; i < _cardList.Count; i++)
        {
            t.Add(_cardList[i]);
        }
        return t;
    }

    /// <summary>
    /// Pairs neighbouring entries that are equal or where either is the joker 52, then marks the
    /// second entry -1 so it is not reused. Example: [3, 3, 3, 52] gives (3, 3) and then (3, 52).
    /// Only neighbours are compared, so sorted input such as the output of copyBotTiles finds all
    /// equal pairs.
    /// </summary>
    public static List<List<int>> getCiftPairs(List<int> _bot_tiles)
    {
        List<List<int>> _validPairs = new List<List<int>>();
        List<int> t = new List<int>();
        for (int i = 0; i < _bot_tiles.Count; i++)
        {
            t.Add(_bot_tiles[i]);
        }
        for (int i = 0; i <= (t.Count - 2); i++)
        {
            if (t[i] != -1)
                if (t[i + 1] != -1)
                {
                    if ((t[i] == t[i + 1] || t[i] == 52 || t[i + 1] == 52))
                    {
                        List<int> _validPair = new List<int>();
                        _validPair.Add(t[i]);
                        _validPair.Add(t[i + 1]);
                        _validPairs.Add(_validPair);
                        t[i + 1] = -1;
                    }
                }
        }
        return _validPairs;
    }
    /// <summary>
    /// Pairs entries the same way as getCiftPairs, and also appends to GamePlayHelper.cardSPairPos
    /// the index of each pair's first card, without clearing that list first.
    /// </summary>
    public static List<List<int>> getCiftPairsPlayer(List<int> _bot_tiles)
    {
        List<List<int>> _validPairs = new List<List<int>>();
        List<int> t = new List<int>();
        for (int i = 0; i < _bot_tiles.Count; i++)
        {
            t.Add(_bot_tiles[i]);
        }
        for (int i = 0; i <= (t.Count - 2); i++)
        {
            if (t[i] != -1)
                if (t[i + 1] != -1)
                {
                    if ((t[i] == t[i + 1] || t[i] == 52 || t[i + 1] == 52))
                    {
                        List<int> _validPair = new List<int>();
                        _validPair.Add(t[i]);
                        _validPair.Add(t[i + 1]);
                        _validPairs.Add(_validPair);
                        t[i + 1] = -1;
                        GamePlayHelper.cardSPairPos.Add(i);
                    }
                }
        }

        return _validPairs;
    }
    /// <summary>
    /// Sums sumSeriPoint over _pairs, using the type at the same index in _pairs_type. Each group
    /// is copied first, so sumSeriPoint receives a separate list.
    /// </summary>
    public static int calculateSeriPlayerPoint()
    {
        int _pointSeri = 0;
        for (int i = 0; i < _pairs.Count; i++)
        {
            List<int> temp = new List<int>();
            for (int j = 0; j < _pairs[i].Count; j++)
            {
                temp.Add(_pairs[i][j]);
            }
            _pointSeri += GamePlayHelper.sumSeriPoint(temp, _pairs_type[i], true);
        }
        return _pointSeri;
    }

    public static int gtv(int _v)
    {
        return GamePlayHelper.getCardValue(_v);
    }

    /// <summary>
    /// Suit index id / 13: 0-3 for ids 0-51, 4 for the joker 52, and -1 for negative ids.
    /// </summary>
    public static int getSuit(int _v)
    {
        if (_v < 0)
            return -1;
        return _v / 13;
    }

    /// <summary>
    /// Rank id % 13, with -1 for the joker and for negative ids, so both sort before rank 0.
    /// </summary>
    public static int getNumber(int _v)
    {
        if (_v < 0) return -1;
        if (_v == 52) return -1;
        return _v % 13;

    }
    #endregion
    #region HELPER METHODS

    /// <summary>
    /// Counts the occupied slots (not -1) among the seat's 108.
    /// </summary>
    public static int countTheCards(int playerID)
    {
        int card_count = 0;
        for (int i = 0; i < 108; i++)
        {
            int t_id = GameLogic.playerCards[playerID, i];

            if (t_id != -1)
            {
                card_count++;
            }
        }
        return card_count;
    }
    /// <summary>
    /// Gives the same count as countTheCards.
    /// </summary>
    public static int countTheCards2(int playerID)
    {
        int card_count = 0;
        for (int i = 0; i < 108; i++)
        {
            int t_id = GameLogic.playerCards[playerID, i];

            if (t_id != -1)
            {
                card_count++;
            }
        }
        return card_count;
    }

    /// <summary>
    /// Linear search of the seat's 108 slots for t_id.
    /// </summary>
    public static bool isTileOnBot(int t_id, int playerID)
    {
        for (int i = 0; i < 108; i++)
        {
            int _id = GameLogic.playerCards[playerID, i];

            if (_id == t_id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sum of gtv over every card still held.
    /// </summary>
    public static int getPunishmentPoint(int playerID)
    {
        int punishmentPoint = 0;
        for (int i = 0; i < 108; i++)
        {
            int t_id = GameLogic.playerCards[playerID, i];

            if (t_id != -1)
            {
                punishmentPoint += gtv(t_id);
            }
        }
        
        return punishmentPoint;
    }

    /// <summary>
    /// Accepts only when wild cards (joker or rank 0) are fewer than natural cards. Example: [7,
    /// 20] gives 0 &lt; 2, so true; [7, 52] gives 1 &gt;= 1, so false; [7, 20, 52] gives 1 &lt; 2,
    /// so true.
    /// </summary>
    public static bool canAddJokerOr2(List<int> colorSet)
    {
        int zeroCount = 0;
        int notZeroCount = 0;
        for (int i = 0; i < colorSet.Count; i++)
        {
            if (colorSet[i] == 52 || colorSet[i] % 13 == 0)
            {
                zeroCount++;
            }
            else
                notZeroCount++;

        }
        {
            if (zeroCount >= notZeroCount)
            {
                return false;
            }
        }

        return true;
    }
    #endregion
}
