/*
 * Holds the scene references and per-hand state for a four-seat canasta table, and drives the
 * start and restart of a hand. Awake publishes the component as the static instance and, when
 * animateOnStart is on and the tutorial has been finished, calls OnGameStarted straight away.
 * OnGameStarted stops running animations, clears the previous hand if one was dealt, resets the
 * per-hand scores and picks each team's opening requirement. It then hands over to
 * PlayAfterSplashScreenAnimation, which reaches AfterStartAnimation either directly or after the
 * deck fades in. AfterStartAnimation starts either a new game or a new hand, and both of these
 * deal through CreateHandOnTable. Much of the shared state lives in GameCore statics and in other
 * singletons such as RulesOfCanasta.instance and AINameGenerator.instance.
 */
using System.Collections.Generic;

using UnityEngine;

using System;

using UnityEngine.SceneManagement;

using UnityEngine.UI;

using DG.Tweening;




public partial class GameManager : MonoBehaviour

{



    public Text DebugText;

    public ScoreBoardScript scoreBoard;



    public GameService gameService;

    public TutorialManager tutorialManager;



    public enum GameMode {

        Ai_3, Player_AI_2, Player_AI_Player_AI
    };



    /// <summary>
    /// Assigning new GameMode() gives the enum's zero value, which is the first member, Ai_3,
    /// unless the Inspector overrides it.
    /// </summary>
    public GameMode gameMode = new GameMode();

    int cardCount = 11;

    [Header("Card Variables")]

    public int distanceBetweenCards = 10;

    /// <summary>
    /// Defaults to the same 7 as DEFAULT_MAX_CARD_SIZE below.
    /// </summary>
    public int cardSize = 7;

    public float heightVariable = 140f;

    public float smallCardScale = -1f;

    internal float startingAnimationLenght = .11f;

    /// <summary>
    /// Fixed buffers of 200 entries each, for the x and y coordinates of curve samples.
    /// </summary>
    float[] curve_points_x = new float[200];

    float[] curve_points_y = new float[200];

    const int DEFAULT_MAX_CARD_SIZE = 7;



    /// <summary>
    /// Static handle to the most recently awoken GameManager. It is set in Awake, so a second
    /// component in the scene would replace the first.
    /// </summary>
    public static GameManager instance;

    [Header("Main Variables")]

    public List<Card> playerCardList;

    public List<Card> AI_1_CardList;

    public List<Card> AI_2_CardList;

    public List<Card> AI_3_CardList;

    public List<Card> droppedCardList;



    [Header("Texts")]

    public Text playerNameText;

    public Text gameTurnFadeInText;

    public Text gameWarningText;

    public Text AI_1_TotalCardsTxt;

    public Text AI_1_Name;

    public Text AI_2_TotalCardsTxt;

    public Text AI_2_Name;

    public Text AI_3_TotalCardsTxt;

    public Text AI_3_Name;

    public Text totalScoreText;

    public Text totalCardsOnDeckTxt;

    public Text redThreeText;

    public Text endGameText;

    public GameObject redThreeGo;

    /// <summary>
    /// Nested lists of small card objects. OnGameStarted empties both outer lists when a dealt hand
    /// is torn down.
    /// </summary>
    public List<List<GameObject>> middleSmallCardObjects = new List<List<GameObject>>();

    public List<List<GameObject>> middleSmallCardObjects2 = new List<List<GameObject>>();



    [Header("Others")]

    public FireworksSpawner fireworksSpawner;

    public bool isPlayerSignedIn;



    public bool isSignButtonClick;

    public Button signButton;

    public GameObject firstDropCard;



    public Card topCard;

    public GameObject onAnimationStartPosition;



    public List<GameObject> upperRow = new List<GameObject>(), middleRow = new List<GameObject>(), lowerRow = new List<GameObject>();



    public bool isPlayerOpenedHand;

    public bool isMyMateOpenedHand;



    public GameObject layerHighLight;

    public Transform[] positionOfLineHighlights;

    public Image parentOfWarnings;

    public GameObject[] middleGameObjects;

    public bool isCardPullFromCorner;



    public GameObject turn_Animation_AI_1, turn_Animation_AI_2, turn_Animation_AI_3, turn_Animation_Player, popUpPanel;



    public GameObject mayIGoOutPanel, finishWinPanel, FinishLosePanel, AI_1_Cards, AI_2_Cards, AI_3_Cards, activeTurnAnimation;



    public GameObject handleJokerPanel, resumeButton, newGameButton, newHandButton, leaderboardGO;



    public Transform adImageTransform;



    public Transform deck, card_Img_AI_1, card_Img_AI_2, card_Img_AI_3;



    public GameObject leftButton, rightButton;



    public Button adButton;



    public bool animateOnStart, isGameStarted;

    public bool canSelectCard;



    public Image referanceImg;

    public float heightOfReferanceImg;



    public GameObject thrownCardImgParent;

    public GameObject playerCards, openedCards, openedCards_2;



    public Sprite setSprite, backSprite_0, backSprite_1, karo, sinek, kupa, maca;



    public float aspectRatio;



    public Image cupImg, textImg;

    public Sprite drawTextSprite, youWinTextSprite, youLoseTextSprite, cupSpriteWin, cupSpriteLose;



    public AudioSource winSound, disappointmentSound, cheerSound, dialCards_1, flipCard_1, flipCard_2, flipCard_3, longShuffle, openHandSound, openBotHandSound;



    [Range(1, 10)]

    public float animationSpeed;

    private float show_startY;



    public GameObject audioOpenGO, audioClosedGO, katlamaliGO, katlamasizGO;



    public Image leftHandedImg, rightHandedImg;



    public float upperLineY, middleLineY, lowerLineY;



    public int redThreeCount, redThreeCountOpponent;



    public float smallCardWidth, smallCardHeight;

    public GameObject draggingCard;



    public string totalCoinOfPlayer;



    public float scaleX, scaleY;

    public bool isStrokeActive;

    public Transform bg_strokePos2, arrowThrow_pos2, arrowPull_pos2;

    public GameObject arrowPull, arrowThrow, bg_Stroke;

    /// <summary>
    /// Start positions and rotations of the arrows, the stroke and the thrown-card parent. They are
    /// recorded only on the first OnGameStarted, before any deal.
    /// </summary>
    Vector3 arrowPullFirstPos, arrowThrowFirstPos, bgStrokeFirstPos, firstPosThrownCardParent;

    Quaternion arrowPullFirstRotation, arrowThrowFirstRotation;

    /// <summary>
    /// Guards CreateElipsLine so the curve is built once for this component's lifetime, however
    /// many hands are dealt.
    /// </summary>
    bool isEllipseLineCreatedAlready = false;

    Vector3 firstPosDeck, firstPosPullCardFromThrownOnes, firstPosPullCardFromDeck;



    public Transform AI_1_BG_Transform, AI_2_BG_Transform, AI_3_BG_Transform, AI_1_BG_AnimPos, AI_2_BG_AnimPos, AI_3_BG_AnimPos;

    Vector3 AI_1_BG_firstPos, AI_2_BG_firstPos, AI_3_BG_firstPos;

    public Transform BG_AnimPos, BG, BG_firstPos, openedCardsOnAnimPos;

    Vector3 openedCardsFirstPos;



    public GameObject playerJokerIsle;



    public GameObject openHandGo;

    public int openHandFirstSiblingIndex;



    public GameObject uncheckGameObject;





    public Transform ourTeamTextPos_2;

    Vector3 ourTeamTextPos_1;

    public int goOutCard;



    /// <summary>
    /// Stays false until the first CreateHandOnTable. While it is false, OnGameStarted records the
    /// start positions and hides the deck; after that, OnGameStarted only restores the team text
    /// position.
    /// </summary>
    bool isFirstPositionsOfStrokeReceived;



    string RB_Title, RB_Message, RB_Rate, RB_Post, RB_Reject;

    public bool playGamesPlatformLoaded;



    int inputCounter;



    GameObject playerAnimCards, AI_1_AnimCards, AI_2_AnimCards, AI_3_AnimCards;

    bool oneTime, oneTime_AI_1, oneTime_AI_2, oneTime_AI_3;



    public GameObject dropCard;

    GameObject playerCardsParent;



    int curve_size = 0;

    Vector3 currentCardsFirstPosition;

    Quaternion currentCardsFirstRotation;



    public float cardBeingDragNewFirstY;

    int stepSize = 90;

    public int distanceBtwCards;

    List<int> tempList = new List<int>();



    public Sprite islerCardIcon;

    public List<GameObject> allCards;

    public List<GameObject> allCardsPairs;



    bool isMiddleRowCountOverloaded;

    bool isUpperRowCountOverLoaded;



    public List<GameObject> setGameObjects;

    public List<int> tempOpenedCardnumbers = new List<int>(), tempOpenedCardIndexs = new List<int>();



    public List<int> openedCardNumbers = new List<int>();

    MiddleCardSet ms;

    private int middleCardSetCounterThisTurn;

    public List<GameobjectDelay> gameobjects_delay = new List<GameobjectDelay>();





    /// <summary>
    /// Points each side needs to open its hand. OnGameStarted picks them from the RulesOfCanasta
    /// tiers on every start.
    /// </summary>
    public int pointNeedToOpen, pointNeedToOpenOpp;

    public bool amIopenedFirst;





    public List<int> lastGameobjectsGivenBeforeOpenHand = new List<int>();

    public bool giveOtherCardsAfterPassOpenPoint;

    public bool giveOnlyFirstOneAfterPassOpenPoint;

    public Card droppedCard;



    public List<int> indexInCardSetHolder = new List<int>(), listIndexHolder = new List<int>();

    private List<MiddleCardSet> temp_ms = new List<MiddleCardSet>();

    private bool canChangeHandOfPlayer = true;



    public List<int> cardToIsle = new List<int>();

    List<GameObject> goList;



    public int cannotOpenCounter = 0;



    /// <summary>
    /// Both canasta dictionaries are emptied when a dealt hand is torn down, together with the done
    /// flags on RulesOfCanasta.
    /// </summary>
    public Dictionary<int, int> canastas = new Dictionary<int, int>();

    public Dictionary<int, int> canastas_opponent = new Dictionary<int, int>();



    string fileName;



    public GameObject lastCreatedSet;



    public Sprite leftSprite, rightSprite, middleSprite;



    int countOfSet;



    public Text coinGainedText;



    public int punishmentPoint;

    public int punishmentPoint_Opponent;



    public InputField inputField;



    bool isTweenCompleted;

    public GameObject buttonFor_1, buttonFor_3, buttonFor_5, buttonFor_7;

    public Sprite buttonNormal_1, buttonNormal_3, buttonNormal_5, buttonNormal_7, buttonClick_1, buttonClick_3, buttonClick_5, buttonClick_7;

    public Text coinText;



    public List<int> selectedCardStack;





    public List<int> indexOfSelectedCards;



    public GameObject cardThatWillBeThrown;

    bool isThrownCardAdded;



    public bool isWildCardSelectedForIsle;



    /// <summary>
    /// Reset to 0 at each start and shown as the left side of totalScoreText, against
    /// pointNeedToOpen.
    /// </summary>
    public int totalPointsBeforeOpenHandFunc;



    public bool isStackContainsNaturalCard;



    public bool isHandTutorialShowThisTurn;



    public bool cardMoveAnimFinished;



    public bool cardMoveAllAnimFinished;

    int dropCardCounter;



    void Awake()

    {

        // Set before the possible OnGameStarted call below, so the static handle is already in
        // place while the hand starts.
        instance = this;

        // Both conditions must hold. On a first launch (no Tutorial key), or with animateOnStart
        // off, Awake starts no game.
        if (animateOnStart && PlayerPrefs.HasKey("Tutorial"))

        {

            tutorialManager.tutorialPanel.SetActive(false);

            OnGameStarted();

        }

    }



    // Restores the saved hand, game length and player name. The hand needs the arrow and stroke positions that
    // Awake's OnGameStarted records on a later launch; a first launch keeps the scene's layout.
    void Start()

    {

        if (PlayerPrefs.HasKey("Tutorial"))

            SetHandOrientationOnStart();

        SetDefaultGameLenght();
        // The chained assignment puts the same saved name into the name label and the input field.
        playerNameText.text = inputField.text = PlayerPrefs.GetString("PlayerName");

    }



    /// <summary>
    /// Returns the fireworks to a fresh state: every FireWorks-tagged object is destroyed, the
    /// spawner is disabled and its timer cleared. The spawner's working transform and color lists
    /// are rebuilt from its holder lists, and its count is set to 4.
    /// </summary>
    public void ResetFireworks()

    {

        GameObject[] fireWorksObjs = GameObject.FindGameObjectsWithTag("FireWorks");

        foreach (GameObject gObj in fireWorksObjs)

        {

            Destroy(gObj);

        }



        // The spawner is disabled before its lists are refilled, and nothing here enables it
        // again.
        fireworksSpawner.enabled = false;

        // The working list is cleared and then refilled item by item from the holder, so it gets
        // the holder's elements while remaining a separate list.
        fireworksSpawner.fireworksTransformList.Clear();

        foreach (Transform t in fireworksSpawner.fireworksTransformListHolder)

        {

            fireworksSpawner.fireworksTransformList.Add(t);

        }

        fireworksSpawner.timer = 0;

        fireworksSpawner.fireworksColors.Clear();

        // Reads the holder through the static instance, which is this same spawner only while
        // instance refers to this component.
        foreach (Color c in instance.fireworksSpawner.fireWorksColorsHolder)

        {

            fireworksSpawner.fireworksColors.Add(c);

        }

        fireworksSpawner.fireworksCount = 4;

    }



    void ClearDoTween()

    {

        // KillAll stops every DOTween tween in the game, not only those on this object. Killed
        // tweens do not run their OnComplete callbacks, so a pending
        // FadeInDeck().OnComplete(AfterStartAnimation) is dropped as well.
        DOTween.KillAll();

    }



    public void OnGameStarted()

    {

        if (PlayerPrefs.HasKey("Tutorial")) {

            GameCore.IS_TUTORIAL = false;

        }

        canSelectCard = true;

        // Tweens, pending Invoke calls and coroutines are all stopped first, so nothing scheduled
        // for the old hand fires into the new one.
        ClearDoTween();

        CancelInvoke();

        StopAllCoroutines();



        // All three tag searches run before any Destroy call. Destroy is deferred by Unity to the
        // end of the frame.
        GameObject[] animationCards = GameObject.FindGameObjectsWithTag("AnimationCards");

        GameObject[] willBeDeleted = GameObject.FindGameObjectsWithTag("WillBeDeleted");

        GameObject[] cardDrops = GameObject.FindGameObjectsWithTag("Card_drop");

        foreach (GameObject gObj in willBeDeleted) { Destroy(gObj); }

        foreach (GameObject gObj in animationCards) { Destroy(gObj); }

        foreach (GameObject gObj in cardDrops) { Destroy(gObj); }



        // isGameStarted is only set true in AfterStartAnimation, so this teardown runs only when a
        // hand was actually dealt. The first call after launch skips it.
        if (isGameStarted)

        {

            isGameStarted = false;

            canSelectCard = true;

            if (playerCards) { Destroy(playerCards); }

            foreach (Transform child in openedCards.transform) { Destroy(child.gameObject); }

            foreach (Transform child2 in openedCards_2.transform) { Destroy(child2.gameObject); }

            // Each FindObjectOfType call in this method expects its component to exist in the
            // scene; if it does not, the member access throws a NullReferenceException.
            if (FindObjectOfType<PullCardFromDeckScript>().isCardAdded) { FindObjectOfType<PullCardFromDeckScript>().isCardAdded = false; }



            // -1 marks that no thrown card sits in the selected stack.
            FindObjectOfType<PullCardFromThrownCards>().indexOfThrownCardInSelectedCardStack = -1;

            UnCheckAllSelectedCards();



            distanceBtwCards = 10;



            amIopenedFirst = false;

            endGameText.text = string.Empty;

            playerCardList.Clear();

            selectedCardStack.Clear();

            isStackContainsNaturalCard = false;

            isPlayerOpenedHand = false;

            isMyMateOpenedHand = false;

            indexOfSelectedCards.Clear();

            droppedCardList.Clear();

            upperRow.Clear();

            middleRow.Clear();

            indexInCardSetHolder.Clear();

            listIndexHolder.Clear();

            tempOpenedCardnumbers.Clear();

            tempOpenedCardIndexs.Clear();



            AI_1_CardList.Clear();

            AI_2_CardList.Clear();

            AI_3_CardList.Clear();



            AI_1_Cards.SetActive(false);

            AI_2_Cards.SetActive(false);

            AI_3_Cards.SetActive(false);



            punishmentPoint = 0;

            punishmentPoint_Opponent = 0;



            turn_Animation_AI_1.SetActive(false);

            turn_Animation_AI_2.SetActive(false);

            turn_Animation_AI_3.SetActive(false);

            turn_Animation_Player.SetActive(false);



            middleCardSetCounterThisTurn = 0;



            giveOtherCardsAfterPassOpenPoint = false;

            giveOnlyFirstOneAfterPassOpenPoint = false;



            // Alpha 0 hides the stroke and the arrows while leaving their objects active.
            bg_Stroke.GetComponent<Image>().color = new Color(1, 1, 1, 0);

            arrowPull.GetComponent<Image>().color = new Color(1, 1, 1, 0);

            arrowThrow.GetComponent<Image>().color = new Color(1, 1, 1, 0);



            canastas.Clear();

            canastas_opponent.Clear();

            RulesOfCanasta.instance.isCanastaDone = RulesOfCanasta.instance.isOpponentCanastaDone = false;

            middleSmallCardObjects.Clear();

            middleSmallCardObjects2.Clear();



            // The deck counter label is reset to a fixed literal here rather than computed from a
            // list.
            totalCardsOnDeckTxt.text = "63";

            scoreBoard.UpdatePointsInGame();



            FindObjectOfType<PullCardFromThrownCards>().isThrownCardSelected = false;



            foreach (GameObject g in FindObjectOfType<PullCardFromDeckScript>().redThreeObjs) {

                g.GetComponent<Image>().color = new Color(1, 1, 1, 0);

            }



            foreach (GameObject g in FindObjectOfType<PullCardFromDeckScript>().redThreeObjsOpponent)

            {

                g.GetComponent<Image>().color = new Color(1, 1, 1, 0);

            }



            parentOfWarnings.GetComponent<Image>().color = new Color(1, 1, 1, 0);

            gameWarningText.GetComponent<Text>().color = new Color(1, 1, 1, 0);



            onAnimationStartPosition.SetActive(true);

            foreach (Transform child in thrownCardImgParent.transform)

            {

                Destroy(child.gameObject);

            }

        }



        // These per-hand points and red three counters and bonuses are zeroed on every call,
        // including the first one before any deal.
        GameCore.totalPointsThisTurn = 0;

        GameCore.AIPointsThisTurn = 0;



        redThreeCount = 0;

        redThreeCountOpponent = 0;



        GameCore.redThreeBonus = 0;

        GameCore.redThreeBonusOpponent = 0;

        // The team labels become the full team text followed by "(0)". The opponent's label adds
        // AIPointsThisTurn and redThreeBonusOpponent, and both were just set to 0, so it shows 0
        // too.
        if (AINameGenerator.instance) {

            AINameGenerator.instance.ourTeamText.text = AINameGenerator.instance.fullOurTeamText + "(" + GameCore.totalPointsThisTurn + ")";

            AINameGenerator.instance.opponentTeamText.text = AINameGenerator.instance.fullOpponentTeamText + "(" + (GameCore.AIPointsThisTurn + GameCore.redThreeBonusOpponent) + ")";

        }
        

        // The canvas scale is read again on each start. If the scene has several canvases,
        // FindObjectOfType returns just one of them.
        scaleX = FindObjectOfType<Canvas>().GetComponent<RectTransform>().localScale.x;

        scaleY = FindObjectOfType<Canvas>().GetComponent<RectTransform>().localScale.y;



        heightOfReferanceImg = referanceImg.GetComponent<RectTransform>().rect.height;



        // On the first start the team point history is cleared and the deck is set to alpha 0,
        // which leaves FadeInDeck something to fade in. This branch also captures the positions
        // that Start's hand orientation relies on.
        if (!isFirstPositionsOfStrokeReceived) {

            if (RulesOfCanasta.instance)

            {

                RulesOfCanasta.instance.playerTeamPoints.Clear();

                RulesOfCanasta.instance.opponentTeamPoints.Clear();

            }

            

            deck.GetComponent<Image>().color = new Color(1, 1, 1, 0);

            deck.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 0);

            deck.GetChild(0).GetChild(0).GetComponent<Text>().color = new Color32(40, 40, 40, 0);





            ourTeamTextPos_1 = FindObjectOfType<AINameGenerator>().ourTeamText.transform.position;



            arrowPullFirstPos = arrowPull.transform.position;

            arrowThrowFirstPos = arrowThrow.transform.position;

            bgStrokeFirstPos = bg_Stroke.transform.position;

            arrowPullFirstRotation = arrowPull.transform.rotation;

            arrowThrowFirstRotation = arrowThrow.transform.rotation;



            firstPosThrownCardParent = thrownCardImgParent.transform.position;

        }

        else {

            // On later starts the team text goes back to the position captured on the first start.
            AINameGenerator.instance.ourTeamText.transform.position = ourTeamTextPos_1;

        }



        SetAudioOnStartOfTheGame();

        Resources.UnloadUnusedAssets();



        // The stroke hint stays active until the RectangleTutorial key has been saved.
        if (!PlayerPrefs.HasKey("RectangleTutorial"))

        {

            isStrokeActive = true;

        }

        else

        {

            isStrokeActive = false;

        }

        // The opening requirement for our team comes from GameCore.totalPoints against two tier
        // thresholds. A score exactly equal to MIN_TIER_1_POINT is in tier 2, and a score equal to
        // MIN_TIER_2_POINT in tier 3.
        if (GameCore.totalPoints < FindObjectOfType<RulesOfCanasta>().MIN_TIER_1_POINT) {

            // The first test needs no lower bound. The else-if can therefore only be reached with
            // a score at or above MIN_TIER_1_POINT, which makes its first condition always true
            // there.
            pointNeedToOpen = FindObjectOfType<RulesOfCanasta>().MIN_OPEN_HAND_TIER_1;

        }

        else if (GameCore.totalPoints >= FindObjectOfType<RulesOfCanasta>().MIN_TIER_1_POINT && GameCore.totalPoints < FindObjectOfType<RulesOfCanasta>().MIN_TIER_2_POINT)

        {

            pointNeedToOpen = FindObjectOfType<RulesOfCanasta>().MIN_OPEN_HAND_TIER_2;

        }

        else {

            pointNeedToOpen = FindObjectOfType<RulesOfCanasta>().MIN_OPEN_HAND_TIER_3;

        }

        // The same three-tier choice for the opponents, taken from GameCore.AITotalPoints.
        if (GameCore.AITotalPoints < FindObjectOfType<RulesOfCanasta>().MIN_TIER_1_POINT)

        {

            pointNeedToOpenOpp = FindObjectOfType<RulesOfCanasta>().MIN_OPEN_HAND_TIER_1;

        }

        else if (GameCore.AITotalPoints >= FindObjectOfType<RulesOfCanasta>().MIN_TIER_1_POINT && GameCore.AITotalPoints < FindObjectOfType<RulesOfCanasta>().MIN_TIER_2_POINT)

        {

            pointNeedToOpenOpp = FindObjectOfType<RulesOfCanasta>().MIN_OPEN_HAND_TIER_2;

        }

        else

        {

            pointNeedToOpenOpp = FindObjectOfType<RulesOfCanasta>().MIN_OPEN_HAND_TIER_3;

        }



        totalPointsBeforeOpenHandFunc = 0;

        // Shows progress toward opening. With a requirement of 50, for example, the label reads
        // 0/50.
        totalScoreText.text = totalPointsBeforeOpenHandFunc + "/" + pointNeedToOpen;





        // Every call, whether a first start or a restart, ends by continuing to the deal.
        PlayAfterSplashScreenAnimation();
    }



    /// <summary>
    /// Fills the five rate-box strings for the selected language. Any other language value hits the
    /// default case and leaves the strings as they were, which is null if they were never set.
    /// </summary>
    private void RateBoxDefaults()

    {

        switch (LanguageManager.instance.selectedLanguage) {

            case LanguageManager.Languages.Turkish:

                RB_Title = "Oyunumuzu beğendiniz mi?";

                RB_Message = "Lütfen oy vererek bizi destekleyiniz.";

                RB_Rate = "Evet";

                RB_Post = "Daha Sonra";

                RB_Reject = "Hayır";

                break;

            case LanguageManager.Languages.German:

                RB_Title = "Magst du unser Spiel?";

                RB_Message = "Bitte unterstützen Sie uns bei der Abstimmung.";

                RB_Rate = "Ja";

                RB_Post = "Später";

                RB_Reject = "Keine";

                break;

            case LanguageManager.Languages.Spanish:

                RB_Title = "¿Te gusta nuestro juego?";

                RB_Message = "Por favor apoyenos votando.";

                RB_Rate = "Sí";

                RB_Post = "Más tarde";

                RB_Reject = "No";

                break;

            case LanguageManager.Languages.English:

                RB_Title = "Do you like our game?";

                RB_Message = "Please support us by voting.";

                RB_Rate = "Yes";

                RB_Post = "Late";

                RB_Reject = "No";

                break;

            default:

                break;

        }

    }



    public void PlayAfterSplashScreenAnimation()

    {

        // Cleared again so that the game counts as started only once AfterStartAnimation has run.
        isGameStarted = false;

        if (animateOnStart)

        {

            // The deck fade and the delayed deal happen only when animateOnStart is on and no
            // tutorial is active. Otherwise the deal follows at once, with no fade-in first.
            if (tutorialManager.isTutorialActive == false)

            {

                AnimateLastSiblingBeforeAnimateOnStart(GameCore.splashScreen);

            }

            else {

                AfterStartAnimation();

            }

        }

        else

        {

            AfterStartAnimation();

        }
    }



    // Deals through AfterStartAnimation once the deck has faded in; as it ends in a tween, the
    // deal comes after every Awake.
    void AnimateLastSiblingBeforeAnimateOnStart(bool splashScreen)

    {

        FadeInDeck().OnComplete(AfterStartAnimation);

    }



    // The deck and its count, left at alpha 0 by the first OnGameStarted.
    Tweener FadeInDeck()

    {

        deck.GetComponent<Image>().DOFade(1f, 0.5f);

        deck.GetChild(0).GetComponent<Image>().DOFade(1f, 0.5f);

        return deck.GetChild(0).GetChild(0).GetComponent<Text>().DOFade(1f, 0.5f);

    }



    public void AfterStartAnimation() {

        // Without the IsPlayerSignedBefore key, GameCore.isGameServicesLoaded is set and the
        // after-splash service initialisation runs. With the key, the first-launch initialisation
        // path is used instead.
        if (!PlayerPrefs.HasKey("IsPlayerSignedBefore"))

        {

            GameCore.isGameServicesLoaded = true;

            gameService.InitAfterSplash();

        }

        else

        {

            gameService.InitAfterFirstLaunch();

        }





        LoadMyPrefs();

        // Turns raycasting back on for the deck image, so taps on the deck reach
        // PullCardFromDeckScript again.
        FindObjectOfType<PullCardFromDeckScript>().gameObject.GetComponent<Image>().raycastTarget = true;

        // From here on, a later OnGameStarted tears this hand down before dealing anew.
        isGameStarted = true;



        onAnimationStartPosition.SetActive(false);



        coinText.text = totalCoinOfPlayer;

        // Reset here as well as in OnGameStarted's teardown, so the first deal also starts from a
        // spacing of 10.
        distanceBtwCards = 10;

        if (tutorialManager.isTutorialActive == false) {

            AdManager.instance.RequestBanner();

        }

        // A played-game count of 0 starts a whole new game. Any other count deals only a new hand
        // within the current game.
        if (GameCore.numOfPlayedGame == 0)

        {

            StartNewGame();

        }

        else

        {

            StartNewHand();

        }



        // Moving a panel to the last sibling makes Unity UI draw it above its siblings. The popup
        // takes precedence, and the scoreboard is raised only when no popup is showing.
        if (popUpPanel.activeInHierarchy) {

            popUpPanel.transform.SetAsLastSibling();

        }

        else if(scoreBoard.gameObject.activeInHierarchy) {

            scoreBoard.gameObject.transform.SetAsLastSibling();

        }

    }



    /// <summary>
    /// Resets the game in GameCore and sends the single-game-started event before dealing.
    /// </summary>
    void StartNewGame()

    {

        GameCore.StartNewGame();

        FireBaseManager.SendEventWhenSingleGameStarts();

        CreateHandOnTable();

    }



    /// <summary>
    /// Same deal as StartNewGame, but GameCore only starts a new hand and no event is sent.
    /// </summary>
    void StartNewHand()

    {

        GameCore.StartNewHand();

        CreateHandOnTable();

    }



    /// <summary>
    /// Lays the dealt hand on the curve, made once, and shows the deck (also when the tutorial
    /// deals without the start animation) and the bots' hands again. From the first deal on, the
    /// start positions count as recorded, so later starts keep the scoreboard rows.
    /// </summary>
    void CreateHandOnTable()

    {

        if (!isEllipseLineCreatedAlready)

        {

            CreateElipsLine();

            isEllipseLineCreatedAlready = true;

        }

        // Set before the deal, so every later OnGameStarted skips recording the first positions.
        isFirstPositionsOfStrokeReceived = true;

        CreateCardsForAll();

        CreateCardSprites();

        SortCards();

        UpdateTotalDeckCardsOnStartOfGame();

        // The tween is neither awaited nor chained. If the deck is already fully visible, the fade
        // has nothing to change.
        FadeInDeck();

        AI_1_Cards.SetActive(true);

        AI_2_Cards.SetActive(true);

        AI_3_Cards.SetActive(true);

    }



    /// <summary>
    /// Removes destroyed or unset entries from upperRow and middleRow, then re-lays the rows.
    /// lowerRow is not checked. Unity's overloaded null comparison treats a destroyed GameObject as
    /// null, so such objects are counted and removed too.
    /// </summary>
    public void FixMissingRows() {

        int nullCount = 0;

        for (int i = 0; i < upperRow.Count; i++)

        {

            if (upperRow[i] == null)

            {

                nullCount++;

            }

        }



        for (int i = 0; i < middleRow.Count; i++)

        {

            if (middleRow[i] == null)

            {

                nullCount++;

            }

        }



        // The rows are re-sorted only when something was removed. With no null entries, the method
        // changes nothing.
        if (nullCount > 0)

        {



            for (int i = 0; i < upperRow.Count; i++)

            {

                if (upperRow[i] == null)

                {

                    upperRow.RemoveAt(i);

                    // Stepping i back re-checks the element that shifted into the freed slot. For
                    // [A, null, null, B], removing at 1 gives [A, null, B]; i goes back to 0, then
                    // 1 again, which removes the second null and leaves [A, B].
                    i--;

                }

            }



            for (int i = 0; i < middleRow.Count; i++)

            {

                if (middleRow[i] == null)

                {

                    middleRow.RemoveAt(i);

                    i--;

                }

            }



            Debug.Log("FixMissingRows çalıştı");

            // Re-lays all lines with 0.3 for both of the first two arguments and false for the
            // third.
            SortAllLines(.3f, .3f, false);

        }

    }

}
