/*
 * Signs the player in to Google Play Games through Unity's Social API and reflects the result in
 * the sign-in button, the leaderboard button and GameManager's isPlayerSignedIn flag. Awake
 * activates the platform before any of the three entry points (after the splash, after the first
 * launch, on a button press) calls Authenticate. After a successful sign-in in the editor, the
 * PlayerPrefs key IsPlayerSignedBefore is written, and InitAfterSplash reads it to decide whether
 * the editor tries to sign in. The editor path also starts LoadLeaderboardInfo, which copies the
 * player's leaderboard score into the coin total.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.BasicApi.Multiplayer;
using System.Collections.Generic;
using UnityEngine.UI;
using TalroDor.social;
using System.Collections;

public class GameService : MonoBehaviour
{
    public GameObject signInButton;
    public GameObject leaderboardButton;
    public GameObject totalCoins;

    public Vector3 firstPosSignIn;
    public Vector3 firstPosLeaderBoard;
    public Vector3 firstPosTotalCoins;

    /// <summary>
    /// Activate makes Play Games the active Social platform, so the Social.localUser calls below go
    /// through it.
    /// </summary>
    void Awake()
    {
        GooglePlayGames.PlayGamesPlatform.Activate();
        LeaderboardManager.Init();
    }

    public void InitAfterSplash()
    {
        // The leaderboard button stays hidden until an Authenticate callback reports success.
        leaderboardButton.SetActive(false);

        // On a device sign-in is always attempted; in the Windows editor only once
        // IsPlayerSignedBefore has been stored by an earlier successful sign-in, otherwise the
        // buttons are left as they are.
        if (Application.platform != RuntimePlatform.WindowsEditor || (Application.platform == RuntimePlatform.WindowsEditor && PlayerPrefs.HasKey("IsPlayerSignedBefore")))
        {
            // Hidden while the request runs; a failed sign-in shows it again.
            signInButton.SetActive(false);

            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    // Only the editor path loads the leaderboard score; both paths mark
                    // GameManager as signed in and swap the buttons.
                    if (Application.platform == RuntimePlatform.WindowsEditor)
                    {
                            FindObjectOfType<GameManager>().isPlayerSignedIn = true;
                            leaderboardButton.SetActive(true);
                            signInButton.SetActive(false);
                            StartCoroutine(LoadLeaderboardInfo());
                    }
                    else
                    {
                        signInButton.SetActive(false);
                            FindObjectOfType<GameManager>().isPlayerSignedIn = true;
                            leaderboardButton.SetActive(true);
                    }
                }
                else
                {
                    signInButton.SetActive(true);
                }
            });
        }
    }

    /// <summary>
    /// Unlike InitAfterSplash, signs in with no PlayerPrefs check, leaves the sign-in button alone
    /// until success and does nothing on failure.
    /// </summary>
    public void InitAfterFirstLaunch()
    {
        leaderboardButton.SetActive(false);

        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    FindObjectOfType<GameManager>().isPlayerSignedIn = true;
                    leaderboardButton.SetActive(true);

                    signInButton.SetActive(false);

                    // Stored so that the next InitAfterSplash in the editor attempts sign-in.
                    PlayerPrefs.SetInt("IsPlayerSignedBefore", 1);
                    StartCoroutine(LoadLeaderboardInfo());
                }
                else
                {
                    signInButton.SetActive(false);

                    FindObjectOfType<GameManager>().isPlayerSignedIn = true;
                    leaderboardButton.SetActive(true);
                }
            }
        });
    }

    /// <summary>
    /// The sign-in button is hidden straight away, before the result is known; a failed or
    /// cancelled sign-in shows it again so the player can retry.
    /// </summary>
    public void ConnectButtonPress()
    {
        signInButton.SetActive(false);

        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    GameManager.instance.isPlayerSignedIn = true;

                    leaderboardButton.SetActive(true);
                    signInButton.SetActive(false);
                    StartCoroutine(LoadLeaderboardInfo());

                    PlayerPrefs.SetInt("IsPlayerSignedBefore", 1);
                }
                else
                {
                    signInButton.SetActive(false);

                    GameManager.instance.isPlayerSignedIn = true;
                    leaderboardButton.SetActive(true);
                }
            }
            else
            {
                signInButton.SetActive(true);
            }
        });
    }

    public void showLeaderBoard()
    {
        LeaderboardManager.ShowLeaderboardUI();
    }

    /// <summary>
    /// WaitUntil checks each frame until GameManager reports the platform loaded, then requests up
    /// to 100 public all-time scores centred on the player; only the player's own score is used.
    /// </summary>
    public IEnumerator LoadLeaderboardInfo()
    {
        yield return new WaitUntil(() => GameManager.instance.playGamesPlatformLoaded);
        PlayGamesPlatform.Instance.LoadScores(LeaderboardManager.LeaderboardId,
        LeaderboardStart.PlayerCentered, 100, LeaderboardCollection.Public, LeaderboardTimeSpan.AllTime, (data) =>
        {
            // A player who has never posted a score, or a failed load, keeps the local total.
            if (data.PlayerScore == null) return;
            // The same value becomes the stored total, the coin text and the saved prefs, e.g. a
            // leaderboard score of 1500 sets all three to "1500".
            GameManager.instance.totalCoinOfPlayer = data.PlayerScore.value.ToString();
            GameManager.instance.coinText.text = data.PlayerScore.value.ToString();
            GameManager.instance.SaveMyPrefs(data.PlayerScore.value.ToString());
        });
    }

    /// <summary>
    /// Sets the same state as a successful editor sign-in, including the key InitAfterSplash
    /// checks, but loads no leaderboard scores.
    /// </summary>
    void OnPlayerConnected()
    {
        FindObjectOfType<GameManager>().isPlayerSignedIn = true;
        leaderboardButton.SetActive(true);
        PlayerPrefs.SetInt("IsPlayerSignedBefore", 1);
    }
}
