// The game scene, built in code as the Unity scene would hold it: a Canvas with the objects the
// components' fields name, the components with their fields set, and each button's onClick.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using TalroDor;
using TalroDor.Ads;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

static class GameScene
{
    /// <summary>
    /// Makes a blank w by h texture and a sprite covering all of it, with the pivot at the centre.
    /// Both get the name n, so show prints it in brackets. The default 140 by 190 size is the one
    /// used for full card faces.
    /// </summary>
    public static Sprite Spr(string n, int w = 140, int h = 190)
    {
        var s = Sprite.Create(new Texture2D(w, h) { name = n }, new Rect(0, 0, w, h), new Vector2(.5f, .5f));
        s.name = n;
        return s;
    }

    /// <summary>
    /// SetParent with worldPositionStays false keeps x and y relative to the parent. A null p
    /// (tested through Unity's bool operator) leaves the object as a scene root. Passing active
    /// false creates it hidden, and Shown then leaves it out of show.
    /// </summary>
    static GameObject Go(string name, UnityEngine.Object p, float x, float y, bool active = true)
    {
        var g = new GameObject(name);
        if (p) g.transform.SetParent(p is GameObject o ? o.transform : ((Component)p).transform, false);
        g.transform.localPosition = new Vector3(x, y, 0);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// With a sprite name, the image gets a blank card-sized sprite and SetNativeSize sizes the
    /// rect to it. With a null name, the image has no sprite. The alpha a of 0 makes an object that
    /// exists but is invisible, and show prints it with a=0.
    /// </summary>
    static Image Img(string name, UnityEngine.Object p, float x, float y, string sprite = null, float a = 1, bool active = true)
    {
        var i = Go(name, p, x, y, active).AddComponent<Image>();
        if (sprite != null) { i.sprite = Spr(sprite); i.SetNativeSize(); }
        i.color = new Color(1, 1, 1, a);
        return i;
    }

    /// <summary>
    /// Adds a Text with its own child object, positioned relative to p like any other object from
    /// Go.
    /// </summary>
    static Text Txt(string name, UnityEngine.Object p, float x, float y, string text = "")
    {
        var t = Go(name, p, x, y).AddComponent<Text>();
        t.text = text;
        return t;
    }

    // Like a serialized field in Unity: lists, arrays, strings and [Serializable] objects are never null.
    static T Add<T>(GameObject g) where T : Component => Fill(g.AddComponent<T>());
    /// <summary>
    /// Visits each public instance field. A field that is already set, for example by its
    /// initializer, is left alone, and so is a readonly one. A null string becomes "", an array
    /// becomes empty, and a List&lt;&gt; becomes a new list. A [Serializable] non-Unity type in the
    /// global namespace is created without running its constructor, then filled the same way. Any
    /// other null field, such as a Unity object reference, stays null until Build assigns it.
    /// </summary>
    static T Fill<T>(T o)
    {
        foreach (var f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type t = f.FieldType;
            if (f.GetValue(o) != null || f.IsInitOnly) continue;
            if (t == typeof(string)) f.SetValue(o, "");
            else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(t));
            else if (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsSubclassOf(typeof(UnityEngine.Object)) && t.Namespace == null)
                f.SetValue(o, Fill(RuntimeHelpers.GetUninitializedObject(t)));
        }
        // Returning the object lets Add hand the filled component straight back to Build.
        return o;
    }

    // Texts shipped as host/Data/<kind>.<lang>.txt, one entry a line; "\n" stands for a line break.
    static List<string> Data(string kind, string lang) =>
        File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Data", kind + "." + lang + ".txt")).Select(l => l.Replace("\\n", "\n")).ToList();

    /// <summary>
    /// Creates every object and assigns every field the components read. Program calls it between
    /// Engine.BeginScene and Engine.EndScene, so the whole scene exists before it wakes.
    /// </summary>
    public static void Build()
    {
        // The managers, in the order their Awakes must run: texts, cards and rules first, the
        // services, then GameManager (which deals at once on a later launch) and TutorialManager
        // (which starts the tutorial on a first launch and needs GameManager.instance).
        var m = new GameObject("Managers");
        // lm, cards, timer, gs, fs, names, gm and tm are kept, because Build fills their fields
        // below.
        var lm = Add<LanguageManager>(m); var cards = Add<AllCardsHolder>(m); Add<RulesOfCanasta>(m);
        Add<AdsManager>(m); Add<AdManager>(m); var timer = Add<AdTimer>(m); Add<FireBaseManager>(m);
        var gs = Add<GameService>(m); var fs = Add<FireworksSpawner>(m); var names = Add<AINameGenerator>(m);
        var gm = Add<GameManager>(m); var tm = Add<TutorialManager>(m);

        // Every slot from 0 to 22 is filled by the code below, through Btn labels or direct
        // assignments, so textsToChange holds no null.
        var ui = new Text[23]; // LanguageManager.textsToChange, in the order of host/Data/ui.*.txt
        // Builds an image with a Button and adds click as a listener when it is not null. When
        // label is 0 or more, it adds a child Text named "Text" and stores it in ui[label]; -1
        // gives no text at all. It returns the GameObject, so callers can store it or take its
        // components.
        GameObject Btn(string name, UnityEngine.Object p, float x, float y, UnityAction click, int label = -1, bool active = true, string sprite = null)
        {
            var i = Img(name, p, x, y, sprite, 1, active);
            var b = i.gameObject.AddComponent<Button>();
            if (click != null) b.onClick.AddListener(click);
            if (label >= 0) ui[label] = Txt("Text", i, 0, 0);
            return i.gameObject;
        }
        // The markers hold only a transform, so Program's Shown leaves them out of show.
        var spots = Go("Spots", null, 0, 0).transform; // position markers the code moves things to
        Transform S(string n, float x, float y) => Go(n, spots, x, y).transform;
        // These objects hold only AudioSources, so show leaves them out as well.
        var audio = Go("Audio", null, 0, 0);
        AudioSource A(string n) => Go(n, audio, 0, 0).AddComponent<AudioSource>();

        // Everything visible hangs under this Canvas. A child created later comes after its
        // siblings, which is how Program's Find picks the topmost object.
        var c = Go("Canvas", null, 0, 0).AddComponent<Canvas>();
        gm.BG = Img("Table", c, 960, 540, "table").transform;
        // The image is made without a sprite, so no card-sized sprite is created. It then gets a
        // 1920 by 300 sprite and is sized to it, staying transparent.
        gm.referanceImg = Img("HandArea", c, 960, 120, null, 0); gm.referanceImg.sprite = Spr("hand_area", 1920, 300); gm.referanceImg.SetNativeSize();
        Go("AnchorPanel", c, 960, 150);
        gm.onAnimationStartPosition = Img("StartAnimation", c, 960, 540, "splash").gameObject;

        // The three bots: seat 1 on the right, the partner (2) at the top, seat 3 on the left.
        var bots = new (Transform bg, Transform anim, Text name, GameObject cards, Transform img, Text count, GameObject turn)[4];
        // Index 0 is unused, so seat i reads bx[i] and by[i] directly.
        float[] bx = { 0, 1800, 960, 120 }, by = { 0, 600, 960, 600 };
        for (int i = 1; i <= 3; i++)
        {
            var bg = Img("Bot" + i, c, bx[i], by[i], "bot_panel");
            var hand = Go("Bot" + i + "Cards", bg, 0, 0);
            // The animation spot is 200 units outward from the panel. Seat 1 has its panel at
            // (1800,600) and its spot at (2000,600). Seat 2 goes from (960,960) to (960,1160), and
            // seat 3 from (120,600) to (-80,600). The tuple order must match the field order in
            // the three deconstructions below.
            bots[i] = (bg.transform, S("Bot" + i + "AnimPos", bx[i] + (i == 1 ? 200 : i == 3 ? -200 : 0), by[i] + (i == 2 ? 200 : 0)),
                Txt("Bot" + i + "Name", bg, 0, 70), hand, Img("Bot" + i + "Card", hand, 0, 0, "card_back").transform,
                Txt("Bot" + i + "Count", hand, 0, -70), Img("Bot" + i + "Turn", bg, 0, -110, "turn", 1, false).gameObject);
        }
        (gm.AI_1_BG_Transform, gm.AI_1_BG_AnimPos, gm.AI_1_Name, gm.AI_1_Cards, gm.card_Img_AI_1, gm.AI_1_TotalCardsTxt, gm.turn_Animation_AI_1) = bots[1];
        (gm.AI_2_BG_Transform, gm.AI_2_BG_AnimPos, gm.AI_2_Name, gm.AI_2_Cards, gm.card_Img_AI_2, gm.AI_2_TotalCardsTxt, gm.turn_Animation_AI_2) = bots[2];
        (gm.AI_3_BG_Transform, gm.AI_3_BG_AnimPos, gm.AI_3_Name, gm.AI_3_Cards, gm.card_Img_AI_3, gm.AI_3_TotalCardsTxt, gm.turn_Animation_AI_3) = bots[3];
        // The name texts are in seat order 1, 2, 3.
        names.ai_Names = new[] { gm.AI_1_Name, gm.AI_2_Name, gm.AI_3_Name };
        // The chained assignment puts the same Text both in the generator and in the language slot
        // 12.
        names.ourTeamText = ui[12] = Txt("OurTeam", c, 300, 330);
        names.opponentTeamText = ui[13] = Txt("Opponents", c, 300, 1000);
        gm.turn_Animation_Player = Img("PlayerTurn", c, 960, 330, "turn", 1, false).gameObject;

        gm.openedCards = Img("OurMelds", c, 500, 760, "melds_area").gameObject;
        gm.openedCards_2 = Img("TheirMelds", c, 500, 900, "melds_area").gameObject;
        gm.playerJokerIsle = Img("JokerIsle", c, 500, 760, "joker_isle", 1, false).gameObject;
        // The handle script sits on a transparent image, and Add fills its null list and string
        // fields.
        var handle = Add<HandleScript>(Img("HandleArea", c, 960, 700, null, 0).gameObject);
        handle.middleFade = Img("MiddleFade", c, 960, 700, "fade", 0);

        // The discard slot, the pile over it, then the deck with its card image and count.
        Add<PullCardFromThrownCards>(Img("Discard", c, 860, 540, "discard_slot", 0).gameObject);
        // The pile parent is a bare object, so show lists it only once it has children.
        gm.thrownCardImgParent = Go("DiscardPile", c, 860, 540);
        var deckImg = Img("Deck", c, 1060, 540, "card_back");
        var deck = Add<PullCardFromDeckScript>(deckImg.gameObject);
        // Img adds no Button, so the deck gets one here that calls GetCard.
        deckImg.gameObject.AddComponent<Button>().onClick.AddListener(deck.GetCard);
        gm.deck = deck.transform;
        // The count text is a child of the DeckCard image, which is itself a child of the deck.
        gm.totalCardsOnDeckTxt = Txt("DeckCount", Img("DeckCard", deck, 0, 0, "card_back"), 0, 0);
        // Four transparent slots 40 apart: x is 640, 680, 720 and 760 at y 330. The opponents' row
        // uses the same x values at y 1000.
        for (int k = 0; k < 4; k++) deck.redThreeObjs.Add(Img("RedThree" + k, c, 640 + 40 * k, 330, "red_three", 0).gameObject);
        for (int k = 0; k < 4; k++) deck.redThreeObjsOpponent.Add(Img("TheirRedThree" + k, c, 640 + 40 * k, 1000, "red_three", 0).gameObject);
        gm.arrowPull = Img("ArrowPull", c, 1060, 700, "arrow", 0).gameObject;
        gm.arrowThrow = Img("ArrowThrow", c, 860, 700, "arrow", 0).gameObject;
        gm.bg_Stroke = Img("Stroke", c, 960, 540, "stroke", 0).gameObject;
        // The second positions swap the arrows: pull's second spot is at throw's x of 860, and
        // throw's is at pull's x of 1060.
        gm.arrowPull_pos2 = S("ArrowPullPos2", 860, 700); gm.arrowThrow_pos2 = S("ArrowThrowPos2", 1060, 700); gm.bg_strokePos2 = S("StrokePos2", 960, 540);
        gm.BG_firstPos = S("TablePos", 960, 540); gm.BG_AnimPos = S("TableAnimPos", 960, 440);
        gm.openedCardsOnAnimPos = S("OurMeldsAnimPos", 300, 700); gm.ourTeamTextPos_2 = S("OurTeamPos2", 300, 900);

        // Both the panel and its text start transparent.
        gm.parentOfWarnings = Img("WarningPanel", c, 960, 450, "warning_panel", 0);
        gm.gameWarningText = Txt("Warning", gm.parentOfWarnings, 0, 0); gm.gameWarningText.color = new Color(1, 1, 1, 0);
        gm.totalScoreText = Txt("OpenCounter", c, 960, 330);
        gm.coinText = Txt("Coins", c, 1750, 1040);
        gm.playerNameText = Txt("PlayerName", c, 960, 290);

        // Label indices 0 to 3 go to the four hand buttons. Uncheck starts inactive.
        gm.openHandGo = Btn("OpenHand", c, 1500, 250, gm.OpenHand, 0);
        Btn("SortSets", c, 1500, 190, () => gm.AlignOnButtonClick(true), 1);
        Btn("SortPairs", c, 1500, 130, gm.AlignPairsOnButtonClick, 2);
        gm.uncheckGameObject = Btn("Uncheck", c, 1500, 310, gm.UnCheckAllSelectedCards, 3, false);
        gs.signInButton = Btn("SignIn", c, 200, 1040, gm.onSignInButtonClicked, 14);
        gs.leaderboardButton = Btn("Leaderboard", c, 340, 1040, gm.onLeaderBoardButtonClicked, 15);
        // click is null, so no listener is added here.
        var ad = Btn("Ad", c, 1850, 60, null, -1, true, "ad");
        gm.adButton = ad.GetComponent<Button>(); gm.adImageTransform = ad.transform;
        var more = Btn("MoreGames", c, 1850, 130, null, -1, true, "more_games");
        // The listener for OnClicked is added explicitly, on the Button created by Btn.
        more.GetComponent<Button>().onClick.AddListener(more.AddComponent<OpenMoreGames>().OnClicked);
        // The label is made with a separate Txt, so it stays out of ui and is not rewritten by the
        // language texts.
        var video = Btn("RewardedVideo", c, 1850, 200, null);
        Txt("Text", video, 0, 0);
        Add<ButtonShowRewardedVideo>(video);
        Add<PointerArrowAnimation>(video);

        // Panels: the joker help (opened by its "?" button), may-I-go-out, the scoreboard, settings.
        gm.handleJokerPanel = Img("JokerPanel", c, 960, 540, "panel", 1, false).gameObject;
        // No label, so this button has only its image.
        Btn("JokerHelp", c, 60, 960, () => gm.handleJokerPanel.SetActive(true));
        ui[19] = Txt("JokerText", gm.handleJokerPanel, 0, 40);
        Btn("JokerClose", gm.handleJokerPanel, 0, -80, gm.HandleJokerPanelClose);

        gm.mayIGoOutPanel = Img("GoOutPanel", c, 960, 540, "panel", 1, false).gameObject;
        ui[16] = Txt("GoOutQuestion", gm.mayIGoOutPanel, 0, 40);
        Btn("GoOutYes", gm.mayIGoOutPanel, -80, -60, gm.goOutFinishGame, 17);
        Btn("GoOutNo", gm.mayIGoOutPanel, 80, -60, gm.goOutResume, 18);

        // The board is created active (Img's default); show lists it only if it is active.
        var board = Img("ScoreBoard", c, 960, 540, "panel"); // ScoreBoardScript's Awake hides it
        var sb = gm.scoreBoard = Add<ScoreBoardScript>(board.gameObject);
        ui[22] = Txt("ScoreTitle", board, 0, 220);
        gm.endGameText = Txt("EndText", board, 0, 170);
        gm.cupImg = Img("Cup", board, 0, 100, "cup_win");
        // The lose sprite is created but attached to nothing; only the cup image holds the win
        // sprite.
        gm.cupSpriteWin = gm.cupImg.sprite; gm.cupSpriteLose = Spr("cup_lose");
        sb.ourRowsText = Txt("OurScores", board, -150, 0); sb.opponentRowsText = Txt("TheirScores", board, 150, 0);
        sb.ourTotalText = Txt("OurTotal", board, -150, -120); sb.opponentTotalText = Txt("TheirTotal", board, 150, -120);
        // Resume only hides the board; it calls nothing on GameManager.
        gm.resumeButton = Btn("Resume", board, -200, -200, () => board.gameObject.SetActive(false), 6);
        gm.newHandButton = Btn("NewHand", board, 0, -200, gm.LoadNewHand, 4);
        gm.newGameButton = Btn("NewGame", board, 200, -200, gm.RestartGame, 5);

        var popUp = gm.popUpPanel = Img("SettingsPanel", c, 960, 540, "panel", 1, false).gameObject;
        // Opening the panel also calls SetSiblingIndexOfPopUpPanel.
        Btn("Settings", c, 60, 1040, () => { popUp.SetActive(true); gm.SetSiblingIndexOfPopUpPanel(); });
        ui[7] = Txt("SettingsTitle", popUp, 0, 300);
        Btn("Close", popUp, 400, 300, () => popUp.SetActive(false));
        string[] langs = { "Turkish", "English", "German", "Spanish" }, own = { "Türkçe", "English", "Deutsch", "Español" };
        // Each language button is named in English, calls SelectLanguage, and shows a fixed label
        // in its own language. These labels are not in ui, so a language change leaves them as
        // they are.
        for (int i = 0; i < 4; i++) Txt("Text", Btn(langs[i], popUp, -300 + 200 * i, 220, lm.SelectLanguage), 0, 0, own[i]);
        ui[8] = Txt("SoundLabel", popUp, -300, 140);
        gm.audioOpenGO = Btn("SoundOn", popUp, -100, 140, gm.OpenSound, -1, true, "sound_on");
        gm.audioClosedGO = Btn("SoundOff", popUp, 0, 140, gm.CloseSound, -1, true, "sound_off");
        ui[9] = Txt("HandLabel", popUp, -300, 60);
        gm.leftHandedImg = Btn("LeftHand", popUp, -100, 60, gm.SetLeftHanded, -1, true, "hand_left").GetComponent<Image>();
        gm.rightHandedImg = Btn("RightHand", popUp, 0, 60, gm.SetRightHanded, -1, true, "hand_right").GetComponent<Image>();
        ui[10] = Txt("LengthLabel", popUp, -300, -20);
        var len = new GameObject[4]; var normal = new Sprite[4]; var click = new Sprite[4];
        for (int i = 0; i < 4; i++)
        {
            // For i from 0 to 3, n is 1, 3, 5 and 7. For example, i=1 gives a button "3" at x 0
            // with sprites length_3 and length_3_on.
            string n = (2 * i + 1).ToString();
            len[i] = Btn(n, popUp, -100 + 100 * i, -20, gm.SetGameLenght, -1, true, "length_" + n);
            normal[i] = len[i].GetComponent<Image>().sprite; click[i] = Spr("length_" + n + "_on");
        }
        (gm.buttonFor_1, gm.buttonFor_3, gm.buttonFor_5, gm.buttonFor_7) = (len[0], len[1], len[2], len[3]);
        (gm.buttonNormal_1, gm.buttonNormal_3, gm.buttonNormal_5, gm.buttonNormal_7) = (normal[0], normal[1], normal[2], normal[3]);
        (gm.buttonClick_1, gm.buttonClick_3, gm.buttonClick_5, gm.buttonClick_7) = (click[0], click[1], click[2], click[3]);
        // The input field has no Image, only the InputField. Program's type command writes to it
        // by name.
        gm.inputField = Go("PlayerNameInput", popUp, -100, -100).AddComponent<InputField>();
        Btn("SaveName", popUp, 150, -100, gm.SavePlayerName, 11);
        Btn("Restart", popUp, 0, -200, gm.RestartGame, 20);

        // The tutorial: a panel with its text box and Next button, the skip button, the pointing
        // arrow and hand, the two meld areas it shows, and the spots they move between.
        var tPanel = tm.tutorialPanel = Img("TutorialPanel", c, 960, 540, "dim").gameObject;
        // The box and its Next button are children of the panel, so hiding the panel hides them
        // too.
        var box = tm.tutorial = Img("Tutorial", tPanel, 0, 0, "tutorial_box").gameObject;
        tm.tutorialText = Txt("TutorialText", box, 0, 40);
        // Next gets no label index; the next line adds its Text separately.
        tm.nextBtn = Btn("Next", box, 0, -80, tm.PlayTutorial);
        Txt("Text", tm.nextBtn, 0, 0);
        tm.cardPanel = Img("CardPanel", tPanel, 0, 200, "tutorial_cards", 1, false).gameObject;
        tm.wildCardTutorialPanel = Img("WildCardPanel", tPanel, 0, 200, "tutorial_wild_cards", 1, false).gameObject;
        tm.skipTutorialBtn = Btn("Skip", c, 1780, 1040, tm.SkipTutorial, 21);
        tm.arrow = Img("TutorialArrow", c, 960, 540, "tutorial_arrow", 1, false).transform;
        tm.handImg = Img("TutorialHand", c, 960, 200, "tutorial_hand", 0);
        // adSprite gets the Ad button's GameObject, not a sprite.
        tm.adSprite = ad;
        // Each meld area starts inactive, with an empty child Text.
        GameObject Area(string n, float y) { var a = Img(n, c, 500, y, "area", 1, false); Txt("Text", a, 0, 0); return a.gameObject; }
        tm.yourMeldsAreaGo = Area("YourMeldsArea", 760); tm.rivalMeldsAreaGo = Area("RivalMeldsArea", 900);
        // ax and ay must stay the same length, since the loop reads ay at every index of ax. The
        // loop makes ArrowSpot0 to ArrowSpot16.
        float[] ax = { 700, 700, 960, 1060, 1060, 1500, 1500, 960, 960, 960, 960, 700, 700, 800, 800, 860, 860 },
                ay = { 300, 360, 600, 620, 680, 300, 360, 600, 600, 600, 600, 200, 260, 200, 260, 620, 680 };
        for (int i = 0; i < ax.Length; i++) tm.arrowTransformList.Add(S("ArrowSpot" + i, ax[i], ay[i]));
        float[] hx = { 600, 700, 800, 800, 500, 1500 };
        // Six spots: x 600, 700, 800, 800 and 500 at y 150, then (1500,250) for the last one.
        for (int i = 0; i < hx.Length; i++) tm.handTransformList.Add(S("HandSpot" + i, hx[i], i == 5 ? 250 : 150));
        tm.tutorialPos_2 = S("TutorialPos2", 960, 800); tm.tutorialPos_3 = S("TutorialPos3", 960, 540); tm.tutorialTextPos_2 = S("TutorialTextPos2", 960, 900);
        // Each Data call reads its file during Build, so a missing file stops Build with an
        // exception from File.ReadAllLines.
        tm.tutorialStrings = Data("tutorial", "en"); tm.tutorialStringsTR = Data("tutorial", "tr");
        tm.tutorialStringsGerman = Data("tutorial", "de"); tm.tutorialStringsEsp = Data("tutorial", "es");

        // Fireworks: the prefab sits under an inactive holder, as an asset outside the scene would;
        // its three children flip through the frames.
        var prefab = Go("Fireworks", Go("Prefabs", null, 0, 0, false), 0, 0);
        // Ten 200 by 200 frames, shared by all three bursts.
        var frames = Enumerable.Range(0, 10).Select(k => Spr("firework_" + k, 200, 200)).ToArray();
        for (int k = 0; k < 3; k++)
        {
            // Each burst starts on the first frame.
            var img = Img("Burst" + k, prefab, 0, 0, "firework_0");
            var fw = img.gameObject.AddComponent<Fireworks>();
            (fw.animationSprites, fw.childImage) = (frames, img);
        }
        // The spawner gets the holder's child, which is inactive in the hierarchy because its
        // holder is inactive.
        fs.fireworksPrefab = prefab;
        // Spot k is at x 300+260k, with y alternating between 700 and 820. So k=0 is (300,700),
        // k=1 is (560,820), and k=5 is (1600,820).
        for (int k = 0; k < 6; k++) fs.fireworksTransformListHolder.Add(S("FireworkSpot" + k, 300 + 260 * k, 700 + 120 * (k % 2)));
        fs.fireWorksColorsHolder = new List<Color> { Color.red, Color.blue, new Color(1, .8f, 0), new Color(0, .8f, .2f), new Color(.8f, 0, .8f) };
        // AddRange relies on Fill, or the field's own initializer, having already made these
        // lists.
        fs.fireworksTransformList.AddRange(fs.fireworksTransformListHolder); fs.fireworksColors.AddRange(fs.fireWorksColorsHolder);
        (fs.fireworksCount, fs.timeForInstantiate, fs.enabled) = (4, .5f, false);

        // The card faces: blank sprites named like Card.cardFileName, the joker first, then karo,
        // sinek, maca and kupa 1..13, so that index 2 is karo_2 and 41 kupa_2 (the red threes).
        var faces = new[] { "joker" }.Concat(new[] { "karo", "sinek", "maca", "kupa" }.SelectMany(s => Enumerable.Range(1, 13).Select(r => s + "_" + r))).ToList();
        // 53 sprites in face order: the large ones as a list, and the same names at 70 by 95 as an
        // array.
        cards.cards_spriteSheet = faces.Select(n => Spr(n)).ToList();
        cards.smallCardsSheet = faces.Select(n => Spr(n, 70, 95)).ToArray();

        (gm.winSound, gm.disappointmentSound, gm.cheerSound) = (A("WinSound"), A("LoseSound"), A("CheerSound"));
        (gm.flipCard_1, gm.flipCard_2, gm.flipCard_3) = (A("FlipCard1"), A("FlipCard2"), A("FlipCard3"));
        (gm.openHandSound, gm.openBotHandSound) = (A("OpenHandSound"), A("BotOpenHandSound"));

        (gm.gameService, gm.tutorialManager, gm.fireworksSpawner) = (gs, tm, fs);
        (gm.setSprite, gm.islerCardIcon, gm.smallCardWidth, gm.animateOnStart) = (Spr("selected"), Spr("meld_hint"), 40, true);
        (timer.secondsOfAd, timer.secondsOfFilterAndFinishPanel, timer.secondsOfResetAd) = (60, 90, 120);
        // ToList copies the array, so later writes to ui would not reach the manager.
        lm.textsToChange = ui.ToList();
        (lm.turkishList, lm.engList, lm.germanList, lm.spanishList) = (Data("ui", "tr"), Data("ui", "en"), Data("ui", "de"), Data("ui", "es"));
        (lm.setWarningTR, lm.setWarningEng, lm.setWarningGer, lm.setWarningSpanish) = (Data("warnings", "tr"), Data("warnings", "en"), Data("warnings", "de"), Data("warnings", "es"));
        (names.names, names.eng_Names, names.ger_names, names.spain_names) = (Data("botnames", "tr"), Data("botnames", "en"), Data("botnames", "de"), Data("botnames", "es"));
    }

    // Started once the scene has woken, as the scene's start event would; ShowAd sets the Ad button up.
    public static void AfterWake() { UnityEngine.Object.FindObjectOfType<PointerArrowAnimation>().StartArrowTweens(); GameManager.instance.ShowAd(); }
}
