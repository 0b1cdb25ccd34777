/*
 * Lays out each team's melded small cards, lets the local player add hand or discard cards onto a
 * meld, and detects and scores canastas. It also adds a joker to the hand, removes cards from the
 * hand, and handles settings for game length, handedness, the ad button and frame rate. PlayerIsle
 * drives the play path: it calls isleCard for each queued card, then DeleteCardFromPlayersList,
 * then the canasta check, then UpdateMiddleCardPosition(0), then WritePunishmentPoints. Turn
 * phases are switched through GameCore.canPullCard and GameCore.canThrowCard. isTweenCompleted
 * connects a layout move to the OnLastGoChange reskin, and choices are saved in PlayerPrefs under
 * "GameLenght" and "HandOfPlayer".
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.Collections;
using System.Linq;
using UniversalConst;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Kartları midlle small cards parent altında x ser etler.playerIDye göre
    /// </summary>
    /// <param name="playerID">Team 1 0-2/Team 2 1-3</param>
    public void UpdateMiddleCardPosition(int playerID)
    {
        // Picks the team's meld list. Players 0 and 2 get a new outer list copied from
        // middleSmallCardObjects, though the inner card lists are still shared. Players 1 and 3
        // use middleSmallCardObjects2 itself.
        List<List<GameObject>> refMiddleSmallCardObjects;
        if (playerID == 0 || playerID == 2)
        {
            refMiddleSmallCardObjects = new List<List<GameObject>>(middleSmallCardObjects);
        }
        else
        {
            refMiddleSmallCardObjects = middleSmallCardObjects2;
        }
        // x counts columns in small-card widths and y counts rows. x starts at -1 so the first
        // card's step puts it in column 0, drawn half a card width from the parent's origin.
        float x = -1;
        int y = 0;
        int MAX_CARD_IN_ONE_LINE = 5;

        // Each inner list is one meld, drawn left to right, and x advances by 0.5 after each meld
        // to leave a half-card gap. Example for melds below canasta size: a 3-card meld takes
        // columns 0, 1 and 2, x becomes 2.5, and the next meld starts at 3.5.
        for (int i = 0; i < refMiddleSmallCardObjects.Count; i++)
        {
            // A meld of five cards or fewer is never split; if it would pass column 13 it starts a
            // new row. Longer melds wrap card by card in the inner loop instead.
            if (x + refMiddleSmallCardObjects[i].Count + 0.5f > 13 && refMiddleSmallCardObjects[i].Count <= MAX_CARD_IN_ONE_LINE)
            {
                x = -1;
                y++;
            }

            // willCharge marks a canasta-sized meld whose last card shows one of the five listed
            // sprite names. OnLastGoChange later reskins that card with the sprite of the meld's
            // first card.
            bool willCharge = false;
            int lastRightIndex = refMiddleSmallCardObjects[i].Count - 1;
            if (refMiddleSmallCardObjects[i].Count >= RulesOfCanasta.instance.minCardStackNeededForCanasta)
            {
                Sprite cardSprite = refMiddleSmallCardObjects[i][lastRightIndex].GetComponent<Image>().sprite;

                string cardFileName = cardSprite.name;
                if (cardFileName == "karo_1" || cardFileName == "sinek_1" || cardFileName == "maca_1" || cardFileName == "kupa_1" || cardFileName == "joker")
                {
                    willCharge = true;
                }
            }

            for (int j = 0; j < refMiddleSmallCardObjects[i].Count; j++)
            {
                #region Set Position On Line Overflow
                // The card-level wrap applies only to melds longer than five cards, so such a meld
                // can continue on the next row.
                if (x + 0.5f > 13 && refMiddleSmallCardObjects[i].Count > MAX_CARD_IN_ONE_LINE)
                {
                    x = -1;
                    y++;
                }
                #endregion

                #region Move Card Transition
                // Canasta-sized melds are drawn stacked. The first card, or the first one after a
                // wrap (where x was reset to -1), takes a full step and the rest overlap at 0.2
                // widths. Smaller melds step a full width per card.
                if (refMiddleSmallCardObjects[i].Count >= RulesOfCanasta.instance.minCardStackNeededForCanasta)
                {
                    if (j == 0 || x == -1)
                    {
                        x += 1;
                    }
                    else
                    {
                        x += 0.2f;
                    }
                }
                else
                {
                    x += 1;
                }
                GameObject go = refMiddleSmallCardObjects[i][j];
                bool alreadyHadObject = false;
                // gameobjects_delay holds cards waiting for a delayed entrance. A card found there
                // moves and fades in after its stored delay, and its entry is removed so later
                // layouts move it without delay.
                for (int goDelayWaitIndex = 0; goDelayWaitIndex < gameobjects_delay.Count; goDelayWaitIndex++)
                {
                    if (gameobjects_delay[goDelayWaitIndex].go == go)
                    {
                        // isTweenCompleted is shared with OnLastGoChange: it is false while this
                        // move runs and true once it ends, and the coroutine waits for true before
                        // reskinning.
                        isTweenCompleted = false;
                        go.transform.DOLocalMove(new Vector3(x * smallCardWidth + smallCardWidth * 0.5f, -smallCardHeight * y * 1.1f, go.transform.localPosition.z), GameCore.playSpeedSmallCardMove).SetDelay(gameobjects_delay[goDelayWaitIndex].delay).OnComplete(() =>
                        {
                            isTweenCompleted = true;
                        });
                        if (willCharge && j == lastRightIndex)
                        {
                            Debug.Log("refMiddleSmallCardObjects[i][0].GetComponent<Image>().sprite.name->" + refMiddleSmallCardObjects[i][0].GetComponent<Image>().sprite.name);
                            Debug.Log("i->" + i);
                            go.GetComponent<Image>().DOFade(1, GameCore.playSpeedSmallCardMove).SetDelay(gameobjects_delay[goDelayWaitIndex].delay);
                            StartCoroutine(OnLastGoChange(refMiddleSmallCardObjects, i, lastRightIndex, refMiddleSmallCardObjects[i][0].GetComponent<Image>().sprite.name));
                        }
                        else
                        {
                            go.GetComponent<Image>().DOFade(1, GameCore.playSpeedSmallCardMove).SetDelay(gameobjects_delay[goDelayWaitIndex].delay);
                        }
                        gameobjects_delay.RemoveAt(goDelayWaitIndex);
                        alreadyHadObject = true;
                    }
                }
                // Cards with no pending delay move at once. Only the last card of a charged meld
                // sets and clears isTweenCompleted; other moves leave the flag alone.
                if (!alreadyHadObject)
                {
                    if (go != null)
                    {
                        if (willCharge && j == lastRightIndex)
                        {
                            isTweenCompleted = false;
                            go.transform.DOLocalMove(new Vector3(x * smallCardWidth + smallCardWidth * 0.5f, -smallCardHeight * y * 1.1f, go.transform.localPosition.z), GameCore.playSpeedSmallCardMove).OnComplete(() =>
                            {
                                isTweenCompleted = true;
                            });
                            StartCoroutine(OnLastGoChange(refMiddleSmallCardObjects, i, lastRightIndex, refMiddleSmallCardObjects[i][0].GetComponent<Image>().sprite.name));
                        }
                        else
                        {
                            go.transform.DOLocalMove(new Vector3(x * smallCardWidth + smallCardWidth * 0.5f, -smallCardHeight * y * 1.1f, go.transform.localPosition.z), GameCore.playSpeedSmallCardMove);
                        }
                    }
                }
                #endregion
            }
            x += 0.5f;
        }

        #region Punishment points write
        // Penalty points are refreshed after every layout so they match the current melds.
        WritePunishmentPoints();
        #endregion
    }
    /// <summary>
    /// Waits until the flagged layout move ends, pauses one more second, then finds the sprite
    /// named firstGOSpriteName in the small card sheet. It fades the card at [i][lastIndex] to 0.3
    /// alpha, swaps the sprite, and fades back to 1. The list and indexes are read again when the
    /// tween callbacks run. If no sprite matches, the card keeps its look; the flag is reset to
    /// false either way.
    /// </summary>
    IEnumerator OnLastGoChange(List<List<GameObject>> refMiddleSmallCardObjects, int i, int lastIndex, string firstGOSpriteName)
    {
        yield return new WaitUntil(() => isTweenCompleted);
        yield return new WaitForSeconds(1f);
        AllCardsHolder AllCardHolder = AllCardsHolder.instance;
        Sprite[] sprites = AllCardHolder.smallCardsSheet;

        foreach (var item in sprites)
        {
            if (item.name == firstGOSpriteName)
            {
                Sequence s = DOTween.Sequence();

                s.Append(refMiddleSmallCardObjects[i][lastIndex].GetComponent<Image>().DOFade(0.3f, 0.3f)).AppendCallback(() =>
                {
                    refMiddleSmallCardObjects[i][lastIndex].GetComponent<Image>().sprite = item;
                });
                s.Append(refMiddleSmallCardObjects[i][lastIndex].GetComponent<Image>().DOFade(1f, 0.3f));

                break;
            }
        }
        isTweenCompleted = false;
    }

    /// <summary>
    /// Puts a joker (card number 52) into the local player's hand. It destroys the passed object,
    /// writes 52 into the first empty (-1) slot of row 0 of GameLogic.playerCards, stores a Card in
    /// playerCardList, builds the card image, and moves the turn to the throw phase.
    /// </summary>
    public void givePlayerJoker(GameObject joker)
    {
        Destroy(joker);
        Card cardForInstantiate = new Card(52);

        #region Player's hand array => GameLogic.playerCards[0, 15]= joker;
        // If none of the 15 slots is -1, the index stays 0 and slot 0 is the one written.
        int indexToGetJoker = 0;
        for (int i = 0; i < 15; i++)
        {
            if (GameLogic.playerCards[0, i] == -1)
            {
                //0-15 arasından ilk -1 olan indexi bulup kartın numarasını o indexe atar.
                indexToGetJoker = i;
                break;
            }
        }
        GameLogic.playerCards[0, indexToGetJoker] = 52; //Joker kartın numarası = 52
        #endregion

        #region PlayerCardList => playerCardList[0] = joker;
        // When the free slot is index 14 and the list still holds only 14 entries, the card is
        // appended rather than assigned. Assigning would index past the end of the list.
        if (indexToGetJoker == 14 && instance.playerCardList.Count == 14)
        {
            instance.playerCardList.Add(cardForInstantiate);
        }
        else
        {
            instance.playerCardList[indexToGetJoker] = cardForInstantiate;
        }
        #endregion

        #region Instantiate Joker Card
        // The "Card_<index>" name is how PlayerIsle and DeleteCardFromPlayersList find this object
        // and its slot later, either through GameObject.Find or by splitting on '_'.
        GameObject go = new GameObject("Card_" + indexToGetJoker);

        go.AddComponent<Image>();

        go.GetComponent<Image>().raycastTarget = true;

        foreach (var item in AllCardsHolder.instance.cards_spriteSheet)
        {
            if (item.name == cardForInstantiate.cardFileName)
            {
                go.GetComponent<Image>().sprite = item;
                break;
            }
        }
        go.GetComponent<Image>().SetNativeSize();
        go.transform.SetParent(instance.playerCards.transform, false);
        // The card starts at the total-score text's position, and SortAllLines below animates it
        // into its row.
        go.transform.position = new Vector3(instance.totalScoreText.transform.position.x, instance.totalScoreText.transform.position.y);
        #region Add card to UI Lines

        // The upper row fills first, up to cardSize, then the middle row. If both are full, the
        // object is parented but joins no row, and lineOfCard keeps its default.
        if (instance.upperRow.Count < instance.cardSize)
        {
            instance.upperRow.Add(go);
            cardForInstantiate.lineOfCard = 0;
        }
        else if (instance.middleRow.Count < instance.cardSize)
        {
            instance.middleRow.Add(go);
            cardForInstantiate.lineOfCard = 1;
        }
        #endregion

        // The deck count is kept only in the text, so it is parsed, decremented and written back;
        // text that is not a number makes int.Parse throw.
        int cardsOnDeck = int.Parse(instance.totalCardsOnDeckTxt.text);
        cardsOnDeck--;
        instance.totalCardsOnDeckTxt.text = cardsOnDeck.ToString();
        #endregion
        // After taking the joker the player may throw but not pull.
        GameCore.canThrowCard = true;
        GameCore.canPullCard = false;
        UpdateTotalDeckCardsOnStartOfGame();
        SortAllLines(0.3f, 0.3f, true);
        WritePunishmentPoints();
        transform.rotation = new Quaternion(0, 0, 0, 0);
    }

    /// <summary>
    /// Lays the cards queued in cardToIsle onto the meld at tileIndex, scores them, checks that
    /// meld for a canasta, and lays out team one's melds again. Nothing happens unless the local
    /// player has already opened (playerData_didOpenned[0]).
    /// </summary>
    public void PlayerIsle(int tileIndex)
    {
        bool playerTookThrownCardWithNoPoint = false;
        if (GameCore.playerData_didOpenned[0])
        {
            Debug.LogWarning("cardToIsle.Count->" + cardToIsle.Count);
            for (int i = 0; i < cardToIsle.Count; i++)
            {
                int cardIndex = cardToIsle[i];
                #region Thrown Card Isleme
                // An entry of -1 stands for the selected discard-pile card, and it is handled only
                // when cardToIsle has more than two entries.
                if (cardIndex == -1 && cardToIsle.Count > 2)
                {
                    // Builds a transparent, clickable copy of the discard card that calls
                    // SelectCardToStack; its sprite is looked up in cards_spriteSheet by file
                    // name.
                    GameObject go = new GameObject("Card_drop");
                    GameObject lastCardInDrop = null;

                    if (thrownCardImgParent.transform.childCount > 0)
                    {
                        lastCardInDrop = thrownCardImgParent.transform.GetChild(thrownCardImgParent.transform.childCount - 1).gameObject;
                    }

                    Card card = new Card(PullCardFromThrownCards.instance.cardNumOfSelectedThrownCard);

                    go.AddComponent<Image>().color = new Color(1, 1, 1, 0);
                    go.AddComponent<Button>().onClick.RemoveAllListeners();
                    go.GetComponent<Button>().onClick.AddListener(() => SelectCardToStack());

                    foreach (var item in AllCardsHolder.instance.cards_spriteSheet)
                    {
                        if (item.name == card.cardFileName)
                        {
                            go.GetComponent<Image>().sprite = item;
                            break;
                        }
                    }

                    // isleCard gets tile -1 and a delay of i * playSpeedOpenHand, so queued cards
                    // land one after another. The card's points count only if the call succeeds.
                    if (GamePlayHelper.isleCard(PullCardFromThrownCards.instance.cardNumOfSelectedThrownCard, 0, true, -1, i * GameCore.playSpeedOpenHand))
                        GameCore.totalPointsThisTurn += RulesOfCanasta.instance.FindCardPoint(PullCardFromThrownCards.instance.cardNumOfSelectedThrownCard);

                    go.GetComponent<Image>().SetNativeSize();
                    ms.bigCardGameObjectList.Add(go);

                    // Clears the discard selection so the same card cannot be taken twice.
                    PullCardFromThrownCards.instance.isThrownCardSelected = false;
                    PullCardFromThrownCards.instance.cardNumOfSelectedThrownCard = 0;


                    Sequence sequence = DOTween.Sequence();

                    // The top discard card and its first child fade out, then
                    // GiveTheOtherCardsToPlayer hands over the rest. With an empty pile,
                    // lastCardInDrop is null and only the handover runs.
                    if (lastCardInDrop)
                    {
                        sequence.Join(lastCardInDrop.GetComponent<Image>().DOFade(0f, 0.4f));
                        sequence.Join(lastCardInDrop.transform.GetChild(0).GetComponent<Image>().DOFade(0f, 0.4f));
                    }

                    GiveTheOtherCardsToPlayer(lastCardInDrop, false);
                    // Taking the discard moves the turn to the throw phase. The pull arrow fades
                    // out, and the throw arrow fades in, along with the stroke when isStrokeActive
                    // is set.
                    GameCore.canPullCard = false;
                    GameCore.canThrowCard = true;

                    arrowPull.GetComponent<Image>().DOFade(0f, 1f);
                    arrowThrow.GetComponent<Image>().DOFade(1f, 1f);

                    if (isStrokeActive) bg_Stroke.GetComponent<Image>().DOFade(1f, 1f);
                }
                #endregion

                #region Player Card Logic
                else if (cardIndex != -1)
                {
                    Debug.LogWarning("Index:" + cardIndex);
                    // A hand card is laid only if singleBotTileIsCheck accepts it for player 0. If
                    // isleCard then fails, the whole method returns and skips the canasta check,
                    // the layout and the penalty points.
                    if (GamePlayHelper.singleBotTileIsCheck(playerCardList[cardIndex].cardNum, 0))
                    {
                        Debug.Log("Player kart işledi");
                        bool playerSuccessfullyOpenedCardNumber = GamePlayHelper.isleCard(playerCardList[cardIndex].cardNum, 0, true, tileIndex, i * GameCore.playSpeedOpenHand);
                        if (playerSuccessfullyOpenedCardNumber == false) { return; }
                        // These two lists record each card laid this turn together with its hand
                        // slot.
                        tempOpenedCardnumbers.Add(playerCardList[cardIndex].cardNum);
                        tempOpenedCardIndexs.Add(cardIndex);

                        #region Player Point Gain Logic
                        GameCore.totalPointsThisTurn += RulesOfCanasta.instance.FindCardPoint(playerCardList[cardIndex].cardNum);
                        // Reaching pointNeedToOpen marks the hand opened.
                        if (GameCore.totalPointsThisTurn >= pointNeedToOpen)
                        {
                            isPlayerOpenedHand = true;
                        }
                        // The team label shows this turn's points plus the red-three bonus; for
                        // example, 60 points and a 100 bonus read "(160)".
                        AINameGenerator.instance.ourTeamText.text = AINameGenerator.instance.fullOurTeamText + "(" + (GameCore.totalPointsThisTurn + GameCore.redThreeBonus) + ")";
                        #endregion
                        #region Handling Last Cards From Deck
                        // Clears the card from the hand data and destroys its object, found by its
                        // "Card_<index>" name.
                        DeleteCardFromPlayersList(GameObject.Find("Card_" + cardIndex));
                        // With both rows empty, a canasta that is already done ends the game for
                        // player 0 after one second. Otherwise this meld is checked first, and the
                        // method returns here if that check completes a canasta.
                        if (upperRow.Count == 0 && middleRow.Count == 0)
                        {
                            if (RulesOfCanasta.instance.isCanastaDone)
                            {
                                StartCoroutine(FinishGame(0, 1f));
                            }
                            else
                            {
                                CheckCanasta(tileIndex);
                                if (RulesOfCanasta.instance.isCanastaDone)
                                {
                                    Debug.Log("<color=red>CANASTA DONE</color>");
                                    return;
                                }
                                playerTookThrownCardWithNoPoint = true;
                                // With no canasta, the player gets their last cards back through
                                // GiveBackLastCardsToPlayer.
                                StartCoroutine(GiveBackLastCardsToPlayer(true, false));
                                // If the discard was taken this turn and the hand is still not
                                // open, the turn returns to the pull phase. Running tweens on the
                                // arrows and stroke are killed so they cannot override the new
                                // fades; the pull arrow then shows and the throw arrow and stroke
                                // hide.
                                if (PullCardFromThrownCards.instance.thrownCardSelectedInThisTurn && !isPlayerOpenedHand)
                                {
                                    Debug.LogWarning("hiç kart kalmadı ve el açılmamış.");

                                    GameCore.canPullCard = true;
                                    GameCore.canThrowCard = false;
                                    
                                    DOTween.Kill(arrowPull.GetComponent<Image>());
                                    DOTween.Kill(arrowThrow.GetComponent<Image>());
                                    DOTween.Kill(bg_Stroke.GetComponent<Image>());

                                    arrowPull.GetComponent<Image>().DOFade(1f, 0.75f);
                                    arrowThrow.GetComponent<Image>().DOFade(0f, 0.75f);
                                    bg_Stroke.GetComponent<Image>().DOFade(0f, 0.75f);
                                    giveOtherCardsAfterPassOpenPoint = false;
                                    giveOnlyFirstOneAfterPassOpenPoint = false;
                                    PullCardFromThrownCards.instance.thrownCardSelectedInThisTurn = false;

                                }
                                else
                                {
                                    // Otherwise the turn stays in the throw phase, and
                                    // isPlayerOpenedHand is cleared again if this turn's points
                                    // are still below pointNeedToOpen.
                                    Debug.LogWarning("hiç kart kalmadı ve el açılmış.");

                                    GameCore.canPullCard = false;
                                    GameCore.canThrowCard = true;

                                    giveOtherCardsAfterPassOpenPoint = false;
                                    giveOnlyFirstOneAfterPassOpenPoint = false;
                                    PullCardFromThrownCards.instance.thrownCardSelectedInThisTurn = false;

                                    if (GameCore.totalPointsThisTurn < pointNeedToOpen)
                                    {
                                        isPlayerOpenedHand = false;
                                    }
                                }
                                // Both branches return here, so the canasta block and layout below
                                // run only while cards remain in hand.
                                return;
                            }
                        }
                        #endregion
                    }
                }
                #endregion

            }
            #region Canasta Checker
            // Runs the same check as CheckCanasta on the meld at tileIndex, once the whole queue
            // has been laid.
            int openedCardCount = 0;
            List<int> openedCardInCanasta = new List<int>();
            
            foreach (Transform item in openedCards.transform)
            {
                if (item.name.StartsWith("Element_" + tileIndex))
                {
                    openedCardCount += 1;
                    openedCardInCanasta.Add(item.GetComponent<CardNumberHolder>().numberOfCard);
                }
            }
            bool isNaturalCanasta = true;
            bool enoughCardTostackCanasta = false;
            if (openedCardCount >= RulesOfCanasta.instance.minCardStackNeededForCanasta)
            {
                enoughCardTostackCanasta = true;
            }

            if (enoughCardTostackCanasta)
            {
                #region Checking For Natural or Mixed Canasta
                for (int i = 0; i < openedCardInCanasta.Count; i++)
                {
                    if (openedCardInCanasta[i] == 52)
                    {
                        isNaturalCanasta = false;
                    }
                    for (int j = 0; j < RulesOfCanasta.instance.wildCardNumbers.Count; j++)
                    {
                        if (openedCardInCanasta[i] == RulesOfCanasta.instance.wildCardNumbers[j])
                        {
                            isNaturalCanasta = false;
                        }
                    }
                }
                Debug.Log("TileIndexXxXXx:" + tileIndex);
                if (isNaturalCanasta && !canastas.ContainsKey(tileIndex))
                {
                    #region Canasta Adding To Key Value Pair
                    GameCore.totalPointsThisTurn += RulesOfCanasta.instance.NATURAL_CANASTA_POINT;
                    canastas.Add(tileIndex, 1);
                    Debug.LogWarning("<color=red>NATUREL KANASTA OLDU.</color>");
                    RulesOfCanasta.instance.isCanastaDone = true;
                    #endregion
                }
                else if (!isNaturalCanasta && !canastas.ContainsKey(tileIndex))
                {
                    #region Canasta Adding To Key Value Pair
                    canastas.Add(tileIndex, 1);
                    GameCore.totalPointsThisTurn += RulesOfCanasta.instance.MIXED_CANASTA_POINT;
                    Debug.LogWarning("<color=red>MIXED KANASTA OLDU.</color>");
                    RulesOfCanasta.instance.isCanastaDone = true;
                    #endregion
                }

                AINameGenerator.instance.ourTeamText.text = AINameGenerator.instance.fullOurTeamText + "(" + (GameCore.totalPointsThisTurn + GameCore.redThreeBonus) + ")";
                #endregion
            }
            #endregion

            // Lays out team one's melds (players 0 and 2) again so the new cards, and any reskin,
            // show.
            UpdateMiddleCardPosition(0);

            #region Player Has Thrown This Turn. So show his first choise.
            // In the else branch the turn goes to the pull phase and both give-after-open flags
            // are cleared instead of calling GiveOtherCardsAfterPassOpenPoint.
            if (playerTookThrownCardWithNoPoint == false)
            {
                GiveOtherCardsAfterPassOpenPoint();
            }
            else
            {
                GameCore.canPullCard = true;
                GameCore.canThrowCard = false;
                giveOtherCardsAfterPassOpenPoint = false;
                giveOnlyFirstOneAfterPassOpenPoint = false;
            }
            #endregion

            WritePunishmentPoints();
        }
    }
    /// <summary>
    /// Counts the opened-card objects whose names start with "Element_&lt;tileIndex&gt;" and
    /// collects their card numbers. Once the count reaches minCardStackNeededForCanasta the meld is
    /// a canasta: natural if no card is 52 or a listed wild card, mixed otherwise.
    /// </summary>
    void CheckCanasta(int tileIndex)
    {
        int openedCardCount = 0;
        List<int> openedCardInCanasta = new List<int>();

        foreach (Transform item in openedCards.transform)
        {
            if (item.name.StartsWith("Element_" + tileIndex))
            {
                openedCardCount += 1;
                openedCardInCanasta.Add(item.GetComponent<CardNumberHolder>().numberOfCard);
            }
        }
        bool isNaturalCanasta = true;
        bool enoughCardTostackCanasta = false;
        if (openedCardCount >= RulesOfCanasta.instance.minCardStackNeededForCanasta)
        {
            enoughCardTostackCanasta = true;
        }

        if (enoughCardTostackCanasta)
        {
            #region Checking For Natural or Mixed Canasta
            for (int i = 0; i < openedCardInCanasta.Count; i++)
            {
                if (openedCardInCanasta[i] == 52)
                {
                    isNaturalCanasta = false;
                }
                for (int j = 0; j < RulesOfCanasta.instance.wildCardNumbers.Count; j++)
                {
                    if (openedCardInCanasta[i] == RulesOfCanasta.instance.wildCardNumbers[j])
                    {
                        isNaturalCanasta = false;
                    }
                }
            }
            Debug.Log("TileIndexXxXXx:" + tileIndex);
            // canastas holds one key per tile, so each meld scores its canasta bonus only once and
            // later calls on the same tile add nothing. For example, a tile with enough cards, one
            // of them 52, adds MIXED_CANASTA_POINT and sets isCanastaDone.
            if (isNaturalCanasta && !canastas.ContainsKey(tileIndex))
            {
                #region Canasta Adding To Key Value Pair
                GameCore.totalPointsThisTurn += RulesOfCanasta.instance.NATURAL_CANASTA_POINT;
                canastas.Add(tileIndex, 1);
                Debug.LogWarning("<color=red>NATUREL KANASTA OLDU.</color>");
                RulesOfCanasta.instance.isCanastaDone = true;
                #endregion
            }
            else if (!isNaturalCanasta && !canastas.ContainsKey(tileIndex))
            {
                #region Canasta Adding To Key Value Pair
                canastas.Add(tileIndex, 1);
                GameCore.totalPointsThisTurn += RulesOfCanasta.instance.MIXED_CANASTA_POINT;
                Debug.LogWarning("<color=red>MIXED KANASTA OLDU.</color>");
                RulesOfCanasta.instance.isCanastaDone = true;
                #endregion
            }

            // The label is refreshed whenever the size threshold is met, even when no new canasta
            // was added.
            AINameGenerator.instance.ourTeamText.text = AINameGenerator.instance.fullOurTeamText + "(" + (GameCore.totalPointsThisTurn + GameCore.redThreeBonus) + ")";
            #endregion
        }
    }

    /// <summary>
    /// Atılan kartı elimizdeki listeden ve sahnedeki gameobjectten siler
    /// </summary>
    /// <param name="cardThatWeWantToDelete"></param>
    public void DeleteCardFromPlayersList(GameObject cardThatWeWantToDelete)
    {
        if (cardThatWeWantToDelete)
        {
            // int.Parse throws if the text after the first '_' is not a number.
            int indexOfCard = int.Parse(cardThatWeWantToDelete.name.Split('_')[1]);
            Card card = playerCardList[indexOfCard];
            Card thrownCard = new Card(card.cardNum);

            Debug.Log("Atılan kartın kart numarası:" + card.cardNum);
            #region Check From Which Line the card we will want to delete.
            int playerCardLineIndex = card.lineOfCard;
            #endregion

            #region Reset stuffs param.
            playerCardList[indexOfCard].cardNum = -1;
            playerCardList[indexOfCard].cardFileName = string.Empty;
            GameLogic.playerCards[0, indexOfCard] = -1;
            #endregion

            Debug.LogWarning("DeleteCardFromPlayersList fonksiyonu indexofcard:" + indexOfCard);
            switch (playerCardLineIndex)
            {
                case 0:
                    upperRow.Remove(cardThatWeWantToDelete);
                    SortLineOnEndOfDrag(playerCardLineIndex, 0.3f, 0.3f, false);
                    break;

                case 1:
                    middleRow.Remove(cardThatWeWantToDelete);
                    SortLineOnEndOfDrag(playerCardLineIndex, 0.3f, 0.3f, false);
                    break;
                default:

                    break;
            }
            Destroy(cardThatWeWantToDelete);

            // Drops row entries whose objects have already been destroyed.
            upperRow.RemoveAll(item => item == null);
            middleRow.RemoveAll(item => item == null);
        }
    }

    public void DestroyJoker(GameObject joker)
    {
        // The joker object is removed two seconds later.
        Destroy(joker, 2f);
    }

    /// <summary>
    /// Handjoker panelini kapatır.
    /// </summary>
    public void HandleJokerPanelClose()
    {
        handleJokerPanel.SetActive(false);
    }

    void UpdateNameWithTotalPoints()
    {
    }

    #region Set GameLenght
    /// <summary>
    /// Reads the game length from the selected button's name, which must parse as an integer, and
    /// stores it in GameCore.finishNum and in PlayerPrefs under "GameLenght". All four buttons are
    /// reset and only the clicked one is highlighted. A name other than 1, 3, 5 or 7 still sets the
    /// length but highlights nothing.
    /// </summary>
    public void SetGameLenght()
    {
        GameObject clickedButton = EventSystem.current.currentSelectedGameObject;
        int gameLenght = int.Parse(EventSystem.current.currentSelectedGameObject.name);
        buttonFor_1.GetComponent<Image>().sprite = buttonNormal_1;
        buttonFor_3.GetComponent<Image>().sprite = buttonNormal_3;
        buttonFor_5.GetComponent<Image>().sprite = buttonNormal_5;
        buttonFor_7.GetComponent<Image>().sprite = buttonNormal_7;

        GameCore.finishNum = gameLenght;
        switch (clickedButton.name)
        {
            case "1":
                clickedButton.GetComponent<Image>().sprite = buttonClick_1;
                break;
            case "3":
                clickedButton.GetComponent<Image>().sprite = buttonClick_3;
                break;
            case "5":
                clickedButton.GetComponent<Image>().sprite = buttonClick_5;
                break;
            case "7":
                clickedButton.GetComponent<Image>().sprite = buttonClick_7;
                break;
            default:
                break;
        }

        PlayerPrefs.SetInt("GameLenght", gameLenght);
    }
    /// <summary>
    /// On first run the length defaults to 5 and is saved. Otherwise the saved value is restored
    /// and its button highlighted, with no highlight for any other value.
    /// </summary>
    private void SetDefaultGameLenght()
    {
        if (!PlayerPrefs.HasKey("GameLenght"))
        {
            GameCore.finishNum = 5;
            PlayerPrefs.SetInt("GameLenght", GameCore.finishNum);
            buttonFor_5.GetComponent<Image>().sprite = buttonClick_5;
        }
        else
        {
            GameCore.finishNum = PlayerPrefs.GetInt("GameLenght");
            switch (GameCore.finishNum)
            {
                case 1:
                    buttonFor_1.GetComponent<Image>().sprite = buttonClick_1;
                    break;
                case 3:
                    buttonFor_3.GetComponent<Image>().sprite = buttonClick_3;
                    break;
                case 5:
                    buttonFor_5.GetComponent<Image>().sprite = buttonClick_5;
                    break;
                case 7:
                    buttonFor_7.GetComponent<Image>().sprite = buttonClick_7;
                    break;
                default:
                    break;
            }
        }
    }
    #endregion
    /// <summary>
    /// Does not show an ad itself. It replaces adButton's listeners with a single one that finds an
    /// AdManager and shows an interstitial, so repeated calls still leave one listener.
    /// </summary>
    public void ShowAd()
    {
        adButton.onClick.RemoveAllListeners();
        adButton.onClick.AddListener(() =>
        {
            FindObjectOfType<AdManager>().ShowInterstitial();
        });
    }
    private void OnApplicationPause(bool pauseStatus) 
    {
        if (pauseStatus)
        {
        }
    }
    #region Hand Orientation Logic
    /// <summary>
    /// Handedness is stored under "HandOfPlayer" and defaults to "RightHanded". The right-handed
    /// path puts the arrows at their first positions and rotations, and the left-handed path moves
    /// the arrows and stroke to the second positions.
    /// </summary>
    void SetHandOrientationOnStart()
    {
        if (!PlayerPrefs.HasKey("HandOfPlayer"))
        {
            PlayerPrefs.SetString("HandOfPlayer", "RightHanded");
        }
        if (PlayerPrefs.GetString("HandOfPlayer") == "RightHanded")
        {
            rightHandedImg.color = new Color(Color.white.r, Color.white.g, Color.white.b, 1f);
            leftHandedImg.color = new Color(Color.black.r, Color.black.g, Color.black.b, 100f / 255f);
            deck.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            deck.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            deck.GetChild(0).GetChild(0).GetComponent<Text>().color = new Color(40f / 255f, 40f / 255f, 40f / 255f, 1f);
            arrowThrow.transform.position = arrowThrowFirstPos;
            arrowThrow.transform.eulerAngles = arrowThrowFirstRotation.eulerAngles;
            arrowPull.transform.position = arrowPullFirstPos;
            arrowPull.transform.eulerAngles = arrowPullFirstRotation.eulerAngles;
        }
        else
        {
            leftHandedImg.color = new Color(Color.white.r, Color.white.g, Color.white.b, 1f);
            rightHandedImg.color = new Color(Color.black.r, Color.black.g, Color.black.b, 100f / 255f);
            deck.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            deck.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            deck.GetChild(0).GetChild(0).GetComponent<Text>().color = new Color(40f / 255f, 40f / 255f, 40f / 255f, 1f);
            arrowPull.transform.position = arrowPull_pos2.position;
            arrowPull.transform.eulerAngles = new Vector3(0, 0, -180);
            arrowThrow.transform.position = arrowThrow_pos2.position;
            arrowThrow.transform.eulerAngles = new Vector3(0, 0, 90);
            bg_Stroke.transform.position = bg_strokePos2.position;
            // SetLeftHanded returns at once here because the stored value is already "LeftHanded",
            // so the explicit ChangeHand call below is what swaps the piles.
            SetLeftHanded();
            ChangeHand();
        }
    }
    
    /// <summary>
    /// Sağ solu değiştirir sol sağı.
    /// </summary>
    public void ChangeHand()
    {
        Vector3 deckPos = deck.transform.position;
        Vector3 pullPos = PullCardFromThrownCards.instance.transform.position;

        deck.transform.position = pullPos;
        PullCardFromThrownCards thrownCardPile = FindObjectOfType<PullCardFromThrownCards>();
        thrownCardPile.transform.position = deckPos;
        thrownCardPile.firstPos = thrownCardPile.transform.position;
        // The discard image parent goes to its first position for right-handed play and to the old
        // deck position for left-handed play. Tweens targeting its children's transforms are
        // killed so none can carry them back.
        if (PlayerPrefs.GetString("HandOfPlayer") == "RightHanded")
        {
            thrownCardImgParent.transform.position = firstPosThrownCardParent;
        }
        else
        {
            thrownCardImgParent.transform.position = deckPos;
        }
        for (int i = 0; i < thrownCardImgParent.transform.childCount; i++)
        {
            DOTween.Kill(thrownCardImgParent.transform.GetChild(i));
        }
        // PullCardFromDeckScript is moved to the same spot as the deck.
        PullCardFromDeckScript.instance.transform.position = pullPos;
        PullCardFromDeckScript.instance.firstPos = PullCardFromDeckScript.instance.transform.position;


    }
    /// <summary>
    /// Sol elini kullanan kişi tarafına geçişini ayarlar.
    /// </summary>
    public void SetLeftHanded()
    {
        // Does nothing if the player is already left-handed or canChangeHandOfPlayer is false.
        // Otherwise it saves the choice, swaps the highlight, moves the arrows and stroke to the
        // second positions, and swaps the piles.
        if (PlayerPrefs.GetString("HandOfPlayer") == "LeftHanded" || !canChangeHandOfPlayer)
        {
            return;
        }
        PlayerPrefs.SetString("HandOfPlayer", "LeftHanded");
        leftHandedImg.color = new Color(Color.white.r, Color.white.g, Color.white.b, 1f);
        rightHandedImg.color = new Color(Color.black.r, Color.black.g, Color.black.b, 100f / 255f);
        arrowPull.transform.position = arrowPull_pos2.position;
        arrowPull.transform.eulerAngles = new Vector3(0, 0, -180);
        arrowThrow.transform.position = arrowThrow_pos2.position;
        arrowThrow.transform.eulerAngles = new Vector3(0, 0, 90);
        bg_Stroke.transform.position = bg_strokePos2.position;
        ChangeHand();
    }

    /// <summary>
    /// Sağ elini kullanan kişi tarafına geçişini ayarlar.
    /// </summary>
    public void SetRightHanded()
    {
        // Mirror of SetLeftHanded: restores the saved first positions and rotations of the arrows
        // and stroke before swapping the piles back.
        if (PlayerPrefs.GetString("HandOfPlayer") == "RightHanded" || !canChangeHandOfPlayer)
        {
            return;
        }
        PlayerPrefs.SetString("HandOfPlayer", "RightHanded");
        rightHandedImg.color = new Color(Color.white.r, Color.white.g, Color.white.b, 1f);
        leftHandedImg.color = new Color(Color.black.r, Color.black.g, Color.black.b, 100f / 255f);
        bg_Stroke.transform.position = bgStrokeFirstPos;
        arrowThrow.transform.position = arrowThrowFirstPos;
        arrowThrow.transform.eulerAngles = arrowThrowFirstRotation.eulerAngles;
        arrowPull.transform.position = arrowPullFirstPos;
        arrowPull.transform.eulerAngles = arrowPullFirstRotation.eulerAngles;
        ChangeHand();
    }
    #endregion
    void SetDefaultFrameRate(int frameRate)
    {
        // Sets Unity's target frame rate to the given value.
        Application.targetFrameRate = frameRate;
    }
}
