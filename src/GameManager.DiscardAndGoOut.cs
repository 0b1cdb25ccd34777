/*
 * Handles the discard by seat 0, the hand shown in playerCards, and the table view around it.
 * ThrowAwayCard checks the selection and the opening points. It then either takes back the cards
 * laid this turn, ends the round, or commits the discard: it removes the card from
 * GameLogic.playerCards, the rows and the scene, adds a sprite to the discard pile and passes the
 * turn. OnPlayerIsleAnimation zooms onto the laid sets and greys those that cannot take another
 * wild card, and OnPlayerIsleUndoAnimation, which also runs when a wild card is discarded,
 * restores the view. UnCheckAllSelectedCards and the SetImage coroutines keep the highlight and
 * overlay images in step with selectedCardStack, upperRow and middleRow. The last methods let seat
 * 2 go out or discard once the may-I-go-out panel has been shown.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public partial class GameManager : MonoBehaviour
{
    private static readonly string PasswordHash = "YOUR_PASSWORD_HASH";
    private static readonly string SaltKey = "YOUR_SALT_KEY";
    private static readonly string VIKey = "YOUR_IV_KEY_HERE";

    public enum KatlamaMode
    {
        Katlamali,
        Katlamasiz
    }

    /// <summary>
    /// Branches on the selection. One card while this turn's laid sets fall short of
    /// pointNeedToOpen takes those sets back. One card otherwise is discarded. More than one card,
    /// or none, only shows warning 12 or 13.
    /// </summary>
    public void ThrowAwayCard()
    {
        Debug.Log("<color=red>TotalPointsThisTurn:</color>" + GameCore.totalPointsThisTurn);
        Debug.Log("<color=red>middlecardSetCounterThisTurn:</color>" + middleCardSetCounterThisTurn);
        Debug.Log("<color=red>GameCore.playerData_didOpenned[2]:</color>" + GameCore.playerData_didOpenned[2]);
        // Sets were laid this turn (counter above zero) but their points fall short, for example
        // 40 against a pointNeedToOpen of 50, so the discard is refused.
        if (
                GameCore.totalPointsThisTurn < pointNeedToOpen && middleCardSetCounterThisTurn>0
                &&
                selectedCardStack.Count == 1 && indexOfSelectedCards[0] != -1
           )
        {
            Debug.LogWarning("THROW AWAY CARD.");
            // Turkish text is the default, and the switch swaps in the selected language; any
            // other language keeps Turkish. The same pattern is used for each warning index below.
            string printText = LanguageManager.instance.setWarningTR[11];
            switch (LanguageManager.instance.selectedLanguage)
            {
                case LanguageManager.Languages.English:
                    printText = LanguageManager.instance.setWarningEng[11];
                    break;
                case LanguageManager.Languages.German:
                    printText = LanguageManager.instance.setWarningGer[11];
                    break;
                case LanguageManager.Languages.Spanish:
                    printText = LanguageManager.instance.setWarningSpanish[11];
                    break;
                default:
                    break;
            }
            playerJokerIsle.SetActive(false);
            SetWarning(printText);
            // Seat 0 is marked as not opened and its turn points are zeroed, so the team label
            // then shows only redThreeBonus in brackets.
            GameCore.playerData_didOpenned[0] = false;
            GameCore.totalPointsThisTurn = 0;
            AINameGenerator.instance.ourTeamText.text = AINameGenerator.instance.fullOurTeamText + "(" + (GameCore.totalPointsThisTurn + GameCore.redThreeBonus).ToString() + ")";
            totalScoreText.text = string.Empty;
            // The coroutine returns the cards laid this turn over later frames while this method
            // carries on.
            StartCoroutine(GiveBackLastCardsToPlayer(false, false));

            UnCheckAllSelectedCards();
            // With this flag set, the turn goes back to the pull step: pulling is allowed and
            // throwing is blocked. DOKill stops any running fade on the three images so the new
            // fades are not overridden.
            if (giveOtherCardsAfterPassOpenPoint)
            {
                GameCore.canPullCard = true;
                GameCore.canThrowCard = false;
                arrowPull.GetComponent<Image>().DOKill();
                arrowThrow.GetComponent<Image>().DOKill();
                bg_Stroke.GetComponent<Image>().DOKill();
                arrowPull.GetComponent<Image>().DOFade(1f, 0.75f);
                arrowThrow.GetComponent<Image>().DOFade(0f, 0.75f);
                bg_Stroke.GetComponent<Image>().DOFade(0f, 0.75f);
                giveOtherCardsAfterPassOpenPoint = false;
                giveOnlyFirstOneAfterPassOpenPoint=false;
                PullCardFromThrownCards.instance.thrownCardSelectedInThisTurn = false;//her tur 1 kere thrown card çekilebiliyor.
            }
        }
        else if (selectedCardStack.Count == 1)
        {
            if (!tutorialManager.isTutorialActive)
            {
                // A last card in hand with a canasta done means going out: the round ends one
                // second later, and the discard bookkeeping below still runs.
                if (upperRow.Count + middleRow.Count == 1 && RulesOfCanasta.instance.isCanastaDone)
                {
                    StartCoroutine(FinishGame(0, 1f));
                }
                else
                {
                    // A last card without a canasta cannot be discarded. The laid cards are given
                    // back and the method returns before any state below changes.
                    if (upperRow.Count + middleRow.Count == 1 && !RulesOfCanasta.instance.isCanastaDone)
                    {
                        // Clears the wild-card laying state when the refused card is wild or card
                        // 52.
                        if (RulesOfCanasta.instance.wildCardNumbers.Contains(selectedCardStack[0]) || selectedCardStack[0] == 52)
                        {
                            isWildCardSelectedForIsle = false;
                            inputCounter = 0;
                            playerJokerIsle.SetActive(false);
                        }
                        Debug.LogWarning("upperRow.Count + middleRow.Count == 1-->" + ms.bigCardGameObjectList.Count);
                        StartCoroutine(GiveBackLastCardsToPlayer(true, false));
                        return;
                    }
                    // Starts the bots' turn; the main-deck check further down can cancel it.
                    instance.InvokePlayBot();
                }
            }
            else
            {
                tutorialManager.PlayTutorial();
            }

            // From here the discard is committed for seat 0.
            middleCardSetCounterThisTurn = 0;
            WritePunishmentPoints();

            // Unity's bool test on a GameObject. With no dragged card, the hand card whose child 0
            // highlight is visible is taken; the loop does not break, so with several the last one
            // wins.
            if (!cardThatWillBeThrown)
            {
                foreach (Transform item in playerCards.transform)
                {
                    if (item.GetChild(0).GetComponent<Image>().color.a > 0f)
                    {
                        cardThatWillBeThrown = item.gameObject;
                    }
                }
            }

            // The object's name gives its slot in playerCardList, and the same index is used as
            // the column of row 0 in GameLogic.playerCards.
            int index = FindIndexOnThePlayerCardList(cardThatWillBeThrown.name);
            int number = playerCardList[index].cardNum;
            // Discarding a wild card or card 52 closes the zoomed laying view.
            if (number == 52 || RulesOfCanasta.instance.wildCardNumbers.Contains(number))
            {
                OnPlayerIsleUndoAnimation();
            }
            // -1 marks the slot as empty in the logical hand, the same marker goOutResume skips.
            GameLogic.playerCards[0, index] = -1;
            if (lastGameobjectsGivenBeforeOpenHand.Count > 0)
            {
                lastGameobjectsGivenBeforeOpenHand.Clear();
            }

            GamePlayHelper.singleBotTileIsCheck(number, 0);

            // The per-turn pull flags are reset so the next turn can pull from the deck or the
            // discard pile again.
            PullCardFromDeckScript.instance.isCardPulledFromDeck = false;
            PullCardFromThrownCards.instance.thrownCardSelectedInThisTurn = false;

            tempOpenedCardnumbers.Clear();
            tempOpenedCardIndexs.Clear();

            Debug.LogWarning("Player Kartı attı.");
            isHandTutorialShowThisTurn = false;
            giveOnlyFirstOneAfterPassOpenPoint = false;
            giveOtherCardsAfterPassOpenPoint = false;
            isWildCardSelectedForIsle = false;
            inputCounter = 0;
            playerJokerIsle.SetActive(false);
            Debug.Log("<color=red>inputCounter</color>" + inputCounter);
            // Cards the player added to laid sets this turn lose that mark.
            foreach (Transform item in openedCards.transform)
            {
                item.GetComponent<CardNumberHolder>().isCardAddedFromMainPlayer = false;
            }
            // The "you must discard" warning (index 20), in whichever language it was shown, fades.
            if (instance.gameWarningText.text.Equals(LanguageManager.instance.setWarningTR[20]) || instance.gameWarningText.text.Equals(LanguageManager.instance.setWarningEng[20])
                || instance.gameWarningText.text.Equals(LanguageManager.instance.setWarningGer[20]) || instance.gameWarningText.text.Equals(LanguageManager.instance.setWarningSpanish[20]))
            {
                instance.parentOfWarnings.DOFade(0f, 0.3f);
                instance.gameWarningText.DOFade(0f, 0.3f).OnComplete(() => { instance.gameWarningText.text = string.Empty; });
            }
            arrowThrow.GetComponent<Image>().DOFade(0f, 0.75f);
            bg_Stroke.GetComponent<Image>().DOFade(0f, 0.75f);

            flipCard_2.Play();
            ChangeDropCardsImageOnDropTable_2(number);//Saçma gibi duruyor...Sadece bir kart'ın sprıt'ı kullanıldığı için bu kart ekstradan oluşturuluyor...

            // Removes the hand object from the rows and destroys it at once, so AlignOnButtonClick
            // below lays out the hand without it.
            DestroyDragCard();
            // The turn passes downward with wraparound: seat 0 becomes -1, which wraps to 3.
            GameLogic.in_game_player_turn--;
            if (GameLogic.in_game_player_turn < 0)
            {
                GameLogic.in_game_player_turn = 3;
            }

            // An empty main deck ends the round right after this discard, so the bot started
            // above does not play.
            if (GameLogic.getNumOfCardsInMainDeck() < 1)
            {
                CancelInvoke("PlayBotHand");
                instance.OnFinishAction(-1, GameCore.playSpeedTurn);
            }

            // playerCardList keeps the slot but with cardNum -1, matching the -1 in GameLogic.
            playerCardList[index].cardNum = -1;
            UpdateTotalDeckCardsOnStartOfGame();
            GameCore.canThrowCard = false;
            // Must come before UnCheckAllSelectedCards, which clears the selectedCardStack this
            // line reads.
            Card card = new Card(selectedCardStack[0]);
            droppedCardList.Add(card);

            UnCheckAllSelectedCards();
            totalPointsBeforeOpenHandFunc = 0;

            totalScoreText.text = string.Empty;
            if (!tutorialManager.isTutorialActive)
            {
                AlignOnButtonClick(true);
            }
        }
        else if (selectedCardStack.Count != 0)
        {
            string printText = LanguageManager.instance.setWarningTR[12];
            switch (LanguageManager.instance.selectedLanguage)
            {
                case LanguageManager.Languages.English:
                    printText = LanguageManager.instance.setWarningEng[12];
                    break;
                case LanguageManager.Languages.German:
                    printText = LanguageManager.instance.setWarningGer[12];
                    break;
                case LanguageManager.Languages.Spanish:
                    printText = LanguageManager.instance.setWarningSpanish[12];
                    break;
                default:
                    break;
            }
            SetWarning(printText);
        }
        else
        {
            string printText = LanguageManager.instance.setWarningTR[13];
            switch (LanguageManager.instance.selectedLanguage)
            {
                case LanguageManager.Languages.English:
                    printText = LanguageManager.instance.setWarningEng[13];
                    break;
                case LanguageManager.Languages.German:
                    printText = LanguageManager.instance.setWarningGer[13];
                    break;
                case LanguageManager.Languages.Spanish:
                    printText = LanguageManager.instance.setWarningSpanish[13];
                    break;
                default:
                    break;
            }
            SetWarning(printText);
        }
    }

    void GiveBackLastCardsArchievedFromThrownCards()
    {
    }

    /// <summary>
    /// Builds a discard-pile image from the sprite on cardThatWillBeThrown, and does nothing when
    /// that is null. The new object carries the card number in a CardNumberHolder and ignores UI
    /// raycasts, so it catches no clicks. dropCardCounter makes each name distinct, for example
    /// DropCard_0, then DropCard_1.
    /// </summary>
    void ChangeDropCardsImageOnDropTable(int cardNum)
    {
        if (cardThatWillBeThrown)
        {
            Sprite sp = cardThatWillBeThrown.GetComponent<Image>().sprite;
            GameObject dropCard = new GameObject("DropCard_" + dropCardCounter);
            dropCard.AddComponent<CardNumberHolder>();
            dropCard.GetComponent<CardNumberHolder>().numberOfCard = cardNum;
            dropCardCounter++;
            dropCard.AddComponent<Image>();
            Image dropCardImage = dropCard.GetComponent<Image>();
            dropCardImage.raycastTarget = false;
            dropCardImage.sprite = sp;
            // SetNativeSize sizes the image to its sprite, and the 0.6 scale below then shrinks
            // it.
            dropCardImage.SetNativeSize();
            dropCardImage.color = new Color(1f, 1f, 1f, 1f);
            // Passing false keeps the new object's local values, so it sits at the parent's
            // origin.
            dropCard.transform.SetParent(thrownCardImgParent.transform, false);
            dropCard.transform.DOMove(thrownCardImgParent.transform.position, 1f);

            // Wild cards and card 52 lie sideways, turned 90 degrees almost instantly.
            if (RulesOfCanasta.instance.wildCardNumbers.Contains(cardNum) || cardNum == 52)
            {
                dropCard.transform.DORotate(new Vector3(0f, 0f, 90f), 0.01f);
            }

            dropCard.GetComponent<RectTransform>().localScale = new Vector3(0.6f, 0.6f, 0.6f);

            MarkCardsForDye(dropCard);
        }
    }

    /// <summary>
    /// Builds the same discard-pile image, but takes the sprite from AllCardsHolder's sheet by
    /// matching Card.cardFileName; ThrowAwayCard uses this version.
    /// </summary>
    void ChangeDropCardsImageOnDropTable_2(int cardNum)
    {
        Card card = new Card(cardNum);
        Sprite desiredImg = null;
        // The loop does not break, so the last sprite with a matching name wins; with no match the
        // sprite stays null.
        for (int i = 0; i < AllCardsHolder.instance.cards_spriteSheet.Count; i++)
        {
            if (card.cardFileName == AllCardsHolder.instance.cards_spriteSheet[i].name)
            {
                desiredImg = AllCardsHolder.instance.cards_spriteSheet[i];
            }
        }

        GameObject dropCard = new GameObject("DropCard_" + dropCardCounter);
        dropCard.AddComponent<CardNumberHolder>();
        dropCard.GetComponent<CardNumberHolder>().numberOfCard = cardNum;
        dropCardCounter++;
        dropCard.AddComponent<Image>();
        Image dropCardImage = dropCard.GetComponent<Image>();
        dropCardImage.raycastTarget = false;
        dropCardImage.sprite = desiredImg;
        dropCardImage.SetNativeSize();
        dropCardImage.color = new Color(1f, 1f, 1f, 1f);
        dropCard.transform.SetParent(thrownCardImgParent.transform, false);
        dropCard.transform.DOMove(thrownCardImgParent.transform.position, 1f);

        if (RulesOfCanasta.instance.wildCardNumbers.Contains(cardNum) || cardNum == 52)
        {
            dropCard.transform.DORotate(new Vector3(0f, 0f, 90f), 0.01f);
        }

        dropCard.GetComponent<RectTransform>().localScale = new Vector3(0.6f, 0.6f, 0.6f);

        MarkCardsForDye(dropCard);
    }

    /// <summary>
    /// The order matters: the image is hidden and the rows are cleaned while the reference is still
    /// live. DestroyImmediate then removes the object in this frame, rather than at the end of the
    /// frame as Destroy would.
    /// </summary>
    void DestroyDragCard()
    {
        cardThatWillBeThrown.GetComponent<Image>().enabled=false;
        FixTheRows();
        DestroyImmediate(cardThatWillBeThrown);
    }

    /// <summary>
    /// Iterates array copies so List.Remove does not shift items under the loop index; each match
    /// of cardThatWillBeThrown is removed from upperRow and middleRow.
    /// </summary>
    void FixTheRows()
    {
        GameObject[] upperRowCopy = upperRow.ToArray();
        for (int i = 0; i < upperRowCopy.Length; i++)
        {
            if (upperRowCopy[i] == cardThatWillBeThrown)
            {
                upperRow.Remove(upperRowCopy[i]);
            }
        }
        GameObject[] middleRowCopy = middleRow.ToArray();
        for (int i = 0; i < middleRowCopy.Length; i++)
        {
            if (middleRowCopy[i] == cardThatWillBeThrown)
            {
                middleRow.Remove(middleRowCopy[i]);
            }
        }
    }

    /// <summary>
    /// The AI backgrounds slide to their animation spots, BG scales to 1.4 and the openedCards_2
    /// images turn fully transparent.
    /// </summary>
    void OnPlayerIsleAnimation()
    {
        AI_1_BG_Transform.DOMove(AI_1_BG_AnimPos.position, 0.5f);
        AI_2_BG_Transform.DOMove(AI_2_BG_AnimPos.position, 0.5f);
        AI_3_BG_Transform.DOMove(AI_3_BG_AnimPos.position, 0.5f);

        BG.DOScale(1.4f, 0.4f);

        foreach (Transform item in openedCards_2.transform)
        {
            if (item.GetComponent<Image>())
            {
                item.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
            }
        }

        // Null entries are dropped from each laid set. A removal inside a forward loop moves the
        // next entry into slot j, which the loop then steps past, so the second pass catches nulls
        // the first one stepped over.
        for (int i = 0; i < middleSmallCardObjects.Count; i++)
        {
            for (int j = 0; j < middleSmallCardObjects[i].Count; j++)
            {
                if (middleSmallCardObjects[i][j] == null)
                {
                    Debug.LogWarning("NULL FOUND");
                    middleSmallCardObjects[i].Remove(middleSmallCardObjects[i][j]);
                }
            }
        }
        for (int i = 0; i < middleSmallCardObjects.Count; i++)
        {
            for (int j = 0; j < middleSmallCardObjects[i].Count; j++)
            {
                if (middleSmallCardObjects[i][j] == null)
                {
                    Debug.LogWarning("NULL FOUND 2");
                    middleSmallCardObjects[i].Remove(middleSmallCardObjects[i][j]);
                }
            }
        }

        // Counts wild cards per set, keyed by set index 0 to Count-1 so the loop below can read
        // them by i. A card counts when numberOfCard % 13 is 0; 52 % 13 is also 0.
        Dictionary<int, int> wildCardCountFromIndex = new Dictionary<int, int>();

        Debug.LogWarning("middleSmallCardObjects.Count->" + middleSmallCardObjects.Count);
        for (int i = 0; i < middleSmallCardObjects.Count; i++)
        {
            int count = 0;
            for (int j = 0; j < middleSmallCardObjects[i].Count; j++)
            {
                if (middleSmallCardObjects[i][j] != null && (middleSmallCardObjects[i][j].GetComponent<CardNumberHolder>().numberOfCard % 13 == 0
                    || middleSmallCardObjects[i][j].GetComponent<CardNumberHolder>().numberOfCard == 52))
                {
                    ++count;
                }
            }
            wildCardCountFromIndex.Add(i, count);
        }
        for (int i = 0; i < wildCardCountFromIndex.Count; i++)
        {
            Debug.Log("wildCardCountFromIndex[i]->" + wildCardCountFromIndex[i]);
            int currentCardSetCardCount = middleSmallCardObjects[i].Count;
            int currentCardSetWildCard = wildCardCountFromIndex[i];
            int naturalCardCount = currentCardSetCardCount - currentCardSetWildCard;
            Debug.LogWarning("RESuLT:" + naturalCardCount);
            // A set stays open only while natural cards outnumber wild cards: 3 naturals and 2
            // wilds continue, while 2 and 2 grey the whole set to RGB 94/255.
            if (naturalCardCount > currentCardSetWildCard)
            {
                Debug.LogWarning(i + " . tile a ekleme yapılabilir.");
                continue;
            }
            else
            {
                for (int j = 0; j < middleSmallCardObjects[i].Count; j++)
                {
                    middleSmallCardObjects[i][j].GetComponent<Image>().color = new Color(94f / 255f, 94f / 255f, 94f / 255f,1f);
                }
            }
        }

        // After warning 14 is shown, BG and openedCards move and scale to 1.4 over 0.4 s, the
        // opponent label turns transparent and our team label jumps to its second position.
        string printText = LanguageManager.instance.setWarningTR[14];
        switch (LanguageManager.instance.selectedLanguage)
        {
            case LanguageManager.Languages.English:
                printText = LanguageManager.instance.setWarningEng[14];
                break;
            case LanguageManager.Languages.German:
                printText = LanguageManager.instance.setWarningGer[14];
                break;
            case LanguageManager.Languages.Spanish:
                printText = LanguageManager.instance.setWarningSpanish[14];
                break;
            default:
                break;
        }
        SetWarning(printText);
        BG.DOMove(BG_AnimPos.position, 0.4f);
        openedCards.transform.DOMove(openedCardsOnAnimPos.position, 0.4f);
        openedCards.transform.DOScale(new Vector3(1.4f, 1.4f, 1.4f), 0.4f);
        AINameGenerator.instance.opponentTeamText.color = new Color(1f, 1f, 1f, 0f);
        AINameGenerator.instance.ourTeamText.transform.position = ourTeamTextPos_2.position;
    }

    /// <summary>
    /// Sends the same targets back to their first positions and scale 1, and makes every laid-set
    /// image and every openedCards_2 image fully opaque, which clears the grey. playerJokerIsle is
    /// hidden.
    /// </summary>
    public void OnPlayerIsleUndoAnimation()
    {
        AI_1_BG_Transform.DOMove(AI_1_BG_firstPos, 0.5f);
        AI_2_BG_Transform.DOMove(AI_2_BG_firstPos, 0.5f);
        AI_3_BG_Transform.DOMove(AI_3_BG_firstPos, 0.5f);

        BG.DOScale(1f, 0.4f);

        foreach (Transform item in openedCards_2.transform)
        {
            if (item.GetComponent<Image>())
            {
                item.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            }
        }
        for (int i = 0; i < middleSmallCardObjects.Count; i++)
        {
            for (int j = 0; j < middleSmallCardObjects[i].Count; j++)
            {
                middleSmallCardObjects[i][j].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            }
        }
        BG.DOMove(BG_firstPos.position, 0.4f);
        playerJokerIsle.SetActive(false);
        openedCards.transform.DOMove(openedCardsFirstPos, 0.4f);
        openedCards.transform.DOScale(new Vector3(1f, 1f, 1f), 0.4f);
        AINameGenerator.instance.opponentTeamText.color = new Color(1f, 1f, 1f, 1f);
        AINameGenerator.instance.ourTeamText.transform.position = ourTeamTextPos_1;
    }

    /// <summary>
    /// Resets all selection state: the selected numbers and indexes, the discard-pile selection
    /// flags, and any visible child-0 highlight on hand and pile cards.
    /// </summary>
    public void UnCheckAllSelectedCards()
    {
        selectedCardStack.Clear();
        indexOfSelectedCards.Clear();
        if (PullCardFromThrownCards.instance.isThrownCardSelected)
        {
            PullCardFromThrownCards.instance.isThrownCardSelected = false;
            PullCardFromThrownCards.instance.thrownCardSelectedInThisTurn = false;
        }
        isStackContainsNaturalCard = false;

        foreach (Transform item in playerCards.transform)
        {
            if (item.GetChild(0).GetComponent<Image>().color.a > 0f)
            {
                item.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
            }
        }
        if (thrownCardImgParent.transform.childCount > 0)
        {
            foreach (Transform item in thrownCardImgParent.transform)
            {
                if (item.GetChild(0).GetComponent<Image>().color.a > 0f)
                {
                    item.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
                }
            }
        }
        // Before seat 0 opens, the score label shows the points toward opening; for example, 30
        // this turn with 50 needed gives 30/50.
        if (!GameCore.playerData_didOpenned[0])
        {
            totalPointsBeforeOpenHandFunc = 0;
            totalScoreText.text = (totalPointsBeforeOpenHandFunc + GameCore.totalPointsThisTurn) + "/" + pointNeedToOpen.ToString();
        }
        uncheckGameObject.SetActive(false);
    }

    /// <summary>
    /// After 0.3 s, drops null entries from row. For each remaining card, it shows the child-1
    /// overlay when singleBotTileIsCheck passes for seat 0 and the card is neither 52 nor a
    /// multiple of 13, and hides it otherwise.
    /// </summary>
    public IEnumerator SetImageActivate(List<GameObject> row)
    {
        yield return new WaitForSeconds(0.3f);
        // A removal shifts the next item into slot i, so i steps back to look at it too.
        for (int i = 0; i < row.Count; i++)
        {
            if (row[i] == null)
            {
                row.RemoveAt(i);
                i--;
            }
        }

        for (int i = 0; i < row.Count; i++)
        {
            int index = instance.FindIndexOnThePlayerCardList(row[i].name);
            int currentCardNumber = instance.playerCardList[index].cardNum;
            bool result = GamePlayHelper.singleBotTileIsCheck(currentCardNumber, 0);
            Debug.Log("RESULT:" + result);
            if (result && currentCardNumber != 52 && currentCardNumber % 13 != 0)
            {
                if (row[i])
                {
                    row[i].transform.GetChild(1).gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                }
            }
            else
            {
                if (row[i])
                {
                    row[i].transform.GetChild(1).gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
                }
            }
        }
    }

    /// <summary>
    /// After 0.1 s, shows the child-1 overlay on hand cards with the same rank as cardNum, where
    /// rank is the number mod 13; for example, 15 and 41 both give 2. Card 52 or a multiple of 13
    /// on either side never matches.
    /// </summary>
    public IEnumerator SetImageActivateOnBot(int cardNum)
    {
        yield return new WaitForSeconds(0.1f);
        Debug.LogWarning("SetImageActivateOnBot-> çalıştı");
        for (int i = 0; i < playerCardList.Count; i++)
        {
            if (playerCardList[i].cardNum % 13 != 0 && playerCardList[i].cardNum != 52 && playerCardList[i].cardNum % 13 == cardNum % 13 &&
                cardNum != 52 && cardNum % 13 != 0)
            {
                // Hand objects are named Card_ plus their playerCardList index. upperRow is
                // searched first, and middleRow only when no match with a hidden overlay turned up
                // there.
                string cardName = "Card_" + i;
                bool isSelected = false;
                GameObject selectedGameObject = null;
                for (int a = 0; a < upperRow.Count; a++)
                {
                    if (upperRow[a].name == cardName)
                    {
                        if (upperRow[a].transform.GetChild(1).GetComponent<Image>().color.a != 1f)
                        {
                            selectedGameObject = upperRow[a];
                            isSelected = true;
                        }
                    }
                }
                if (!isSelected)
                {
                    for (int a = 0; a < middleRow.Count; a++)
                    {
                        if (middleRow[a].name == cardName)
                        {
                            if (middleRow[a].transform.GetChild(1).GetComponent<Image>().color.a != 1f)
                            {
                                selectedGameObject = middleRow[a];
                                isSelected = true;
                            }
                        }
                    }
                }
                if (selectedGameObject)
                {
                    selectedGameObject.transform.GetChild(1).gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                }

            }
        }
    }

    /// <summary>
    /// After 0.3 s, drops null entries from row, then hides the child-1 overlay on every hand card,
    /// whether or not that card is in row.
    /// </summary>
    public IEnumerator SetImageDeactivate(List<GameObject> row)
    {
        yield return new WaitForSeconds(0.3f);
        for (int i = 0; i < row.Count; i++)
        {
            if (row[i] == null)
            {
                row.RemoveAt(i);
                i--;
            }
        }

        for (int i = 0; i < playerCards.transform.childCount; i++)
        {
            if (playerCards.transform.GetChild(i).GetChild(1).GetComponent<Image>().color.a > 0f)
            {
                playerCards.transform.GetChild(i).GetChild(1).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
            }
        }
    }

    /// <summary>
    /// Seat 2 goes out by laying goOutCard. A wild card or card 52 goes on the set with the most
    /// cards, or on the first set that takes it when that one refuses, and any other card uses -1.
    /// It then discards its other card through goOutResume, and the empty hand ends the round.
    /// </summary>
    public void goOutFinishGame()
    {
        // The go-out flow is fixed to seat 2.
        int num_player = 2;

        // Card 52 or a multiple of 13 tries the set from getPerWithMaxNumOfCards first, and the
        // bool result of isleCard decides whether to retry with -1.
        if (instance.goOutCard == 52 || instance.goOutCard % 13 == 0)
        {
            if (!GamePlayHelper.isleCard(instance.goOutCard, num_player, true, GamePlayHelper.getPerWithMaxNumOfCards(num_player), 0))
                GamePlayHelper.isleCard(instance.goOutCard, num_player, true, -1, 0);
        }
        else
        {
            GamePlayHelper.isleCard(instance.goOutCard, num_player, true, -1, 0);
        }

        // The laid card leaves seat 2's hand and the middle sets are repositioned before the
        // discard.
        GameAI.disableTile(num_player, instance.goOutCard);
        instance.UpdateMiddleCardPosition(num_player);
        goOutResume();
    }

    /// <summary>
    /// Seat 2 declines to go out and discards instead. The search picks the first other card in its
    /// hand, and that card is thrown.
    /// </summary>
    public void goOutResume()
    {
        // Falls back to goOutCard when no other card turns up in the 108 slots, where -1 marks an
        // empty slot.
        int cardToThrow = instance.goOutCard;
        int num_player = 2;

        // Example: slots holding -1, then goOutCard 7, then 20 give 20.
        for (int i = 0; i < 108; i++)
        {
            if (GameLogic.playerCards[num_player, i] != -1 && GameLogic.playerCards[num_player, i] != instance.goOutCard)
            {
                cardToThrow = GameLogic.playerCards[num_player, i];
                break;
            }
        }

        GameAI.TILE_WILL_THROW = cardToThrow;
        // The throw animation runs at half the turn speed; a playSpeedTurn of 2 gives 1.
        GameAI.throwCardAnim(num_player, GameCore.playSpeedTurn / 2f);
        mayIGoOutPanel.SetActive(false);
    }

    /// <summary>
    /// After sec seconds, shows the may-I-go-out panel, moved to the last sibling so it draws over
    /// the other UI under the same parent, and fills in seat 2's card count.
    /// </summary>
    public IEnumerator WaitForMayIGoOut(float sec)
    {
        yield return new WaitForSeconds(sec);
        mayIGoOutPanel.SetActive(true);
        mayIGoOutPanel.transform.SetAsLastSibling();
        AI_2_TotalCardsTxt.text = GameAI.countTheCards(2).ToString();
    }

    /// <summary>
    /// Lets callers start the delay without running a coroutine themselves.
    /// </summary>
    public void ActivateWaitTimeForMayIGoOut(float sec)
    {
        StartCoroutine(WaitForMayIGoOut(sec));
    }
}
