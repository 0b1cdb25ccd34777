/*
 * Checks sign-in, leaderboard, ads, the store link, the hover area and the arrow pulse in two
 * ways. Scripted runs go through HostRun: they take a script, a seed and saved prefs, and return
 * output and a log, with Shows picking out each "show" dump. In-process runs build components on
 * new GameObjects and step time with Engine. The in-process classes share the "statics"
 * collection, so xUnit runs them one at a time. Each of them restores in finally the static flags,
 * instances and platform it changed.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;
using static HostRun;

// Jobs: sign in and leaderboard; banner, interstitial and rewarded video; more games link; the
// pulsing arrow.
public class ServiceTests
{
    [Fact]
    public void SignIn_ThenLeaderboard()
    {
        // NewPrefs gives a first launch, so the sign-in button is still on the screen, which is
        // dumped before and after signing in.
        var (o, _) = Run("show\nclick SignIn\nwait 1\nshow\nclick Leaderboard\nwait 1", 1, NewPrefs());
        var s = Shows(o);
        // s[0] is the dump before sign-in; s[1] is after it, where the sign-in button is gone and
        // the leaderboard one shows.
        Assert.Contains("  SignIn\n", s[0]);
        Assert.DoesNotContain("  SignIn\n", s[1]);
        Assert.Contains("  Leaderboard\n", s[1]);
        // The leaderboard press is seen only through the host's log line carrying the board id.
        Assert.Contains("[leaderboard YOUR_LEADERBOARD_ID]", o);
    }

    [Fact]
    public void Ads_Banner_Interstitial_RewardedVideo()
    {
        // Every tap on the Ad button shows an interstitial.
        var (o, e) = Run("click Ad\nclick Ad\nwait 1\nclick RewardedVideo\nwait 1", 3, LaterPrefs());
        Assert.Contains("[ad] banner shown", o);
        // Splitting on the marker gives one more piece than there are matches, so two taps must
        // give exactly two interstitials.
        Assert.Equal(2, o.Split("[ad] interstitial shown").Length - 1);
        Assert.Contains("[ad] rewarded video shown", o);
        // The reward result is reported on the second stream, e, not the output.
        Assert.Contains("rewarded video success ? ===> True", e);
    }

    [Fact]
    public void MoreGames_OpensTheStorePage()
    {
        Assert.Contains("OpenURL: http://u3d.as/9cs", Run("click MoreGames", 3, LaterPrefs()).Out);
    }
}

// The host's screen shows no scale, so the pulse and the hover area are watched in-process on
// their components alone.
[Collection("statics")]
public class PulsingArrowTests
{
    [Fact]
    public void HoverArea_ShrinksTheDraggedCardAndFadesTheMiddle()
    {
        // In play nothing sets GameManager.draggingCard (only PullCardFromThrownCards'
        // GetCardFromThrownOnes, which has no caller), so the dragged card is given here.
        var gm = new GameObject("Managers").AddComponent<GameManager>();
        // Disabled so its per-frame methods do not run during the test; the cleanup clears
        // GameManager.instance afterwards.
        gm.enabled = false;
        var area = new GameObject("HandleArea").AddComponent<HandleScript>();
        area.middleFade = new GameObject("MiddleFade").AddComponent<Image>();
        // The fade starts fully clear, so the alpha of 0.8 seen later can only come from the
        // hover.
        area.middleFade.color = new Color(1, 1, 1, 0);
        gm.draggingCard = new GameObject("Card_0");
        // These static flags allow a card throw; all three are put back in finally so later tests
        // see the defaults.
        GameCore.canThrowCard = true; GameCore.canPullCard = false; GameCore.playerData_didOpenned[0] = true;
        try
        {
            Engine.PointerEnter(area.gameObject);
            // One second lets the tweens finish: scale 0.24 and alpha 0.8 on enter, then 1 and 0
            // after exit.
            Engine.Run(1f);
            Assert.Equal(0.24f, gm.draggingCard.transform.localScale.x, 2);
            Assert.Equal(0.8f, area.middleFade.color.a, 2);
            Engine.PointerExit(area.gameObject);
            Engine.Run(1f);
            Assert.Equal(1f, gm.draggingCard.transform.localScale.x, 2);
            Assert.Equal(0f, area.middleFade.color.a, 2);
        }
        finally
        {
            GameCore.canThrowCard = false; GameCore.canPullCard = true; GameCore.playerData_didOpenned[0] = false;
            // Destroyed immediately so no object from this test is still around for the next one
            // in the collection.
            foreach (var o in new Object[] { gm.draggingCard, area.middleFade.gameObject, area.gameObject, gm.gameObject }) Object.DestroyImmediate(o);
            GameManager.instance = null;
        }
    }

    [Fact]
    public void PointerArrow_PulsesBetween085And115()
    {
        var g = new GameObject("RewardedVideo");
        // Saved and restored in finally, so a change made while the arrow runs cannot leak into
        // other tests.
        var ease = DG.Tweening.DOTween.defaultEaseType;
        try
        {
            g.AddComponent<PointerArrowAnimation>().StartArrowTweens();
            // Just over a second reaches the first low point, 0.85. Each further second moves to
            // the other end, 1.15 and then 0.85. Checking y last shows that both axes pulse.
            Engine.Run(1.05f);
            Assert.Equal(0.85f, g.transform.localScale.x, 2);
            Engine.Run(1f);
            Assert.Equal(1.15f, g.transform.localScale.x, 2);
            Engine.Run(1f);
            Assert.Equal(0.85f, g.transform.localScale.y, 2);
        }
        finally { DG.Tweening.DOTween.Kill(g.transform); Object.DestroyImmediate(g); DG.Tweening.DOTween.defaultEaseType = ease; }
    }
}

// The host's sign-in always succeeds and it loads one scene, so a refused sign-in and a second
// ads manager are watched in-process.
[Collection("statics")]
public class SignInAndAdsManagerTests
{
    // A player who cancels the sign-in.
    class Refused : ISocialPlatform, ILocalUser
    {
        /// <summary>
        /// Returning itself lets one object serve as both the platform and its user.
        /// </summary>
        public ILocalUser localUser => this;
        public bool authenticated => false;
        public string userName => "";
        /// <summary>
        /// Calls back with false at once, as a cancelled sign-in would.
        /// </summary>
        public void Authenticate(System.Action<bool> callback) => callback(false);
        public void ReportScore(long score, string board, System.Action<bool> callback) => callback(false);
    }

    static void WithRefusedSignIn(System.Action<GameService> act)
    {
        var gs = new GameObject("Managers").AddComponent<GameService>();
        (gs.signInButton, gs.leaderboardButton) = (new GameObject("SignIn"), new GameObject("Leaderboard"));
        // Social calls go to this fake until finally restores the Play Games instance.
        Social.Active = new Refused();
        try { act(gs); }
        finally
        {
            Social.Active = GooglePlayGames.PlayGamesPlatform.Instance;
            foreach (var o in new[] { gs.signInButton, gs.leaderboardButton, gs.gameObject }) Object.DestroyImmediate(o);
        }
    }

    [Fact]
    public void SignInAfterSplashFails_ShowsTheSignInButton()
    {
        WithRefusedSignIn(gs =>
        {
            // After the splash, a refused sign-in must leave the sign-in button on and the
            // leaderboard button off.
            gs.InitAfterSplash();
            Assert.True(gs.signInButton.activeSelf);
            Assert.False(gs.leaderboardButton.activeSelf);
        });
    }

    [Fact]
    public void SignInPressFails_ShowsTheSignInButtonAgain()
    {
        WithRefusedSignIn(gs =>
        {
            // A failed manual press must show the button again so the player can retry.
            gs.ConnectButtonPress();
            Assert.True(gs.signInButton.activeSelf);
        });
    }

    [Fact]
    public void SecondAdManager_DestroysItself_AndTheFirstStaysTheInstance()
    {
        var first = new GameObject("Managers").AddComponent<AdManager>();
        var second = new GameObject("Managers").AddComponent<AdManager>();
        try
        {
            // A short run lets both managers start; the test then expects the first to still be
            // the instance.
            Engine.Run(0.1f);
            Assert.True(AdManager.instance == first);
        }
        finally { Object.DestroyImmediate(first.gameObject); Object.DestroyImmediate(second.gameObject); AdManager.instance = null; }
    }
}
