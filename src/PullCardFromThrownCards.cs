/*
 * Handles presses on the discard-pile area during a game. On pointer down, if pulling is allowed
 * and the pile has cards, it reads the top thrown card into the shared card field. It refuses
 * black threes, wild cards and card 52 with a warning. Otherwise it toggles that card in or out of
 * the front of GameManager's selected card stack and updates the shown point total. If throwing is
 * allowed instead, a press throws through ThrowAwayCard, and OnPointerUp restores the pile's
 * raycasts and order; GetCardFromThrownOnes builds a hand card from the card field.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Receives pointer events through the Unity event system, and Awake reads an Image that must sit
/// on the same object.
/// </summary>
public class PullCardFromThrownCards : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Set in Awake and read back inside OnPointerDown through the static reference.
    /// </summary>
    public static PullCardFromThrownCards instance;
    /// <summary>
    /// Captured in Awake; later color resets are built from it with alpha 0.
    /// </summary>
    Color originalColor;
    /// <summary>
    /// True once a card was taken or the top card was refused; OnPointerUp uses it with canPullCard
    /// to pick its branch.
    /// </summary>
    public bool isCardAdded;
    public DraggableItem tempGoDragComponent;
    public Vector3 firstPos;
    public GameObject isleBtn;
    int firstSiblingIndex;
    GameObject tempGo;
    /// <summary>
    /// Built in OnPointerDown from the top thrown card; CheckTopOfTheCardIsWildOrBlackThree and
    /// GetCardFromThrownOnes read it, so it must be set before either runs.
    /// </summary>
    Card card;
    public int cardNumOfSelectedThrownCard;
    /// <summary>
    /// True while the top thrown card sits at index 0 of selectedCardStack.
    /// </summary>
    public bool isThrownCardSelected;
    public bool thrownCardSelectedInThisTurn;
    /// <summary>
    /// 0 while the thrown card is at the front of selectedCardStack, and -1 otherwise, starting
    /// from Awake.
    /// </summary>
    public int indexOfThrownCardInSelectedCardStack;
    private void Awake()
    {
        instance = this;
        originalColor = GetComponent<Image>().color;
        firstPos = transform.position;
        indexOfThrownCardInSelectedCardStack = -1;
    }
    void GetCardFromThrownOnes(PointerEventData eventData)
    {
        Debug.Log("Kart çekildi.");

        GetComponent<Image>().color = new Color(originalColor.r, originalColor.b, originalColor.g, 0);

        int indexToAdd = 0;

        // Finds the first empty slot (-1) in row 0 of playerCards; if none of the 15 slots is
        // free, indexToAdd stays 0 and slot 0 is overwritten.
        for (int q = 0; q < 15; q++)
        {
            if (GameLogic.playerCards[0, q] == -1)
            {
                indexToAdd = q;
                break;
            }
        }
        GameLogic.playerCards[0, indexToAdd] = card.cardNum;

        // playerCardList grows only when the last slot is used and the list holds exactly 14;
        // otherwise the indexer assigns, which requires the list to already reach indexToAdd.
        if (indexToAdd == 14&&GameManager.instance.playerCardList.Count==14)
        {
            GameManager.instance.playerCardList.Add(card);
        }
        else
        {
            GameManager.instance.playerCardList[indexToAdd] = card;
        }

        // Named after the hand slot, so slot 3 gives Card_3.
        tempGo = new GameObject("Card_" + indexToAdd);

        tempGo.AddComponent<Image>();
        tempGoDragComponent =tempGo.AddComponent<DraggableItem>();

        tempGo.GetComponent<Image>().raycastTarget = true;

        // Stops this pile's Image from taking pointer events until OnPointerUp or
        // OnPointerUpComplete turns raycasts back on.
        gameObject.GetComponent<Image>().raycastTarget = false;


        // Linear search by sprite name; if no name matches cardFileName, the new Image keeps no
        // sprite.
        foreach (var item in AllCardsHolder.instance.cards_spriteSheet)
        {
            if (item.name == card.cardFileName)
            {
                tempGo.GetComponent<Image>().sprite = item;
                break;
            }
        }


        tempGo.GetComponent<Image>().SetNativeSize();

        // Parents without keeping world position, then moves the card under the pointer.
        tempGo.transform.SetParent(GameManager.instance.playerCards.transform, false);
        tempGo.transform.position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, tempGo.transform.position.z);

        // Fills the upper row first, then the middle; if both already hold cardSize cards, the
        // object joins neither list and lineOfCard keeps its old value.
        if (GameManager.instance.upperRow.Count < GameManager.instance.cardSize)
        {
            GameManager.instance.upperRow.Add(tempGo);
            card.lineOfCard = 0;
        }
        else if (GameManager.instance.middleRow.Count < GameManager.instance.cardSize)
        {
            GameManager.instance.middleRow.Add(tempGo);
            card.lineOfCard = 1;
        }

        GameManager.instance.firstDropCard = tempGo;
        // After taking from the pile, the player may throw but not pull again.
        GameCore.canThrowCard = true;
        GameCore.canPullCard = false;
        GameManager.instance.SortAllLines(0.3f, 0.3f, true);

        // Sends any active DOTween tweens on the new card's transform to their end state at once.
        tempGo.transform.DOComplete();

        GameManager.instance.draggingCard = tempGo;

        // The top child is kept, so the card that fades is the one destroyed even if another
        // card is thrown during the 0.6s fade.
        GameObject fadedCard = GameManager.instance.thrownCardImgParent.transform.GetChild(GameManager.instance.thrownCardImgParent.transform.childCount - 1).gameObject;
        fadedCard.GetComponent<Image>().DOFade(0f, .6f).OnComplete(() =>
        {
            Destroy(fadedCard);
        });
        GameManager.instance.WritePunishmentPoints();

        isCardAdded = true;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Presses before the game starts do nothing.
        if (GameManager.instance.isGameStarted)
        {
        // Three branches: toggle the top thrown card when pulling is allowed and the pile has
        // children, throw when throwing is allowed, otherwise show warning 16.
        if (GameCore.canPullCard && GameManager.instance.thrownCardImgParent.transform.childCount > 0)
        {
            GameObject thrownCard = GameManager.instance.thrownCardImgParent.transform.GetChild(GameManager.instance.thrownCardImgParent.transform.childCount - 1).gameObject;
            // The top card is the last child of thrownCardImgParent, and its CardNumberHolder
            // number seeds the card field used by the check below.
            card = new Card(thrownCard.GetComponent<CardNumberHolder>().numberOfCard);

            // A refused card also gets isCardAdded set, so OnPointerUp takes its else branch.
            bool thrownCardCantBeSelected = CheckTopOfTheCardIsWildOrBlackThree();

            if (thrownCardCantBeSelected)
            {
                return;
            }
            isCardAdded = false;

            // Rank is cardNum mod 13, so 1, 14 and 27 all share rank 1.
            int thrownCardRank = card.cardNum % 13;

            // Each press flips the state: the first selects and the next deselects.
            isThrownCardSelected =!isThrownCardSelected;
            thrownCardSelectedInThisTurn = isThrownCardSelected;
            firstSiblingIndex = transform.GetSiblingIndex();


            cardNumOfSelectedThrownCard = card.cardNum ;
            if (isThrownCardSelected)
            {
                bool addedCardToTheSelectedCardStack = true;

                // Each card already selected must share the thrown card's rank or be 52 or one of
                // the four wildCardNumbers; a single mismatch refuses the selection, and an empty
                // stack accepts.
                for (int i = 0; i < GameManager.instance.selectedCardStack.Count; i++)
                {
                    if (thrownCardRank != GameManager.instance.selectedCardStack[i] % 13 && GameManager.instance.selectedCardStack[i] != 52
                    && GameManager.instance.selectedCardStack[i] != RulesOfCanasta.instance.wildCardNumbers[0] && GameManager.instance.selectedCardStack[i] != RulesOfCanasta.instance.wildCardNumbers[1]
                    && GameManager.instance.selectedCardStack[i] != RulesOfCanasta.instance.wildCardNumbers[2] && GameManager.instance.selectedCardStack[i] != RulesOfCanasta.instance.wildCardNumbers[3])
                    {
                        addedCardToTheSelectedCardStack = false;
                    }

                    // cardNumOfSelectedThrownCard was set from this same card just above, so its
                    // rank always equals thrownCardRank and this test never clears the flag.
                    if(instance.cardNumOfSelectedThrownCard% 13!= thrownCardRank && GameManager.instance.selectedCardStack[i] != 52)
                    {

                        addedCardToTheSelectedCardStack = false;
                    }
                }



                if (addedCardToTheSelectedCardStack)
                {
                    // The child image tinted blue at 40% alpha marks selection; the other paths
                    // set alpha 0 to clear it.
                    thrownCard.transform.GetChild(0).GetComponent<Image>().color = new Color(Color.blue.r, Color.blue.g, Color.blue.b, .4f);
                    int thrownCardPoint = RulesOfCanasta.instance.FindCardPoint(cardNumOfSelectedThrownCard);
                    GameManager.instance.totalPointsBeforeOpenHandFunc += thrownCardPoint;
                    // The label shows points before opening plus GameCore.totalPointsThisTurn over
                    // pointNeedToOpen; 40 and 10 with a need of 51 shows 50/51.
                    GameManager.instance.totalScoreText.text = (GameManager.instance.totalPointsBeforeOpenHandFunc + GameCore.totalPointsThisTurn) + "/" + GameManager.instance.pointNeedToOpen;
                    GameManager.instance.WritePunishmentPoints();
                }
                else
                {
                    // setWarningTR is the default; the switch replaces it for the three listed
                    // languages, and any other language keeps it.
                    string warning = LanguageManager.instance.setWarningTR[9];

                    switch (LanguageManager.instance.selectedLanguage)
                    {
                        case LanguageManager.Languages.English:
                            warning = LanguageManager.instance.setWarningEng[9];
                            break;
                        case LanguageManager.Languages.German:
                            warning = LanguageManager.instance.setWarningGer[9];
                            break;
                        case LanguageManager.Languages.Spanish:
                            warning = LanguageManager.instance.setWarningSpanish[9];
                            break;
                        default:
                            break;
                    }
                    GameManager.instance.SetWarning(warning);

                    thrownCard.transform.GetChild(0).GetComponent<Image>().color = new Color(Color.blue.r, Color.blue.g, Color.blue.b, 0);
                    // Undoes the toggle so the next press tries the selection again.
                    isThrownCardSelected = false;
                    return;
                }
                // The thrown card goes to the front, with -1 in indexOfSelectedCards in place of a
                // hand index, keeping both lists the same length.
                GameManager.instance.selectedCardStack.Insert(0, cardNumOfSelectedThrownCard);
                    indexOfThrownCardInSelectedCardStack = 0;
                GameManager.instance.indexOfSelectedCards.Insert(0, -1);
            }
            else
            {
                // Deselecting subtracts the same points and removes the front entry of both lists,
                // which relies on the thrown card still being at index 0.
                int thrownCardPoint = RulesOfCanasta.instance.FindCardPoint(cardNumOfSelectedThrownCard);
                GameManager.instance.totalPointsBeforeOpenHandFunc -= thrownCardPoint;
                GameManager.instance.totalScoreText.text = (GameManager.instance.totalPointsBeforeOpenHandFunc + GameCore.totalPointsThisTurn) + "/" + GameManager.instance.pointNeedToOpen;
                GameManager.instance.WritePunishmentPoints();
                thrownCard.transform.GetChild(0).GetComponent<Image>().color = new Color(Color.blue.r, Color.blue.g, Color.blue.b, 0f);
                indexOfThrownCardInSelectedCardStack = -1;
                // The count check keeps RemoveAt from throwing on an empty stack.
                if (GameManager.instance.selectedCardStack.Count > 0)
                {
                    GameManager.instance.selectedCardStack.RemoveAt(0);
                    GameManager.instance.indexOfSelectedCards.RemoveAt(0);
                }
                return;
            }
        }
        else if (GameCore.canThrowCard)
        {
            OnCompleteThrowAnimation();
        }
        else
        {
            // Warning 16 is the same lookup pattern with the default from setWarningTR.
            string warning = LanguageManager.instance.setWarningTR[16];

            switch (LanguageManager.instance.selectedLanguage)
            {
                case LanguageManager.Languages.English:
                    warning = LanguageManager.instance.setWarningEng[16];
                    break;
                case LanguageManager.Languages.German:
                    warning = LanguageManager.instance.setWarningGer[16];
                    break;
                case LanguageManager.Languages.Spanish:
                    warning = LanguageManager.instance.setWarningSpanish[16];
                    break;
                default:
                    break;
            }
            GameManager.instance.SetWarning(warning);
        }
        }
    }

    void OnCompleteThrowAnimation()
    {

        // canSelectCard is set before ThrowAwayCard runs, so that call sees it true.
        GameManager.instance.canSelectCard = true;
        GameManager.instance.ThrowAwayCard();
    }


    public void OnPointerUp(PointerEventData eventData)
    {
        // OnPointerUpComplete runs only while pulling is allowed and nothing was added or refused
        // on this press; otherwise the pile moves just before the deck in sibling order and takes
        // raycasts again.
        if (!isCardAdded && GameCore.canPullCard)
        {
            OnPointerUpComplete();
        }
        else
        {
            // One less than the deck's sibling index places this object directly before the deck
            // among its siblings.
            transform.SetSiblingIndex(PullCardFromDeckScript.instance.transform.GetSiblingIndex() - 1);
            GetComponent<Image>().raycastTarget = true;
            Debug.Log("OnPointerUp çalıştı");
        }
    }

    public void OnPointerUpComplete()
    {
        // Restores normal scale and raycasts and leaves the pile image transparent.
        transform.localScale = new Vector3(1, 1, 1);
        gameObject.GetComponent<Image>().raycastTarget = true;

        GetComponent<Image>().color = new Color(originalColor.r, originalColor.b, originalColor.g, 0);
    }

    /// <summary>
    /// Reads the card field, so OnPointerDown must set it first. Black threes are tested before
    /// wild cards, so a card in both lists gets warning 17, not 18.
    /// </summary>
    public bool CheckTopOfTheCardIsWildOrBlackThree()
    {
        if (RulesOfCanasta.instance.blackThreeCardNumbers.Contains(card.cardNum))
        {
            string warning = LanguageManager.instance.setWarningTR[17];

            switch (LanguageManager.instance.selectedLanguage)
            {
                case LanguageManager.Languages.English:
                    warning = LanguageManager.instance.setWarningEng[17];
                    break;
                case LanguageManager.Languages.German:
                    warning = LanguageManager.instance.setWarningGer[17];
                    break;
                case LanguageManager.Languages.Spanish:
                    warning = LanguageManager.instance.setWarningSpanish[17];
                    break;
                default:
                    break;
            }
            GameManager.instance.SetWarning(warning);


            isCardAdded = true;
            return true;
        }
        else if (RulesOfCanasta.instance.wildCardNumbers.Contains(card.cardNum) || card.cardNum == 52)
        {
            string warning = LanguageManager.instance.setWarningTR[18];

            switch (LanguageManager.instance.selectedLanguage)
            {
                case LanguageManager.Languages.English:
                    warning = LanguageManager.instance.setWarningEng[18];
                    break;
                case LanguageManager.Languages.German:
                    warning = LanguageManager.instance.setWarningGer[18];
                    break;
                case LanguageManager.Languages.Spanish:
                    warning = LanguageManager.instance.setWarningSpanish[18];
                    break;
                default:
                    break;
            }
            GameManager.instance.SetWarning(warning);
            isCardAdded = true;
            return true;
        }
        // Any other card may be selected.
        return false;
    }
}
