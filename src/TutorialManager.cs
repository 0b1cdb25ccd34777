/*
 * Runs a first-launch, step-by-step tutorial on top of a live game. Awake starts it only when
 * PlayerPrefs has no "Tutorial" key. Each PlayTutorial call then advances tutorialCounter by one
 * and sets up that step in a switch. Steps show localized text picked by tutorialCounter minus an
 * offset, point at UI with an endless arrow tween and a fading hand image, and limit which cards
 * can be pressed. Several steps raise GameManager objects in draw order and keep their old sibling
 * indices in fields for a later step to restore, so the steps must run in order.
 * OnPlayButtonClicked after the last step, or SkipTutorial, ends the tutorial, writes the key and
 * starts a normal game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points at the instance whose Awake ran last.
    /// </summary>
    public static TutorialManager instance;
    /// <summary>
    /// Starts at -1 so that the first PlayTutorial call, made from Awake, runs step 0. The same
    /// value also drives the text index in GetTranslatedText.
    /// </summary>
    public int tutorialCounter = -1;

    /// <summary>
    /// The four lists are read with the same index, so each needs an entry at every index used:
    /// steps read indices up to 20, and the next button label reads 17 and 18. Any language without
    /// its own case falls back to this base list.
    /// </summary>
    public List<string> tutorialStrings;
    public List<string> tutorialStringsTR;
    public List<string> tutorialStringsGerman;
    public List<string> tutorialStringsEsp;

    public Image handImg;
    public Text tutorialText;
    public GameObject tutorialPanel;
    public GameObject nextBtn;

    /// <summary>
    /// arrowIndexA and arrowIndexB are the two indices into arrowTransformList that the looping arrow tweens bounce
    /// between. They must be set before an Animate call starts.
    /// </summary>
    private int arrowIndexA;
    private int arrowIndexB;

    public Transform arrow;
    public List<Transform> arrowTransformList;
    public List<Transform> handTransformList;

    public GameObject yourMeldsAreaGo;
    public GameObject rivalMeldsAreaGo;

    public GameObject tutorial;
    public Transform tutorialPos_2;
    public Transform tutorialPos_3;

    /// <summary>
    /// True only while a first-launch tutorial runs. Awake sets it, and OnPlayButtonClicked or
    /// SkipTutorial clears it.
    /// </summary>
    public bool isTutorialActive;
    public Transform tutorialTextPos_2;
    /// <summary>
    /// Start position of tutorial, saved in Awake before tutorial moves to tutorialPos_3. Steps 8
    /// and 12 move it back here.
    /// </summary>
    public Vector3 tutorialPos_1;
    /// <summary>
    /// Saved in step 9 and restored in step 11, after step 10 has moved the text to
    /// tutorialTextPos_2.
    /// </summary>
    public Vector3 tutorialTextPos_1;

    public GameObject handleGo;
    public GameObject discardGo;

    public GameObject adSprite;
    public GameObject cardPanel;

    /// <summary>
    /// True from step 13, when exactly one card is made pressable again, until step 15.
    /// </summary>
    public bool handleBoolean;

    /// <summary>
    /// These hold draw-order positions saved before an object is raised, so that a later step can
    /// put it back. In Unity UI a later sibling is drawn on top of earlier ones.
    /// </summary>
    private int firstSiblingIndexOfPlayerCards;
    private int siblingIndexDeck;
    private int siblingIndexDiscard;
    private int siblingIndexPullCardFromDeck;
    private int siblingIndexPullCardFromThrown;
    private int firstSiblingIndexOfTutorialPanel;

    /// <summary>
    /// Set true in step 16, when child 0 of playerCards is made pressable, and false again in steps
    /// 17 and 18.
    /// </summary>
    public bool discardBoolean;

    public GameObject wildCardTutorialPanel;

    public GameObject skipTutorialBtn;

    void Awake()
    {
        // Registered before anything else, because PlayTutorial below may start tweens and
        // coroutines that use this instance.
        instance = this;       

        // Both OnPlayButtonClicked and SkipTutorial write this key, so its absence means neither
        // has run on this device.
        if (!PlayerPrefs.HasKey("Tutorial"))
        {
            isTutorialActive = true;

            // The start position is saved before the move, because steps 8 and 12 return the
            // object to it.
            tutorialPos_1 = tutorial.transform.position;
            tutorial.transform.position = tutorialPos_3.position;

            SetNextBtnText(17);

            PlayTutorial();
        }

        else
        {
            // A player who has finished the tutorial gets no skip button; nothing else is changed
            // here.
            skipTutorialBtn.SetActive(false);
        }       
    }
    
    void SetNextBtnText(int stringIndex)
    {
        // The label is taken from the first child's Text component, so nextBtn's hierarchy must
        // keep that Text at child 0.
        Text nextBtnText = nextBtn.transform.GetChild(0).GetComponent<Text>();

        // Begins with the base list and replaces it only for the three handled languages.
        string text = tutorialStrings[stringIndex];
        switch (LanguageManager.instance.selectedLanguage)
        {
            case LanguageManager.Languages.Turkish:
                text = tutorialStringsTR[stringIndex];
                break;
            case LanguageManager.Languages.German:
                text = tutorialStringsGerman[stringIndex];
                break;
            case LanguageManager.Languages.Spanish:
                text = tutorialStringsEsp[stringIndex];
                break;
            default:
                break;
        }

        nextBtnText.text = text;
    }

    /// <summary>
    /// Each leg tweens only the y coordinate for 0.75 s, and its OnComplete starts the other leg.
    /// The arrow therefore bounces forever until DOTween.Kill(arrow) stops it. Each leg reads the
    /// index fields when it starts, so changing them redirects the next leg.
    /// </summary>
    void AnimateArrowY()
    {        
        arrow.DOMoveY(arrowTransformList[arrowIndexA].position.y, 0.75f).OnComplete(() =>
        {
            AnimateArrow_2Y();
        });
    }

    void AnimateArrow_2Y()
    {
        arrow.DOMoveY(arrowTransformList[arrowIndexB].position.y, 0.75f).OnComplete(() =>
        {
            AnimateArrowY();
        });
    }

    /// <summary>
    /// Same endless ping-pong as the Y version, but it moves on all axes between positions arrowIndexA and arrowIndexB.
    /// Call DOTween.Kill(arrow) before starting another loop, or two loops will fight over the
    /// arrow.
    /// </summary>
    void AnimateArrowNormal()
    {
        arrow.DOMove(arrowTransformList[arrowIndexA].position, 0.75f).OnComplete(() =>
        {
            AnimateArrow_Normal_2();
        });
    }

    void AnimateArrow_Normal_2()
    {
        arrow.DOMove(arrowTransformList[arrowIndexB].position, 0.75f).OnComplete(() =>
        {
            AnimateArrowNormal();
        });
    }

    /// <summary>
    /// The shown string is list[tutorialCounter - stepOffset]. Several steps pass an offset so that
    /// they reuse an earlier string instead of their own index.
    /// </summary>
    void WriteText(int stepOffset)
    {
        tutorialText.text = GetTranslatedText(stepOffset);
    }

    /// <summary>
    /// Each call runs the next step only. Past step 20, a call just increments the counter and
    /// hides the two arrows, because the default case does nothing.
    /// </summary>
    public void PlayTutorial()
    {
        tutorialCounter += 1;

        // At the start of every step, arrowPull and arrowThrow are made fully transparent. Their
        // active state is left as it is.
        GameManager.instance.arrowPull.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        GameManager.instance.arrowThrow.GetComponent<Image>().color = new Color(1, 1, 1, 0);

        switch (tutorialCounter)
        {
            case 0:                
                WriteText(0);

                // Keeps the skip button drawn above any object raised during the same step; most
                // steps end by doing this again.
                skipTutorialBtn.transform.SetAsLastSibling();

                break;

            case 1:                          
                arrow.gameObject.SetActive(true);
                // The panel stays hidden until the game has started. The coroutine then reopens it
                // with string 1, because tutorialCounter is 1 at that point.
                tutorialPanel.SetActive(false);

                Vector3 targetRotation = new Vector3(0, 0, 220);
                arrow.eulerAngles = targetRotation;

                GameManager.instance.OnGameStarted();

                StartCoroutine(OpenTutorialPanelIfGameStarted());

                // The vertical bounce runs between arrow positions 1 and 0.
                arrowIndexA = 1;
                arrowIndexB = 0;
                AnimateArrowY();                

                skipTutorialBtn.transform.SetAsLastSibling();

                break;

            case 2:
                WriteText(0);
                // The loop from step 1 tweens only y, so this jump sets x and z from position 2
                // while the bounce on y goes on.
                arrow.position = arrowTransformList[2].position;
                skipTutorialBtn.transform.SetAsLastSibling();
                break;

            case 3:                
                // Stops the vertical loop before the arrow is repositioned and hidden. Step 4 then
                // starts the all-axis loop from here.
                DOTween.Kill(arrow, false);
                WriteText(0);

                Vector3 targetRotation_1 = new Vector3(0, 0, -260);
                arrow.eulerAngles = targetRotation_1;
                arrow.transform.position = arrowTransformList[4].position;

                arrow.gameObject.SetActive(false);

                skipTutorialBtn.transform.SetAsLastSibling();

                break;

            case 4:
                // The next button is hidden, so this step waits for the player to use the deck.
                // The deck and its pull object are raised above other UI, and their old indices
                // are saved for step 5.
                nextBtn.SetActive(false);
                arrow.gameObject.SetActive(true);

                WriteText(0);

                arrowIndexA = 3;
                arrowIndexB = 4;

                AnimateArrowNormal();

                siblingIndexDeck = GameManager.instance.deck.GetSiblingIndex();
                GameManager.instance.deck.SetAsLastSibling();

                GameObject deckGo_1 = PullCardFromDeckScript.instance.gameObject;
                siblingIndexPullCardFromDeck = deckGo_1.transform.GetSiblingIndex();
                deckGo_1.transform.SetAsLastSibling();

                // Cleared for the whole tutorial; the end-of-tutorial handlers set it back to
                // true.
                GameManager.instance.isStrokeActive = false;

                skipTutorialBtn.transform.SetAsLastSibling();
                break;

            case 5:

                #region
                // Puts both deck objects back at the indices saved in step 4.
                GameManager.instance.deck.SetSiblingIndex(siblingIndexDeck);

                GameObject deckGo_2 = PullCardFromDeckScript.instance.gameObject;
                deckGo_2.transform.SetSiblingIndex(siblingIndexPullCardFromDeck);

                nextBtn.SetActive(true);
                arrow.gameObject.SetActive(false);

                WriteText(0);
                #endregion
                break;

            case 6:

                WriteText(0);

                break;

            case 7:                

                DOTween.Kill(arrow, false);
                nextBtn.SetActive(false);
                arrow.gameObject.SetActive(true);

                Vector3 targetRotation_5 = new Vector3(0, 0, 220);
                arrow.eulerAngles = targetRotation_5;

                arrow.position = arrowTransformList[11].position;
                arrowIndexA = 11;
                arrowIndexB = 12;
                AnimateArrowNormal();

                // The panel's original index is saved for steps 9, 11 and 14, and the panel is
                // placed at index 10.
                firstSiblingIndexOfTutorialPanel = tutorialPanel.transform.GetSiblingIndex();
                tutorialPanel.transform.SetSiblingIndex(10);

                // The hand blinks at three spots in turn. It fades in and out over 0.45 s each at
                // hand position 0, then jumps to 1 and repeats, then jumps to 2 and fades in, and
                // finally fades out over 0.5 s.
                handImg.transform.position = handTransformList[0].position;
                handImg.transform.SetAsLastSibling();

                Sequence seq = DOTween.Sequence();

                seq.Append(handImg.DOFade(1f, 0.45f));
                seq.Append(handImg.DOFade(0f, 0.45f)).AppendCallback(() =>
                {
                    handImg.transform.position = handTransformList[1].position;
                });


                seq.Append(handImg.DOFade(1f, 0.45f));
                seq.Append(handImg.DOFade(0f, 0.45f)).AppendCallback(() =>
                {
                    handImg.transform.position = handTransformList[2].position;
                });

                seq.Append(handImg.DOFade(1f, 0.45f));
                seq.OnComplete(() =>
                {
                    handImg.DOFade(0f, 0.5f);
                });

                
                // Disables every player card whose cardNum % 13 is not 12 and gives it a grey
                // disabled colour (94/255 per channel). Matching cards are counted instead. For
                // example, cardNum 25 gives 12 and stays pressable, while cardNum 13 gives 0 and
                // is disabled. The card for list index i must be an active object named "Card_i",
                // because GameObject.Find only finds active objects.
                int countOfKingCard = 0;

                for (int i = 0; i < GameManager.instance.playerCardList.Count; i++)
                {
                    if (GameManager.instance.playerCardList[i].cardNum % 13 != 12)
                    {
                        GameObject activeGo = GameObject.Find("Card_" + i.ToString());

                        ColorBlock activeGo_colors = activeGo.GetComponent<Button>().colors;

                        activeGo_colors.disabledColor = new Color(94f / 255f, 94f / 255f, 94f / 255f, 1f);
                        activeGo.GetComponent<Button>().colors = activeGo_colors;

                        activeGo.GetComponent<Button>().interactable = false;
                    }
                    else
                    {
                        countOfKingCard += 1;
                    }
                }

                Debug.LogWarning("COUNT:" + countOfKingCard.ToString());

                // With more than three matches, the scan goes down from the last index and
                // disables only the first match it meets. Index 0 is never examined. For example,
                // matches at 2, 5, 8 and 11 give a count of 4, so Card_11 is disabled and three
                // stay pressable.
                if(countOfKingCard > 3)
                {
                    for (int i = GameManager.instance.playerCardList.Count - 1; i > 0; i--)
                    {
                        if (GameManager.instance.playerCardList[i].cardNum % 13 == 12)
                        {
                            GameObject activeGo = GameObject.Find("Card_" + i.ToString());

                            ColorBlock activeGo_colors = activeGo.GetComponent<Button>().colors;
                            activeGo_colors.disabledColor = new Color(94f / 255f, 94f / 255f, 94f / 255f, 1f);
                            activeGo.GetComponent<Button>().colors = activeGo_colors;

                            activeGo.GetComponent<Button>().interactable = false;

                            break;
                        }
                    }
                }

                // Puts playerCards back at the index saved by the coroutine started in step 1.
                GameManager.instance.playerCards.transform.SetSiblingIndex(firstSiblingIndexOfPlayerCards);

                adSprite.transform.SetAsLastSibling();

                // The skip button is raised after the ad sprite, so it stays on top of it.
                skipTutorialBtn.transform.SetAsLastSibling();

                break;

            case 8:

                tutorial.transform.position = tutorialPos_1;

                WriteText(1);
                DOTween.Kill(arrow, false);
                // Stops the hand fades left from step 7. Alpha is then set to 0 so that the new
                // fade-in starts from invisible.
                DOTween.Kill(handImg, false);

                handImg.color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 0f);
                handImg.transform.position = handTransformList[5].position;
                handImg.transform.SetAsLastSibling();

                Sequence seq_1 = DOTween.Sequence();
                seq_1.Append(handImg.DOFade(1f, 0.75f));                
                seq_1.Append(handImg.DOFade(0f, 0.75f));

                Vector3 targetRotation_7 = new Vector3(0, 0, 100);
                arrow.eulerAngles = targetRotation_7;

                tutorialPanel.SetActive(true);
                arrow.gameObject.SetActive(true);

                arrow.position = arrowTransformList[5].position;

                arrowIndexA = 5;
                arrowIndexB = 6;

                AnimateArrowNormal();

                yourMeldsAreaGo.SetActive(true);

                // Alpha is set to 0 before the fades, so the meld area fades in from invisible
                // rather than from its scene alpha.
                yourMeldsAreaGo.GetComponent<Image>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 0f);
                yourMeldsAreaGo.transform.GetChild(0).GetComponent<Text>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 0f);

                yourMeldsAreaGo.GetComponent<Image>().DOFade(1f, 0.7f);
                yourMeldsAreaGo.transform.GetChild(0).GetComponent<Text>().DOFade(1f, 0.7f);

                break;

            case 9:
                // The text is made fully transparent while cardPanel is shown. WriteText(2) still
                // loads string 7, the same text as step 8.
                tutorialText.color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 0f);

                cardPanel.SetActive(true);

                // Puts the panel back at the index saved in step 7.
                tutorialPanel.transform.SetSiblingIndex(firstSiblingIndexOfTutorialPanel);

                WriteText(2);
                DOTween.Kill(arrow, false);
                arrow.gameObject.SetActive(false);
                tutorialPanel.SetActive(true);

                tutorial.transform.position = tutorialPos_2.position;
                tutorialTextPos_1 = tutorialText.transform.position;

                nextBtn.SetActive(true);
                break;                

            case 10:

                tutorialText.color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);

                wildCardTutorialPanel.SetActive(true);                
                tutorialText.transform.position = tutorialTextPos_2.position;
                
                cardPanel.SetActive(false);

                // GetTranslatedText indexes by tutorialCounter, so the counter is set to 19 for
                // one read, which gives string 19. It is then restored so that the next call still
                // runs step 11.
                int tutorialCounterTemp = tutorialCounter;
                tutorialCounter = 19;
                WriteText(0);
                tutorialCounter = tutorialCounterTemp;
                
                break;

            case 11:                
                tutorialText.transform.position = tutorialTextPos_1;
                wildCardTutorialPanel.SetActive(false);

                tutorialText.color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);

                cardPanel.SetActive(false);
                tutorialPanel.transform.SetSiblingIndex(firstSiblingIndexOfTutorialPanel);
                // Offset 3 gives string 8 here; steps 12 through 15 use the same offset and read
                // strings 9 to 12.
                WriteText(3);
                DOTween.Kill(arrow, false);
                arrow.gameObject.SetActive(false);
                tutorialPanel.SetActive(true);
                tutorial.transform.position = tutorialPos_2.position;
                nextBtn.SetActive(true);

                // Join runs both fades together. The area is deactivated only after both finish,
                // so it does not vanish partway through.
                Sequence seq_4 = DOTween.Sequence();
                seq_4.Join(yourMeldsAreaGo.GetComponent<Image>().DOFade(0f, 0.7f));
                seq_4.Join(yourMeldsAreaGo.transform.GetChild(0).GetComponent<Text>().DOFade(0f, 0.7f)).OnComplete(() =>
                {
                    yourMeldsAreaGo.SetActive(false);
                });

                // The rival area fades in from whatever alpha its Image and Text already have.
                rivalMeldsAreaGo.SetActive(true);

                rivalMeldsAreaGo.GetComponent<Image>().DOFade(1f, 0.7f);
                rivalMeldsAreaGo.transform.GetChild(0).GetComponent<Text>().DOFade(1f, 0.7f);
                break;

            case 12:
                arrow.gameObject.SetActive(false);


                Sequence seq_5 = DOTween.Sequence();
                seq_5.Join(rivalMeldsAreaGo.GetComponent<Image>().DOFade(0f, 0.7f));
                seq_5.Join(rivalMeldsAreaGo.transform.GetChild(0).GetComponent<Text>().DOFade(0f, 0.7f)).OnComplete(() =>
                {
                    rivalMeldsAreaGo.SetActive(false);
                });

                WriteText(3);

                tutorial.transform.position = tutorialPos_1;

                break;

            case 13:
                DOTween.Kill(arrow, false);
                arrow.gameObject.SetActive(true);

                Vector3 targetRotation_10 = new Vector3(0, 0, 220);
                arrow.eulerAngles = targetRotation_10;

                arrow.position = arrowTransformList[13].position;
                arrowIndexA = 13;
                arrowIndexB = 14;
                AnimateArrowNormal();

                WriteText(3);

                nextBtn.SetActive(false);

                // The panel is drawn on top, but with raycastTarget off its Image does not catch
                // clicks. This lets the card beneath it be pressed. Step 14 restores both the
                // index and raycastTarget.
                tutorialPanel.transform.SetAsLastSibling();
                tutorialPanel.GetComponent<Image>().raycastTarget = false;

                #region
                // The first player card with cardNum % 13 equal to 12 becomes handleGo. It is the
                // only card re-enabled here; the others stay disabled from step 7.
                for (int i = 0; i < GameManager.instance.playerCardList.Count; i++)
                {
                    if (GameManager.instance.playerCardList[i].cardNum % 13 == 12)
                    {
                        handleGo = GameObject.Find("Card_" + i.ToString());
                        break;
                    }
                }

                // The hand fades in at position 3 and then, on completion, fades out.
                handImg.transform.position = handTransformList[3].position;

                Sequence seq_6 = DOTween.Sequence();
                seq_6.Append(handImg.DOFade(1f, 0.75f));
                seq_6.OnComplete(() =>
                {
                    handImg.DOFade(0f, 0.75f);
                });
                #endregion

                handleGo.GetComponent<Button>().interactable = true;
                handleBoolean = true;

                break;

            case 14:
                tutorialPanel.transform.SetSiblingIndex(firstSiblingIndexOfTutorialPanel);
                tutorialPanel.GetComponent<Image>().raycastTarget = true;

                // The openHand index is stored in GameManager's own field, and step 15 restores it
                // from there.
                GameManager.instance.openHandFirstSiblingIndex = GameManager.instance.openHandGo.transform.GetSiblingIndex();
                GameManager.instance.openHandGo.transform.SetAsLastSibling();

                WriteText(3);

                // Resets the hand just as step 8 does: old fades are stopped, alpha is set to 0,
                // and the hand is moved to position 5.
                DOTween.Kill(handImg, false);
                handImg.color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 0f);
                handImg.transform.position = handTransformList[5].position;
                handImg.transform.SetAsLastSibling();

                Sequence seq_7 = DOTween.Sequence();
                seq_7.Append(handImg.DOFade(1f, 0.75f));
                seq_7.Append(handImg.DOFade(0f, 0.75f));

                DOTween.Kill(arrow, false);
                arrow.gameObject.SetActive(true);

                Vector3 targetRotation_12 = new Vector3(0, 0, 100);
                arrow.eulerAngles = targetRotation_12;

                arrow.position = arrowTransformList[5].position;
                arrowIndexA = 5;
                arrowIndexB = 6;

                AnimateArrowNormal();

                yourMeldsAreaGo.SetActive(true);

                // Step 11 faded this area to alpha 0, so these fades bring it back in from
                // invisible.
                yourMeldsAreaGo.GetComponent<Image>().DOFade(1f, 0.7f);
                yourMeldsAreaGo.transform.GetChild(0).GetComponent<Text>().DOFade(1f, 0.7f);

                break;

            case 15:

                nextBtn.SetActive(true);

                handleBoolean = false;

                nextBtn.SetActive(true);

                // Restores the openHand index saved in step 14.
                GameManager.instance.openHandGo.transform.SetSiblingIndex(GameManager.instance.openHandFirstSiblingIndex);


                WriteText(3);

                DOTween.Kill(arrow, false);
                arrow.gameObject.SetActive(false);

                Sequence seq_8 = DOTween.Sequence();
                seq_8.Join(yourMeldsAreaGo.GetComponent<Image>().DOFade(0f, 0.7f));
                seq_8.Join(yourMeldsAreaGo.transform.GetChild(0).GetComponent<Text>().DOFade(0f, 0.7f)).OnComplete(() =>
                {
                    yourMeldsAreaGo.SetActive(false);
                });                

                break;

            case 16:
                nextBtn.SetActive(false);

                DOTween.Kill(arrow, false);
                arrow.gameObject.SetActive(true);

                Vector3 targetRotation_15 = new Vector3(0, 0, 220);
                arrow.eulerAngles = targetRotation_15;

                // The arrow moves on all axes between positions 15 and 16.
                arrow.position = arrowTransformList[15].position;
                arrowIndexA = 15;
                arrowIndexB = 16;

                AnimateArrowNormal();

                GameManager.instance.playerCards.transform.SetSiblingIndex(5);

                handImg.transform.position = handTransformList[4].position;

                Sequence seq_9 = DOTween.Sequence();
                seq_9.Append(handImg.DOFade(1f, 0.75f));
                seq_9.OnComplete(() =>
                {
                    handImg.DOFade(0f, 0.75f);
                });

                // Offset 6 gives string 10, the same text as step 13.
                WriteText(6);
                GameManager.instance.playerCards.transform.SetSiblingIndex(firstSiblingIndexOfPlayerCards);

                discardBoolean = true;

                int siblingIndexOfFirstOfPlayerCards = 0;                

                // Child 0 of playerCards, the first card in draw order, becomes the one card the
                // player may discard.
                discardGo = GameManager.instance.playerCards.transform.GetChild(siblingIndexOfFirstOfPlayerCards).gameObject;
                discardGo.GetComponent<Button>().interactable = true;                

                break;

            case 17:
                // The stroke background fades to full opacity over 1 s. WriteText(4) loads string
                // 13.
                GameManager.instance.bg_Stroke.GetComponent<Image>().DOFade(1f, 1f);

                WriteText(4);

                GameManager.instance.arrowThrow.SetActive(true);

                discardBoolean = false;

                // These indices are recorded here, before the raise; step 18 records them again
                // once it has put both back, and step 20 restores them.
                siblingIndexDiscard = GameManager.instance.thrownCardImgParent.transform.GetSiblingIndex();

                Transform pullCardFromThrowCardsGo = FindObjectOfType<PullCardFromThrownCards>().transform;
                siblingIndexPullCardFromThrown = pullCardFromThrowCardsGo.GetSiblingIndex();

                GameManager.instance.thrownCardImgParent.transform.SetAsLastSibling();
                pullCardFromThrowCardsGo.SetAsLastSibling();

                break;

            case 18:
                
                // Offset 4 loads string 14 here; step 20 uses the same offset and loads string 16.
                WriteText(4);

                nextBtn.SetActive(true);

                // The arrow fades out through its Image and is deactivated only when the fade
                // ends.
                arrow.GetComponent<Image>().DOFade(0f, 0.75f).OnComplete(() =>
                {
                    arrow.gameObject.SetActive(false);
                });

                discardBoolean = false;

                // Step 17 raised both; each goes back to its place first, so what is recorded
                // again here is the scene's own order.
                FindObjectOfType<PullCardFromThrownCards>().transform.SetSiblingIndex(siblingIndexPullCardFromThrown);
                GameManager.instance.thrownCardImgParent.transform.SetSiblingIndex(siblingIndexDiscard);
                siblingIndexDiscard = GameManager.instance.thrownCardImgParent.transform.GetSiblingIndex();

                Transform pullCardFromThrowCardsGo_1 = FindObjectOfType<PullCardFromThrownCards>().transform;
                siblingIndexPullCardFromThrown = pullCardFromThrowCardsGo_1.GetSiblingIndex();

                GameManager.instance.thrownCardImgParent.transform.SetAsLastSibling();
                pullCardFromThrowCardsGo_1.SetAsLastSibling();

                break;

            case 19:
                // Uses the same counter swap as step 10, here to load string 20.
                int tutorialCounterTemp_1 = tutorialCounter;
                tutorialCounter = 20;
                WriteText(0);
                tutorialCounter = tutorialCounterTemp_1;
                break;

            case 20:
                
                WriteText(4);

                Transform pullCardFromThrownCards_1 = FindObjectOfType<PullCardFromThrownCards>().transform;
                // Each object is given back its own index saved in step 17.
                pullCardFromThrownCards_1.SetSiblingIndex(siblingIndexPullCardFromThrown);
                GameManager.instance.thrownCardImgParent.transform.SetSiblingIndex(siblingIndexDiscard);

                // The button label changes to string 18 for the final press.
                SetNextBtnText(18);                

                // Listeners added from code are replaced, so the next press calls
                // OnPlayButtonClicked. RemoveAllListeners does not affect listeners set in the
                // Inspector.
                nextBtn.GetComponent<Button>().onClick.RemoveAllListeners();
                nextBtn.GetComponent<Button>().onClick.AddListener(() => OnPlayButtonClicked());

                break;


            default:
                break;
        }
    }

    /// <summary>
    /// Ends the tutorial in the same way as SkipTutorial, except that it sends the finished event
    /// and leaves the meld areas as they are.
    /// </summary>
    void OnPlayButtonClicked()
    {
        #region FIREBASE             
        FireBaseManager.SendEventWhenTutorialFinished();
        #endregion

        isTutorialActive = false;
        GameCore.IS_TUTORIAL = false;
        tutorialPanel.SetActive(false);
        // The played-game count is reset to 0 when the tutorial ends.
        GameCore.numOfPlayedGame = 0;

        // Writing the key makes Awake skip the tutorial on later launches.
        PlayerPrefs.SetInt("Tutorial", 1);

        GameManager.instance.isStrokeActive = true;

        skipTutorialBtn.SetActive(false);
        arrow.gameObject.SetActive(false); handImg.gameObject.SetActive(false);

        // OnGameStarted runs a second time here, after its first call in step 1, to begin a normal
        // game.
        GameManager.instance.OnGameStarted();
    }

    IEnumerator OpenTutorialPanelIfGameStarted()
    {
        // WaitUntil checks the condition once per frame and resumes the first time it is true.
        yield return new WaitUntil(() => GameManager.instance.isGameStarted == true);

        tutorialPanel.SetActive(true);

        // The index is read after the wait, so it is whatever tutorialCounter holds when the
        // coroutine resumes.
        string text = tutorialStrings[tutorialCounter];
        switch (LanguageManager.instance.selectedLanguage)
        {
            case LanguageManager.Languages.Turkish:
                text = tutorialStringsTR[tutorialCounter];
                break;
            case LanguageManager.Languages.German:
                text = tutorialStringsGerman[tutorialCounter];
                break;
            case LanguageManager.Languages.Spanish:
                text = tutorialStringsEsp[tutorialCounter];
                break;
            default:
                break;
        }

        tutorialText.text = text;        

        // playerCards' original index is saved for step 7, and it is moved to index 5 while the
        // panel is shown.
        firstSiblingIndexOfPlayerCards = GameManager.instance.playerCards.transform.GetSiblingIndex();
        GameManager.instance.playerCards.transform.SetSiblingIndex(5);
    }

    /// <summary>
    /// The index is tutorialCounter - stepOffset and must fall within the list. For example, at step 8 with
    /// stepOffset = 1, string 7 is read.
    /// </summary>
    string GetTranslatedText(int stepOffset)
    {
        // A List indexer throws ArgumentOutOfRangeException when tutorialCounter - stepOffset
        // falls outside the list.
        string text = tutorialStrings[tutorialCounter - stepOffset];
        switch (LanguageManager.instance.selectedLanguage)
        {
            case LanguageManager.Languages.Turkish:
                text = tutorialStringsTR[tutorialCounter - stepOffset];
                break;
            case LanguageManager.Languages.German:
                text = tutorialStringsGerman[tutorialCounter - stepOffset];
                break;
            case LanguageManager.Languages.Spanish:
                text = tutorialStringsEsp[tutorialCounter - stepOffset];
                break;
            default:
                break;
        }

        return text;
    }

    /// <summary>
    /// Does the same work as OnPlayButtonClicked, but sends the skipped event and also hides both
    /// meld areas, which a skip can leave visible.
    /// </summary>
    public void SkipTutorial()
    {
        #region FIREBASE             
        FireBaseManager.SendEventWhenTutorialSkipped();
        #endregion

        isTutorialActive = false;
        GameCore.IS_TUTORIAL = false;
        tutorialPanel.SetActive(false);
        GameCore.numOfPlayedGame = 0;

        // The same key that OnPlayButtonClicked writes, so Awake also skips the tutorial after a
        // skip.
        PlayerPrefs.SetInt("Tutorial", 1);

        GameManager.instance.isStrokeActive = true;

        GameManager.instance.OnGameStarted();

        skipTutorialBtn.SetActive(false);
        arrow.gameObject.SetActive(false); handImg.gameObject.SetActive(false);
        yourMeldsAreaGo.SetActive(false); rivalMeldsAreaGo.SetActive(false);
    }

}
