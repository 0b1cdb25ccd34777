/*
 * Handles the player drawing from the main deck. GetCard checks the turn flags, draws through
 * GetCardFromDeck, and switches the turn from pulling to throwing. A drawn red three is animated
 * to a bonus slot by OnGetRedThree and scores its bonus. It is then replaced by another draw until
 * a normal card comes or the deck empties. A normal card goes into the first free slot of
 * GameLogic.playerCards and is mirrored in playerCardList. It is given a clickable Image, placed
 * in the shorter hand row, and laid out.
 */
using System;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PullCardFromDeckScript : MonoBehaviour
{
    public static PullCardFromDeckScript instance;
    Color originalColor;
    /// <summary>
    /// Set once a card has been drawn; while it is true GetCard refuses another draw, and GetCard
    /// only ever sets it.
    /// </summary>
    public bool isCardAdded;

    public DraggableItem tempGoDragComponent;

    public Vector3 firstPos;
    int firstSiblingIndex;

    public List<GameObject> redThreeObjs = new List<GameObject>();
    public List<GameObject> redThreeObjsOpponent = new List<GameObject>();

    GameObject tempGo;

    public bool isPulledCardIsRedThree = false;
    public bool isCardPulledFromDeck;

    private void Awake()
    {
        instance = this;
        // The deck image does not catch raycasts itself.
        GetComponent<Image>().raycastTarget = false;
        // Kept so GetCardFromDeck can rebuild the colour with zero alpha.
        originalColor = GetComponent<Image>().color;
        firstPos = transform.position;
    }

    public void GetCard()
    {
        Debug.LogWarning("CANPULLCARD:" + GameCore.canPullCard.ToString() + "");

        // After a successful draw canPullCard is false and canThrowCard true, so a second tap
        // falls to the warning branch instead.
        if (GameCore.canPullCard == true && isCardAdded == false)
        {
            transform.GetComponent<Image>().color = new Color(1f,1f,1f,1f);

            // Moves the deck to the end of its parent's children so it renders above its siblings.
            transform.SetAsLastSibling();
            GetCardFromDeck();

            GameManager.instance.flipCard_1.Play();

            isCardAdded = true;
            GameCore.canPullCard = false;
            GameCore.canThrowCard = true;

            if (TutorialManager.instance.isTutorialActive == true)
                TutorialManager.instance.PlayTutorial();
        }
        else if (GameCore.canThrowCard == true && isCardAdded == true)
        {
            // Turkish text is the default and stays for any language other than English, German or
            // Spanish; entry 20 is read from whichever table applies.
            string warning = LanguageManager.instance.setWarningTR[20];
            switch (LanguageManager.instance.selectedLanguage)
            {
                case LanguageManager.Languages.English:
                    warning = LanguageManager.instance.setWarningEng[20];
                    break;
                case LanguageManager.Languages.German:
                    warning = LanguageManager.instance.setWarningGer[20];
                    break;
                case LanguageManager.Languages.Spanish:
                    warning = LanguageManager.instance.setWarningSpanish[20];
                    break;
                default:
                    break;
            }
            GameManager.instance.SetWarning(warning);
        }
    }

    /// <summary>
    /// cardNum picks the sprite (1 gives sprite 2, anything else sprite 41) and isPlayerOrNot picks
    /// the side; the flying card is a temporary Image created transparent at the deck and destroyed
    /// when its sequence completes.
    /// </summary>
    public void OnGetRedThree(int cardNum, bool isPlayerOrNot)
    {
        Debug.LogWarning("KIRMIZI 3 çektiniz. Bir kart daha veriliyor.");

        GameObject flyingCard = new GameObject("RedThreeCard");
        flyingCard.transform.SetParent(FindObjectOfType<Canvas>().transform, false);
        flyingCard.transform.position = GameManager.instance.deck.transform.position;
        Image redThree = flyingCard.AddComponent<Image>();
        redThree.color = new Color(1f, 1f, 1f, 0f);

        if (cardNum == 1)
        {
            redThree.sprite = AllCardsHolder.instance.cards_spriteSheet[2];
        }
        else
        {
            redThree.sprite = AllCardsHolder.instance.cards_spriteSheet[41];
        }
        redThree.SetNativeSize();
        redThree.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);

        if (isPlayerOrNot)
        {
            // Clamps the counter so it indexes slots 0 to 3: after four red threes the count is 4,
            // the fifth is clamped to 3, reuses slot 3 and sets the count back to 4.
            if (GameManager.instance.redThreeCount > 3)
            {
                GameManager.instance.redThreeCount = 3;
            }

            // Fades in for 0.4 s, moves to the slot in 0.5 s, then shrinks to 0.3; the Join makes
            // the 0.75 s fade-out run alongside the shrink.
            Sequence mySequence = DOTween.Sequence();

            mySequence.Append(redThree.DOFade(1f, 0.4f));
            mySequence.Append(flyingCard.transform.DOMove(redThreeObjs[GameManager.instance.redThreeCount].transform.position, 0.5f));
            mySequence.Append(flyingCard.transform.DOScale(new Vector3(0.3f, 0.3f, 0.3f), 0.5f));
            mySequence.Join(redThree.DOFade(0f, 0.75f));
            mySequence.OnComplete(() => Destroy(flyingCard));

            // Started outside the sequence, so the slot image fades in at once while the flying
            // card is still travelling.
            redThreeObjs[GameManager.instance.redThreeCount].GetComponent<Image>().DOFade(1f, 0.5f);
            GameManager.instance.redThreeCount++;

            // The label shows turn points plus all bonuses; with 120 points and two bonuses of 100
            // it ends in "(320)".
            GameCore.redThreeBonus += RulesOfCanasta.instance.RED_THREE_BONUS;
            AINameGenerator.instance.ourTeamText.text = AINameGenerator.instance.fullOurTeamText + "(" + (GameCore.totalPointsThisTurn + GameCore.redThreeBonus).ToString() + ")";
        }
        else
        {
            if (GameManager.instance.redThreeCountOpponent > 3)
            {
                GameManager.instance.redThreeCountOpponent = 3;
            }

            Sequence mySequence = DOTween.Sequence();

            mySequence.Append(redThree.DOFade(1f, 0.4f));
            mySequence.Append(flyingCard.transform.DOMove(redThreeObjsOpponent[GameManager.instance.redThreeCountOpponent].transform.position, 0.75f));
            // Opponent cards also turn 90 degrees during the first 0.4 s of their 0.75 s move.
            mySequence.Join(flyingCard.transform.DORotate(new Vector3(0f,0f,90f), 0.4f));
            mySequence.Append(flyingCard.transform.DOScale(new Vector3(0.3f, 0.3f, 0.3f), 0.5f));
            mySequence.Join(redThree.DOFade(0f, 0.75f));
            mySequence.OnComplete(() => Destroy(flyingCard));

            redThreeObjsOpponent[GameManager.instance.redThreeCountOpponent].GetComponent<Image>().DOFade(1f, 0.5f);
            GameManager.instance.redThreeCountOpponent++;

            GameCore.redThreeBonusOpponent += RulesOfCanasta.instance.RED_THREE_BONUS;
            AINameGenerator.instance.opponentTeamText.text = AINameGenerator.instance.fullOpponentTeamText + "(" + (GameCore.AIPointsThisTurn + GameCore.redThreeBonusOpponent).ToString() + ")";
        }
    }

    /// <summary>
    /// Called by GetCard and by itself after each red three, so the arrow fades and the deck hiding
    /// repeat for every draw in a chain.
    /// </summary>
    void GetCardFromDeck()
    {
        isCardPulledFromDeck = true;

        Debug.Log("Kart çekildi.");
        GameManager.instance.arrowPull.GetComponent<Image>().DOFade(0f, 1f);
        GameManager.instance.arrowThrow.GetComponent<Image>().DOFade(1f, 1f);

        if(GameManager.instance.isStrokeActive == true)
            GameManager.instance.bg_Stroke.GetComponent<Image>().DOFade(1f, 1f);

        // Hides the deck image with alpha 0; GetCard makes it opaque again on the next draw.
        GetComponent<Image>().color = new Color(originalColor.r, originalColor.b, originalColor.g, 0f);

        Card drawnCard = null;

        // In the tutorial the card is always number 12 and the main deck is not touched.
        if (TutorialManager.instance.isTutorialActive == false)
            drawnCard = new Card(GameLogic.getCardFromMainDeck());
        else
            drawnCard = new Card(12);

        // Card numbers 1 and 27 both go this way, and the drawn card never reaches the hand.
        if (drawnCard.cardNum == 1 || drawnCard.cardNum == 27) //Eğer kırmızı 3 ise
        {
            OnGetRedThree(drawnCard.cardNum, true);

            //Uyari görünsün: Kirmizi 3
            string warning = LanguageManager.instance.setWarningTR[15];
            switch (LanguageManager.instance.selectedLanguage)
            {
                case LanguageManager.Languages.English:
                    warning = LanguageManager.instance.setWarningEng[15];
                    break;
                case LanguageManager.Languages.German:
                    warning = LanguageManager.instance.setWarningGer[15];
                    break;
                case LanguageManager.Languages.Spanish:
                    warning = LanguageManager.instance.setWarningSpanish[15];
                    break;
                default:
                    break;
            }
            GameManager.instance.SetWarning(warning);

            // If the red three was the last card, the counter is refreshed and FinishGame(-1, 1f)
            // ends the game; otherwise the recursion draws a replacement and stops at the first
            // normal card or an empty deck.
            if (GameLogic.getNumOfCardsInMainDeck() < 1)//Eğer deste bittiyse
            {
                GameManager.instance.UpdateTotalDeckCardsOnStartOfGame();

                StartCoroutine(GameManager.instance.FinishGame(-1, 1f));
            }
            else
            {
                GetCardFromDeck();
            }
        }
        else
        {
            // A -1 in indexOfSelectedCards marks the thrown-pile card among the selected cards,
            // and drawing from the deck cancels that selection.
            if (GameManager.instance.thrownCardImgParent.transform.childCount > 0 && GameManager.instance.indexOfSelectedCards.Contains(-1)) //Eğer atılan kartlar arasından bir kart çekildi ise
            {
                GameObject selectedThrownCardObj = GameManager.instance.thrownCardImgParent.transform.GetChild(GameManager.instance.thrownCardImgParent.transform.childCount - 1).gameObject;
                selectedThrownCardObj.transform.GetChild(0).GetComponent<Image>().color = new Color(Color.blue.r, Color.blue.g, Color.blue.b, 0f);

                Debug.LogWarning("PullCardFromThrownCards.instance.indexOfThrownCardInSelectedCardStack->" + PullCardFromThrownCards.instance.indexOfThrownCardInSelectedCardStack);

                // Both lists lose the same index so they stay parallel; the stored index must
                // still lie inside them.
                GameManager.instance.selectedCardStack.RemoveAt(PullCardFromThrownCards.instance.indexOfThrownCardInSelectedCardStack);
                GameManager.instance.indexOfSelectedCards.RemoveAt(PullCardFromThrownCards.instance.indexOfThrownCardInSelectedCardStack);

                // Takes the card's points back out of the pre-opening total, e.g. 70 minus 10 with
                // 0 turn points and 90 needed shows "60/90".
                GameManager.instance.totalPointsBeforeOpenHandFunc -= RulesOfCanasta.instance.FindCardPoint(PullCardFromThrownCards.instance.cardNumOfSelectedThrownCard);
                GameManager.instance.totalScoreText.text = (GameManager.instance.totalPointsBeforeOpenHandFunc + GameCore.totalPointsThisTurn).ToString() + "/" + GameManager.instance.pointNeedToOpen.ToString();

                GameManager.instance.WritePunishmentPoints();

                // Returns the thrown-card selection to its empty state: index -1, not selected,
                // card 0.
                PullCardFromThrownCards.instance.indexOfThrownCardInSelectedCardStack = -1;
                PullCardFromThrownCards.instance.isThrownCardSelected = false;
                PullCardFromThrownCards.instance.cardNumOfSelectedThrownCard = 0;
            }

            // Scans the 108 columns of row 0 for the first -1 (empty) slot; if none is empty,
            // indexToAdd stays 0.
            int indexToAdd = 0;
            for (int i = 0; i < 108; i++)
            {
                if (GameLogic.playerCards[0, i] == -1)
                {
                    indexToAdd = i;
                    break;
                }
            }
            Debug.LogWarning("INDEXTOADD:" + indexToAdd.ToString() + "");
            GameLogic.playerCards[0, indexToAdd] = drawnCard.cardNum;

            // Keeps playerCardList indexed the same way as the table: the entry at indexToAdd is
            // overwritten or appended, growing the list up to that slot first.
            if (indexToAdd > GameManager.instance.playerCardList.Count)
            {
                // Example: with 3 entries and indexToAdd 5, copies of the drawn card fill slots 3
                // and 4, and the drawn card itself becomes slot 5.
                while (GameManager.instance.playerCardList.Count < indexToAdd)
                    GameManager.instance.playerCardList.Add(new Card(drawnCard.cardNum));
                GameManager.instance.playerCardList.Add(drawnCard);
                tempGo = new GameObject("Card_" + indexToAdd.ToString());               
                GameManager.instance.playerCardList[indexToAdd] = drawnCard;
            }
            else if (indexToAdd < GameManager.instance.playerCardList.Count)
            {
                tempGo = new GameObject("Card_" + indexToAdd.ToString());             
                GameManager.instance.playerCardList[indexToAdd] = drawnCard;
            }
            else if (indexToAdd == GameManager.instance.playerCardList.Count)
            {
                GameManager.instance.playerCardList.Add(drawnCard);
                tempGo = new GameObject("Card_" + indexToAdd.ToString());
                GameManager.instance.playerCardList[indexToAdd] = drawnCard;
            }
            else
            {
                tempGo = new GameObject("Card_" + (indexToAdd - 1).ToString());
                GameManager.instance.playerCardList[indexToAdd - 1] = drawnCard;
            }

            tempGo.AddComponent<Image>();

            // RemoveAllListeners leaves the new card with exactly one click handler,
            // GameManager.SelectCardToStack.
            Button tempBtn = tempGo.AddComponent<Button>();
            tempBtn.onClick.RemoveAllListeners();
            tempBtn.onClick.AddListener(() => { GameManager.instance.SelectCardToStack(); });
            tempGo.GetComponent<Image>().raycastTarget = true;
            // Linear search for the sprite whose name equals cardFileName; with no match the Image
            // keeps no sprite.
            foreach (Sprite s in AllCardsHolder.instance.cards_spriteSheet)
            {
                if (s.name == drawnCard.cardFileName)
                {
                    tempGo.GetComponent<Image>().sprite = s;
                    break;
                }
            }

            tempGo.GetComponent<Image>().SetNativeSize();
            tempGo.transform.SetParent(GameManager.instance.playerCards.transform, false); //Oyuncunun kartlarının atandığı transform. AddCards adlı komutta bu transformun altından alınıyor kartlar
            // Starts transparent at the pointer position and fades in over 0.1 s further down.
            tempGo.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
            tempGo.transform.position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, tempGo.transform.position.z);

            // The card goes to the shorter row, with ties going to the upper row: rows of 5 and 5
            // put it in upperRow with lineOfCard 0, and the next draw then goes to middleRow.
            if (GameManager.instance.upperRow.Count < GameManager.instance.middleRow.Count)
            {
                GameManager.instance.upperRow.Add(tempGo);
                drawnCard.lineOfCard = 0;
            }
            else if (GameManager.instance.middleRow.Count < GameManager.instance.upperRow.Count)
            {
                GameManager.instance.middleRow.Add(tempGo);
                drawnCard.lineOfCard = 1;
            }
            else
            {
                GameManager.instance.upperRow.Add(tempGo);
                drawnCard.lineOfCard = 0;
            }


            GameManager.instance.MarkCardsForDye(tempGo);
            GameManager.instance.MarkForIsCard(tempGo);

            // The on-screen deck count is the counter itself, so its text must hold a plain
            // integer or int.Parse throws.
            int cardsOnDeck = int.Parse(GameManager.instance.totalCardsOnDeckTxt.text);
            cardsOnDeck--;
            GameManager.instance.totalCardsOnDeckTxt.text = cardsOnDeck.ToString();
            GameManager.instance.UpdateTotalDeckCardsOnStartOfGame();

            Debug.LogWarning("tempGoDragComponent.cardBeingDrag:" + tempGo.name + "");

            transform.rotation = Quaternion.identity;
            tempGo.GetComponent<Image>().DOFade(1f, 0.1f);

            GameManager.instance.WritePunishmentPoints();

            // Outside the tutorial the hand is realigned by AlignOnButtonClick(true); inside it
            // SortAllLines runs with fixed timings, and both paths then sort layers and call
            // FixMissingRows.
            if (TutorialManager.instance.isTutorialActive == false)
            {
                GameManager.instance.AlignOnButtonClick(true);
                GameManager.instance.SortCardLayers();
            }
            else
            {
                GameManager.instance.SortAllLines(0.5f, 0.3f, true);
                GameManager.instance.SortCardLayers();
            }
            GameManager.instance.FixMissingRows();

            StartCoroutine(GameManager.instance.SetImageActivate(GameManager.instance.upperRow));
            StartCoroutine(GameManager.instance.SetImageActivate(GameManager.instance.middleRow));
        }
    }
}
