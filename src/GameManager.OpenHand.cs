/*
 * Checks the cards the local player (seat 0) has selected and then either lays them off onto an
 * existing meld through CanPlayerIsle or lays them down as a new meld, with scoring, discard-pile
 * pickup, canasta bonuses and the empty-hand ending. selectedCardStack and indexOfSelectedCards
 * are parallel lists: card number and hand slot at the same position, and every reorder moves both
 * together. Card points are added to GameCore.totalPointsThisTurn before the meld is accepted, so
 * every rejection path must subtract them again. After a new meld,
 * GiveOtherCardsAfterPassOpenPoint hands over the rest of the discard pile once the opening
 * threshold is reached. SetWarning shows the localized rejection messages.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Entry point for laying the current selection. Silent returns leave all state untouched.
    /// Returns with a warning before the points loop need no rollback, while those after it
    /// subtract scoreCounter and undo the middleCardSetCounterThisTurn increment.
    /// </summary>
    public void OpenHand()
    {
        // Returns without any message while isWildCardSelectedForIsle is set.
        if (isWildCardSelectedForIsle)
        {
            return;
        }

        // During the tutorial, a selection passes this gate only when it holds exactly three cards
        // or when handleBoolean is set.
        if (tutorialManager.isTutorialActive)
        {
            if (selectedCardStack.Count != 3)
            {
                if (!tutorialManager.handleBoolean)
                {
                    return;
                }
            }
        }

        // Needed before the reordering below, which reads selectedCardStack[0] and would fail on
        // an empty list.
        if (selectedCardStack.Count == 0)
        {
            return;
        }

        // Play goes on only when in_game_player_turn is 0. Any other value shows warning entry 2.
        if (GameLogic.in_game_player_turn != 0)
        {
            // Each warning starts from the setWarningTR entry and swaps in the English, German or
            // Spanish entry. Any other selectedLanguage keeps the setWarningTR text. The same
            // index is read from every array, so the arrays must stay aligned.
            string setWarning = LanguageManager.instance.setWarningTR[2];
            switch (LanguageManager.instance.selectedLanguage)
            {
                case LanguageManager.Languages.English:
                    setWarning = LanguageManager.instance.setWarningEng[2];
                    break;
                case LanguageManager.Languages.German:
                    setWarning = LanguageManager.instance.setWarningGer[2];
                    break;
                case LanguageManager.Languages.Spanish:
                    setWarning = LanguageManager.instance.setWarningSpanish[2];
                    break;
            }

            SetWarning(setWarning);
            return;
        }

        // When canThrowCard is false, the move is allowed only if a discard-pile card is selected.
        // Otherwise warning entry 3 is shown.
        if (!GameCore.canThrowCard)
        {
            if (!PullCardFromThrownCards.instance.isThrownCardSelected)
            {
                string setWarning = LanguageManager.instance.setWarningTR[3];
                switch (LanguageManager.instance.selectedLanguage)
                {
                    case LanguageManager.Languages.English:
                        setWarning = LanguageManager.instance.setWarningEng[3];
                        break;
                    case LanguageManager.Languages.German:
                        setWarning = LanguageManager.instance.setWarningGer[3];
                        break;
                    case LanguageManager.Languages.Spanish:
                        setWarning = LanguageManager.instance.setWarningSpanish[3];
                        break;
                }

                SetWarning(setWarning);
                return;
            }
        }

        // A single card from blackThreeCardNumbers rejects the whole selection with warning 4,
        // before any points are counted.
        for (int i = 0; i < selectedCardStack.Count; i++)
        {
            if (RulesOfCanasta.instance.blackThreeCardNumbers.Contains(selectedCardStack[i]))
            {
                string setWarning = LanguageManager.instance.setWarningTR[4];
                switch (LanguageManager.instance.selectedLanguage)
                {
                    case LanguageManager.Languages.English:
                        setWarning = LanguageManager.instance.setWarningEng[4];
                        break;
                    case LanguageManager.Languages.German:
                        setWarning = LanguageManager.instance.setWarningGer[4];
                        break;
                    case LanguageManager.Languages.Spanish:
                        setWarning = LanguageManager.instance.setWarningSpanish[4];
                        break;
                }

                SetWarning(setWarning);
                return;
            }
        }

        // A card counts as wild if it is 52 or equals one of the first four wildCardNumbers
        // entries. Later checks use Contains over the whole list. Example: {5, 18, 52} gives
        // nonWildCounter 2, wildCounter 1 and allWild false.
        bool allWild = true;
        int wildCounter = 0;
        int nonWildCounter = 0;
        foreach (var card in selectedCardStack)
        {
            Debug.LogWarning("Stack item::" + card);
            if (card != 52 && card != RulesOfCanasta.instance.wildCardNumbers[0] &&
                card != RulesOfCanasta.instance.wildCardNumbers[1] &&
                card != RulesOfCanasta.instance.wildCardNumbers[2] &&
                card != RulesOfCanasta.instance.wildCardNumbers[3])
            {
                allWild = false;
                nonWildCounter += 1;
            }
            else
            {
                wildCounter += 1;
            }
        }

        // An all-wild selection is refused only while the melded points (red threes are kept apart
        // in redThreeBonus) are still under the opening threshold. Once the threshold is reached,
        // this check lets an all-wild stack through.
        if (allWild && GameCore.totalPointsThisTurn < pointNeedToOpen)
        {
            Debug.LogWarning("Sadece wild kartları kullanarak el açamazsınız!");
            string setWarning = LanguageManager.instance.setWarningTR[21];
            switch (LanguageManager.instance.selectedLanguage)
            {
                case LanguageManager.Languages.English:
                    setWarning = LanguageManager.instance.setWarningEng[21];
                    break;
                case LanguageManager.Languages.German:
                    setWarning = LanguageManager.instance.setWarningGer[21];
                    break;
                case LanguageManager.Languages.Spanish:
                    setWarning = LanguageManager.instance.setWarningSpanish[21];
                    break;
            }


            SetWarning(setWarning);
            // Unlike the other early rejections, this one also unchecks the selected cards.
            UnCheckAllSelectedCards();

            return;
        }

        if (!allWild)
        {
            // More wild cards than natural ones is rejected, and equal counts pass. {5, 52}
            // passes, while {5, 52, 52} gives 1 < 2 and shows warning 5.
            if (nonWildCounter < wildCounter)
            {
                string setWarning = LanguageManager.instance.setWarningTR[5];
                switch (LanguageManager.instance.selectedLanguage)
                {
                    case LanguageManager.Languages.English:
                        setWarning = LanguageManager.instance.setWarningEng[5];
                        break;
                    case LanguageManager.Languages.German:
                        setWarning = LanguageManager.instance.setWarningGer[5];
                        break;
                    case LanguageManager.Languages.Spanish:
                        setWarning = LanguageManager.instance.setWarningSpanish[5];
                        break;
                }

                SetWarning(setWarning);
                return;
            }
        }

        bool isOpeningAllowed = false;

        // Both branches set isOpeningAllowed to true, so the recount block guarded by
        // !isOpeningAllowed further down never runs with this value.
        if (!GameCore.playerData_didOpenned[0] || GameCore.playerData_didOpenned[2])
        {
            isOpeningAllowed = true;
        }
        else
        {
            isOpeningAllowed = true;
        }

        // While isStackContainsNaturalCard is set and the front value is 52 or divisible by 13,
        // that card and its index are moved to the back. Remove by value takes the first match,
        // which is slot 0 here. Example: [0, 52, 5] becomes [52, 5, 0] and then [5, 0, 52].
        while ((selectedCardStack[0] % 13 == 0 || selectedCardStack[0] == 52) && isStackContainsNaturalCard)
        {
            int wildCard = selectedCardStack[0];
            int wildCardIndex = indexOfSelectedCards[0];
            selectedCardStack.Remove(selectedCardStack[0]);
            indexOfSelectedCards.Remove(indexOfSelectedCards[0]);

            selectedCardStack.Add(wildCard);
            indexOfSelectedCards.Add(wildCardIndex);
        }

        // k is read once, so the loop covers the starting positions only. Example: [5, 0, 7] at
        // j=1 becomes [5, 7, 0]. At j=2 the 0 is seen again and re-appended, which leaves the
        // order unchanged.
        for (int k = selectedCardStack.Count, j = 0;
             j < k;
             j++)
        {
            if (selectedCardStack[j] % 13 == 0 || selectedCardStack[j] == 52)
            {
                int wildCard = selectedCardStack[j];
                int wildCardIndex = indexOfSelectedCards[j];
                // Removes slot j itself from both lists, so they stay in the same order even when
                // an earlier slot holds the same card number.
                selectedCardStack.RemoveAt(j);
                indexOfSelectedCards.RemoveAt(j);

                selectedCardStack.Add(wildCard);
                indexOfSelectedCards.Add(wildCardIndex);
            }
        }

        // The new set is built from the reordered selection and kept in temp_ms. The counter is
        // raised here, and each path that does not end as a new meld lowers it again.
        GamePlayHelper.playerCardSets.Clear();
        ms = new MiddleCardSet(selectedCardStack, MiddleType.middleSmall, true);
        temp_ms.Add(ms);
        middleCardSetCounterThisTurn += 1;
        Debug.LogWarning("middleCardSetCounterThisTurn->" + middleCardSetCounterThisTurn);

        // meldRank ends up as the rank (value % 13) of the last natural card in the stack. It
        // stays 0 when no natural card is present, and 0 is the rank shared by the % 13 wild values.
        int meldRank = 0;
        for (int i = 0; i < selectedCardStack.Count; i++)
        {
            if (selectedCardStack[i] != 52 &&
                !RulesOfCanasta.instance.wildCardNumbers.Contains(selectedCardStack[i]))
            {
                meldRank = selectedCardStack[i] % 13;
            }
        }

        // Children are read in order, so openedCardsNums[g] matches
        // openedCards.transform.GetChild(g) in the search below.
        List<int> openedCardsNums = new List<int>();
        foreach (Transform child in openedCards.transform)
        {
            openedCardsNums.Add(child.GetComponent<CardNumberHolder>().numberOfCard);
        }

        bool isTileFound = false;
        int tileIndex = 0;
        Debug.LogWarning("openedCardsNums.Count->" + openedCardsNums.Count);
        for (int g = 0; g < openedCardsNums.Count; g++)
        {
            Debug.LogWarning("openedCardsNums.Count->" + openedCardsNums.Count);
            Debug.LogWarning("TMP:" + meldRank);
            // The first opened card with the same rank picks the tile. Its index is the text after
            // the first '_' in the child name, parsed with int.Parse, so a name such as "A_3"
            // gives 3. A name without an integer there makes int.Parse throw.
            if (openedCardsNums[g] % 13 == meldRank)
            {
                Debug.LogWarning("ISTENEN YERE GIRDI.");
                var name = openedCards.transform.GetChild(g).name;
                tileIndex = int.Parse(name.Split('_')[1]);
                isTileFound = true;

                Debug.LogWarning("TILE INDEXX:" + tileIndex);
                break;
            }

            // This check runs inside the loop for each opened card before a match is found. With
            // an empty hand and no canasta, the cards are handed back once and the search stops.
            if (upperRow.Count == 0 && middleRow.Count == 0)
            {
                if (!RulesOfCanasta.instance.isCanastaDone)
                {
                    Debug.LogWarning("MS.BIGGAMEOBJECTS.COUNT:" + ms.bigCardGameObjectList.Count);

                    StartCoroutine(GiveBackLastCardsToPlayer(true, false));
                    break;
                }
            }
        }

        // Card points go into the turn total before the meld is validated. Every rejection path
        // below subtracts scoreCounter again and refreshes the team label; a lay-off
        // (CanPlayerIsle) takes them out and counts each card as it is laid.
        int scoreCounter = 0;

        // Each card's FindCardPoint value is added both to scoreCounter, which is kept for
        // rollback, and to the turn total. If the points are 10, 10 and 20, scoreCounter ends at
        // 40. The label shows the turn total plus redThreeBonus.
        for (int i = 0; i < selectedCardStack.Count; i++)
        {
            int point = RulesOfCanasta.instance.FindCardPoint(selectedCardStack[i]);
            Debug.LogWarning("Puan eklendi." + point + " puan");
            scoreCounter += point;
            GameCore.totalPointsThisTurn += point;

            AINameGenerator.instance.ourTeamText.text =
                AINameGenerator.instance.fullOurTeamText + "(" + (GameCore.totalPointsThisTurn + GameCore.redThreeBonus)
                + ")";
        }

        // amIopenedFirst is set only when this selection brings the total to pointNeedToOpen,
        // neither the player nor the partner has opened, and middleSmallCardObjects is still
        // empty.
        if (GameCore.totalPointsThisTurn >= pointNeedToOpen && !isPlayerOpenedHand && !isMyMateOpenedHand
            && middleSmallCardObjects.Count == 0)
        {
            amIopenedFirst = true;
        }


        // Rule for a discard pickup: a wild card cannot be used together with a pile that already
        // holds one.
        if (PullCardFromThrownCards.instance.isThrownCardSelected)
        {
            var selectedThrownCardsNumbers = new List<int>();
            foreach (Transform item in thrownCardImgParent.transform)
            {
                if (item.GetComponent<CardNumberHolder>())
                {
                    selectedThrownCardsNumbers.Add(item.GetComponent<CardNumberHolder>().numberOfCard);
                }
            }

            // The fixed values 52, 0, 13, 26 and 39 are the same cards caught by the "% 13 == 0 or
            // 52" tests above. If both the pile and the selection hold one, warning 8 is shown and
            // everything is undone: score, label, temp lists, selection, the set counter and the
            // thrown-card flag. Punishment points are then written.
            if (selectedThrownCardsNumbers.Contains(52) || selectedThrownCardsNumbers.Contains(0) ||
                selectedThrownCardsNumbers.Contains(13) || selectedThrownCardsNumbers.Contains(26) ||
                selectedThrownCardsNumbers.Contains(39))
            {
                if (selectedCardStack.Contains(52) || selectedCardStack.Contains(0) ||
                    selectedCardStack.Contains(13) || selectedCardStack.Contains(26) ||
                    selectedCardStack.Contains(39))
                {
                    string setWarning = LanguageManager.instance.setWarningTR[8];
                    switch (LanguageManager.instance.selectedLanguage)
                    {
                        case LanguageManager.Languages.English:
                            setWarning = LanguageManager.instance.setWarningEng[8];
                            break;
                        case LanguageManager.Languages.German:
                            setWarning = LanguageManager.instance.setWarningGer[8];
                            break;
                        case LanguageManager.Languages.Spanish:
                            setWarning = LanguageManager.instance.setWarningSpanish[8];
                            break;
                    }

                    SetWarning(setWarning);
                    GameCore.totalPointsThisTurn -= scoreCounter;

                    AINameGenerator.instance.ourTeamText.text =
                        AINameGenerator.instance.fullOurTeamText + "(" + (GameCore.totalPointsThisTurn +
                                                                          GameCore.redThreeBonus)
                        + ")";

                    tempOpenedCardnumbers.Clear();
                    tempOpenedCardIndexs.Clear();
                    UnCheckAllSelectedCards();
                    middleCardSetCounterThisTurn -= 1;
                    Debug.Log("<color=red>Puan azaltıldı.</color>");
                    PullCardFromThrownCards.instance.isThrownCardSelected = false;
                    WritePunishmentPoints();
                    return;
                }
            }
        }

        bool isTileIsleable = false;

        // A lone wild card only logs here. Processing goes on and is decided by CanPlayerIsle and
        // the checks below.
        if (selectedCardStack.Count == 1)
        {
            if (selectedCardStack[0] == 52 ||
                RulesOfCanasta.instance.wildCardNumbers.Contains(selectedCardStack[0]))
            {
                Debug.LogWarning("<color=red>WILD KART İŞLEME SEÇMİŞİNİZ AMA OPEN HAND KULLANIYORSUNUZ!!</color>");
            }
        }


        // With a discard card selected, a lay-off is tried only for three or more cards. Shorter
        // selections keep isTileIsleable false and fall through to the new-meld path, where fewer
        // than three cards are rejected. The else-if condition is always true when it is reached.
        if (PullCardFromThrownCards.instance.isThrownCardSelected)
        {
            if (selectedCardStack.Count >= 3)
            {
                isTileIsleable = CanPlayerIsle(allWild, openedCardsNums, tileIndex, isTileFound);
            }
        }
        else if (!PullCardFromThrownCards.instance.isThrownCardSelected)
        {
            isTileIsleable = CanPlayerIsle(allWild, openedCardsNums, tileIndex, isTileFound);
        }

        // A lay-off creates no new meld, so the counter raised earlier is undone. If the hand is
        // now empty, a finished canasta ends the game after one second. Without one, the last
        // cards are given back instead.
        if (isTileIsleable)
        {
            middleCardSetCounterThisTurn -= 1;
            GamePlayHelper.playerCardSets.Add(ms);
            if (tutorialManager.isTutorialActive)
            {
                tutorialManager.PlayTutorial();
            }

            Debug.LogWarning("CAN PLAYER ISLE IS TRUE");
            if (upperRow.Count == 0 && middleRow.Count == 0)
            {
                if (RulesOfCanasta.instance.isCanastaDone)
                {
                    UpdateMiddleCardPosition(0);

                    StartCoroutine(FinishGame(0, 1f));
                }
                else
                {
                    Debug.LogWarning("MS.BIGGAMEOBJECTS.COUNT:" + ms.bigCardGameObjectList.Count);

                    StartCoroutine(GiveBackLastCardsToPlayer(true, false));
                }
            }
        }
        else
        {
            // A new meld needs at least three cards. This rejection rolls back the points and the
            // counter and writes punishment points.
            if (selectedCardStack.Count < 3)
            {
                string setWarning = LanguageManager.instance.setWarningTR[6];
                switch (LanguageManager.instance.selectedLanguage)
                {
                    case LanguageManager.Languages.English:
                        setWarning = LanguageManager.instance.setWarningEng[6];
                        break;
                    case LanguageManager.Languages.German:
                        setWarning = LanguageManager.instance.setWarningGer[6];
                        break;
                    case LanguageManager.Languages.Spanish:
                        setWarning = LanguageManager.instance.setWarningSpanish[6];
                        break;
                }

                SetWarning(setWarning);
                GameCore.totalPointsThisTurn -= scoreCounter;

                AINameGenerator.instance.ourTeamText.text =
                    AINameGenerator.instance.fullOurTeamText + "(" + (GameCore.totalPointsThisTurn +
                                                                      GameCore.redThreeBonus)
                    + ")";

                WritePunishmentPoints();
                middleCardSetCounterThisTurn -= 1;
                return;
            }

            // allWild can only get this far once the threshold check above let it through. As a
            // new meld it is still refused with warning 7, without punishment points and without
            // unchecking the cards.
            if (allWild && wildCounter == selectedCardStack.Count)
            {
                string setWarning = LanguageManager.instance.setWarningTR[7];
                switch (LanguageManager.instance.selectedLanguage)
                {
                    case LanguageManager.Languages.English:
                        setWarning = LanguageManager.instance.setWarningEng[7];
                        break;
                    case LanguageManager.Languages.German:
                        setWarning = LanguageManager.instance.setWarningGer[7];
                        break;
                    case LanguageManager.Languages.Spanish:
                        setWarning = LanguageManager.instance.setWarningSpanish[7];
                        break;
                }

                SetWarning(setWarning);
                GameCore.totalPointsThisTurn -= scoreCounter;
                AINameGenerator.instance.ourTeamText.text = AINameGenerator.instance.fullOurTeamText + "(" + (GameCore.totalPointsThisTurn + GameCore.redThreeBonus) + ")";
                middleCardSetCounterThisTurn -= 1;
                return;
            }


            // Each card number and hand index is copied into the temp lists. The thrown-card
            // branch clears isThrownCardSelected on its first pass, so only i = 0 builds the
            // discard card, and later cards take the first branch.
            for (int i = 0; i < selectedCardStack.Count; i++)
            {
                tempOpenedCardnumbers.Add(selectedCardStack[i]);
                tempOpenedCardIndexs.Add(indexOfSelectedCards[i]);

                if (!PullCardFromThrownCards.instance.isThrownCardSelected)
                {
                    // Hand cards are found by the object name "Card_" plus their hand index, so
                    // the names must follow that pattern.
                    ms.bigCardGameObjectList.Add(GameObject.Find("Card_" + indexOfSelectedCards[i]));
                    PullCardFromThrownCards.instance.indexOfThrownCardInSelectedCardStack = -1;
                }
                else
                {
                    PullCardFromThrownCards.instance.isThrownCardSelected = false;

                    // Builds a new UI card for the picked-up discard, tagged "Card_drop", with an
                    // Image and a Button that calls SelectCardToStack. dropCard is the top of the
                    // pile, the last child of thrownCardImgParent.
                    GameObject card = new GameObject("Card_drop");
                    GameObject dropCard =
                        thrownCardImgParent.transform.GetChild(thrownCardImgParent.transform.childCount - 1).gameObject;
                    card.tag = "Card_drop";
                    Card droppedCard = new Card(PullCardFromThrownCards.instance.cardNumOfSelectedThrownCard);

                    Image img = card.AddComponent<Image>();
                    img.color = new Color(1, 1, 1, 1);
                    Button button = card.AddComponent<Button>();
                    button.onClick.RemoveAllListeners();
                    button.onClick.AddListener(() => { SelectCardToStack(); });
                    MarkCardsForDye(card);
                    // Linear search by sprite name against droppedCard.cardFileName. With no
                    // match, the Image keeps no sprite.
                    foreach (var cardSprite in AllCardsHolder.instance.cards_spriteSheet)
                    {
                        if (cardSprite.name == droppedCard.cardFileName)
                        {
                            card.GetComponent<Image>().sprite = cardSprite;
                            break;
                        }
                    }

                    // isThisFirstHandOpen stays true only when no entry of playerData_didOpenned
                    // is true, meaning nobody at the table has opened yet.
                    bool isThisFirstHandOpen = true;
                    for (int i2 = 0; i2 < GameCore.playerData_didOpenned.Length; i2++)
                    {
                        if (GameCore.playerData_didOpenned[i2])
                        {
                            isThisFirstHandOpen = false;
                        }
                    }

                    // Called after the sprite is set, so the Image takes that sprite's pixel size.
                    card.GetComponent<Image>().SetNativeSize();

                    ms.bigCardGameObjectList.Add(card);

                    PullCardFromThrownCards.instance.isThrownCardSelected = false;
                    PullCardFromThrownCards.instance.cardNumOfSelectedThrownCard = 0;

                    Sequence sequence = DOTween.Sequence();

                    // Fades the top discard and its first child over 0.4 seconds.
                    // GiveTheOtherCardsToPlayer is called either way, getting a null-equivalent
                    // object when the pile top is missing.
                    if (dropCard)
                    {
                        sequence.Join(dropCard.GetComponent<Image>().DOFade(0, .4f));
                        sequence.Join(dropCard.transform.GetChild(0).GetComponent<Image>().DOFade(0, .4f));
                        GiveTheOtherCardsToPlayer(dropCard, isThisFirstHandOpen);
                    }
                    else
                    {
                        GiveTheOtherCardsToPlayer(dropCard, isThisFirstHandOpen);
                    }

                    // Taking the discard ends the draw phase: drawing is turned off and throwing
                    // is turned on.
                    GameCore.canPullCard = false;
                    GameCore.canThrowCard = true;
                }
            }

            GamePlayHelper.playerCardSets.Add(ms);

            if (!isOpeningAllowed)
            {
                if (!GameCore.playerData_didOpenned[0])
                {
                    // Would recount the hand: total cards in playerCardSets against the children
                    // of playerCards. On a mismatch it collects the non-negative entries of
                    // GameLogic.playerCards row 0 over all 108 slots, removes one copy of each
                    // melded card, and counts the leftovers that pass singleBotTileIsCheck.
                    int counter = 0;
                    for (int i = 0; i < GamePlayHelper.playerCardSets.Count; i++)
                    {
                        counter += GamePlayHelper.playerCardSets[i].cardNumbers.Count;
                    }

                    if (playerCards.transform.childCount != counter)
                    {
                        List<int> tmpNums = new List<int>();
                        for (int i = 0; i < 108; i++)
                        {
                            if (GameLogic.playerCards[0, i] >= 0)
                            {
                                tmpNums.Add(GameLogic.playerCards[0, i]);
                            }
                        }

                        for (int i = 0; i < GamePlayHelper.playerCardSets.Count; i++)
                        {
                            for (int j = 0; j < GamePlayHelper.playerCardSets[i].cardNumbers.Count; j++)
                            {
                                for (int k = 0; k < tmpNums.Count; k++)
                                {
                                    if (tmpNums[k] == GamePlayHelper.playerCardSets[i].cardNumbers[j])
                                    {
                                        tmpNums.RemoveAt(k);
                                        break;
                                    }
                                }
                            }
                        }

                        int counter2 = 0;
                        for (int i = 0; i < tmpNums.Count; i++)
                        {
                            if (GamePlayHelper.singleBotTileIsCheck(tmpNums[i], 0))
                            {
                                counter2++;
                                continue;
                            }
                        }

                        // Opening is allowed when at most one leftover card fails the check. With
                        // 4 leftovers, 3 passing is enough.
                        if (counter2 >= tmpNums.Count - 1)
                        {
                            isOpeningAllowed = true;
                        }
                    }
                }
            }

            if (isOpeningAllowed)
            {
                int totalCardCount = 0;
                for (int i = 0; i < GamePlayHelper.playerCardSets.Count; i++)
                {
                    totalCardCount += GamePlayHelper.playerCardSets[i].cardNumbers.Count;
                }

                // The first meld marks seat 0 as opened. The player, the partner and seat 2 are
                // marked as opened only if the turn total has reached pointNeedToOpen.
                if (!GameCore.playerData_didOpenned[0])
                {
                    GameCore.playerData_didOpenned[0] = true;

                    if (GameCore.totalPointsThisTurn >= pointNeedToOpen)
                    {
                        isPlayerOpenedHand = true;
                        isMyMateOpenedHand = true;
                        GameCore.playerData_didOpenned[2] = true;
                    }

                    GameCore.IS_OPENNED_AND_FINISHED = true;
                }

                // Rebuilt from the hand cards whose first child Image is still visible (alpha
                // above 0).
                setGameObjects = new List<GameObject>();
                foreach (Transform child in playerCards.transform)
                {
                    if (child.GetChild(0).gameObject.GetComponent<Image>().color.a > 0)
                    {
                        setGameObjects.Add(child.gameObject);
                    }
                }


                // A canasta-sized meld takes middleSmallCardObjects.Count as its key, replacing
                // the index found by the rank search.
                if (selectedCardStack.Count >= RulesOfCanasta.instance.minCardStackNeededForCanasta)
                {
                    tileIndex = middleSmallCardObjects.Count;
                }

                // isMixedCanasta only means the meld is canasta-sized. naturalCanasta turns false
                // when any card is 52 or in wildCardNumbers. The bonus goes to the score only when
                // canastas has no entry for tileIndex yet, so one key pays out once.
                bool naturalCanasta = true;
                bool isMixedCanasta = false;
                if (selectedCardStack.Count >= RulesOfCanasta.instance.minCardStackNeededForCanasta)
                {
                    isMixedCanasta = true;
                }

                if (isMixedCanasta)
                {
                    for (int i2 = 0; i2 < ms.cardNumbers.Count; i2++)
                    {
                        if (ms.cardNumbers[i2] == 52)
                        {
                            naturalCanasta = false;
                        }

                        for (int ii2 = 0; ii2 < RulesOfCanasta.instance.wildCardNumbers.Count; ii2++)
                        {
                            if (ms.cardNumbers[i2] == RulesOfCanasta.instance.wildCardNumbers[ii2])
                            {
                                naturalCanasta = false;
                            }
                        }
                    }

                    if (naturalCanasta && !canastas.ContainsKey(tileIndex))
                    {
                        Debug.LogWarning("TILE INDEX:" + tileIndex);
                        GameCore.totalPointsThisTurn += RulesOfCanasta.instance.NATURAL_CANASTA_POINT;
                        canastas.Add(tileIndex, 1);
                        Debug.LogWarning("<color=red>NATUREL KANASTA OLDU.</color>");
                        RulesOfCanasta.instance.isCanastaDone = true;
                    }
                    else if (!naturalCanasta && !canastas.ContainsKey(tileIndex))
                    {
                        canastas.Add(tileIndex, 1);
                        GameCore.totalPointsThisTurn += RulesOfCanasta.instance.MIXED_CANASTA_POINT;
                        Debug.LogWarning("<color=red>MIXED KANASTA OLDU.</color>");
                        RulesOfCanasta.instance.isCanastaDone = true;
                    }

                    AINameGenerator.instance.ourTeamText.text =
                        AINameGenerator.instance.fullOurTeamText + "(" + (GameCore.totalPointsThisTurn +
                                                                          GameCore.redThreeBonus)
                        + ")";
                }


                // Hides the uncheck control once the meld is accepted.
                if (uncheckGameObject.activeInHierarchy)
                {
                    uncheckGameObject.SetActive(false);
                }

                // With both rows empty the hand is gone, so OpenHandWhenTweenFinishs is told that
                // no move animation started.
                bool isMoveAnimStarted = true;

                if (upperRow.Count == 0 && middleRow.Count == 0)
                {
                    isMoveAnimStarted = false;
                }

                OpenHandWhenTweenFinishs(isMoveAnimStarted);

                // The "HandOpenedFirstTime" preference is saved only outside the tutorial. Both
                // branches realign the hand.
                if (!tutorialManager.isTutorialActive)
                {
                    PlayerPrefs.SetInt("HandOpenedFirstTime", 1);
                    AlignOnButtonClick(true);
                }
                else
                {
                    AlignOnButtonClick(true);
                }

                SortCardLayers();

                // Clears the selection state so the next OpenHand call starts from an empty stack
                // and the natural-card flag is reset.
                totalScoreText.text = string.Empty;
                totalPointsBeforeOpenHandFunc = 0;
                selectedCardStack.Clear();
                indexOfSelectedCards.Clear();
                isStackContainsNaturalCard = false;
            }

            // After a new meld empties the hand, a finished canasta ends the game. Otherwise the
            // last cards are given back and the method returns before
            // GiveOtherCardsAfterPassOpenPoint.
            if (upperRow.Count == 0 && middleRow.Count == 0)
            {
                if (RulesOfCanasta.instance.isCanastaDone)
                {
                    StartCoroutine(FinishGame(0, 1f));
                }
                else
                {
                    Debug.LogWarning("ms.bigCardGameObjectList.Count:" + ms.bigCardGameObjectList.Count);

                    cardMoveAnimFinished = false;
                    cardMoveAllAnimFinished = false;
                    StartCoroutine(GiveBackLastCardsToPlayer(true, true));

                    Debug.LogWarning("GameCore.playerData_didOpenned[0]->" + GameCore.playerData_didOpenned[0]);

                    // If a discard was taken this turn but the player still has not opened, play
                    // goes back to the draw phase and the pull arrow is faded in. In every other
                    // case the player must throw next.
                    if (PullCardFromThrownCards.instance.thrownCardSelectedInThisTurn && !isPlayerOpenedHand)
                    {
                        Debug.LogWarning("hiç kart kalmadı ve el açılmamış.");
                        GameCore.canPullCard = true;
                        GameCore.canThrowCard = false;
                        arrowPull.GetComponent<Image>().DOKill();
                        arrowThrow.GetComponent<Image>().DOKill();
                        bg_Stroke.GetComponent<Image>().DOKill();
                        arrowPull.GetComponent<Image>().DOFade(1, .75f);
                        arrowThrow.GetComponent<Image>().DOFade(0, .75f);
                        bg_Stroke.GetComponent<Image>().DOFade(0, .75f);
                        giveOtherCardsAfterPassOpenPoint = false;
                        giveOnlyFirstOneAfterPassOpenPoint = false;
                        PullCardFromThrownCards.instance.thrownCardSelectedInThisTurn = false;
                    }
                    else
                    {
                        Debug.LogWarning("hiç kart kalmadı ve el açılmış.");
                        GameCore.canPullCard = false;
                        GameCore.canThrowCard = true;
                        giveOtherCardsAfterPassOpenPoint = false;
                        giveOnlyFirstOneAfterPassOpenPoint = false;
                        PullCardFromThrownCards.instance.thrownCardSelectedInThisTurn = false;
                    }

                    return;
                }
            }

            // Reached only after a new meld that leaves cards in hand.
            GiveOtherCardsAfterPassOpenPoint();
        }
    }

    /// <summary>
    /// Once the turn total reaches pointNeedToOpen, schedules the rest of the discard pile to be
    /// handed over. This happens only if the pile has a top card and
    /// giveOtherCardsAfterPassOpenPoint is set.
    /// </summary>
    private void GiveOtherCardsAfterPassOpenPoint()
    {
        Debug.LogWarning("TOTAL POINTS THIS TURN:" + GameCore.totalPointsThisTurn);
        if (GameCore.totalPointsThisTurn >= pointNeedToOpen)
        {
            GameObject topDropCard = null;
            if (thrownCardImgParent.transform.childCount > 0)
            {
                topDropCard =
                    thrownCardImgParent.transform.GetChild(thrownCardImgParent.transform.childCount - 1).gameObject;
            }


            if (topDropCard)
            {
                if (giveOtherCardsAfterPassOpenPoint)
                {
                    Sequence sequence = DOTween.Sequence();

                    GameObject dropCard =
                        thrownCardImgParent.transform.GetChild(thrownCardImgParent.transform.childCount - 1)
                            .gameObject;
                    int numOfDropCard = dropCard.GetComponent<CardNumberHolder>().numberOfCard;

                    // With giveOnlyFirstOneAfterPassOpenPoint set, only the last droppedCardList
                    // entry is removed. Otherwise the whole list is cleared.
                    if (giveOnlyFirstOneAfterPassOpenPoint)
                    {
                        droppedCardList.Remove(droppedCardList[droppedCardList.Count - 1]);
                    }
                    else
                    {
                        droppedCardList.Clear();
                    }

                    sequence.Join(topDropCard.GetComponent<Image>().DOFade(0, .4f));
                    sequence.Join(topDropCard.transform.GetChild(0).GetComponent<Image>().DOFade(0, .4f));
                    // The handover and the destruction of the top card wait until both 0.4-second
                    // fades finish.
                    sequence.OnComplete(() =>
                    {
                        OnCompleteGiveOtherCardsAfterPassOpenPoint(topDropCard);
                    });
                    // Cleared right away rather than in the callback, so a second call before the
                    // fade ends schedules nothing.
                    giveOtherCardsAfterPassOpenPoint = false;
                }
            }
        }
    }

    private void OnCompleteGiveOtherCardsAfterPassOpenPoint(GameObject topdropCard)
    {
        // giveOnlyFirstOneAfterPassOpenPoint is read when the tween completes, not when it was
        // scheduled.
        GiveTheOtherCardsToPlayer(null, giveOnlyFirstOneAfterPassOpenPoint);
        DestroyImmediate(topdropCard);
    }

    /// <summary>
    /// Shows the message over the warning panel, then fades both out after a moment. A new message
    /// stops the fades of the one before.
    /// </summary>
    public void SetWarning(string message)
    {
        // Stops any running fades first, so a new message restarts the cycle instead of being
        // hidden by an older fade-out.
        parentOfWarnings.DOKill();
        gameWarningText.DOKill();
        gameWarningText.text = message;
        parentOfWarnings.DOFade(1f, 0.3f);
        gameWarningText.DOFade(1f, 0.3f).OnComplete(() =>
        {
            // Full cycle: 0.3 seconds in, a 2-second wait, then 0.3 seconds out, about 2.6
            // seconds. The text is emptied only after the fade-out completes.
            parentOfWarnings.DOFade(0f, 0.3f).SetDelay(2f);
            gameWarningText.DOFade(0f, 0.3f).SetDelay(2f).OnComplete(() => { gameWarningText.text = string.Empty; });
        });
    }
}
