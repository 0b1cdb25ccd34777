/*
 * Persistent Firebase hook: outside the editor, Start checks and fixes Firebase dependencies in
 * the background and subscribes to messaging token events, while the static methods log analytics
 * events for game start, tutorial end or skip and game finish. The static methods do not wait for
 * the dependency check.
 */
using Firebase;
using Firebase.Analytics;
using Firebase.Messaging;
using UnityEngine;

public class FireBaseManager : MonoBehaviour {
    private bool dependenciesAvailable = false;
    
    private void Awake()
    {
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(this);
        if (Application.isEditor)
        {
            // A disabled component gets no Start call, so in the editor neither the dependency
            // check nor the token subscription runs.
            enabled = false;
        }
    }
    // Use this for initialization
    public void Start () {
        FirebaseApp.FixDependenciesAsync().ContinueWith(task => {
            // Only a task that ran to the end and reports the dependencies available counts.
            dependenciesAvailable = !task.IsFaulted && !task.IsCanceled && task.Result == DependencyStatus.Available;
            if (dependenciesAvailable)
            {
            }
            else
            {
                Debug.LogError(
                  "Could not resolve all Firebase dependencies: " + dependenciesAvailable);
            }
        });
        FirebaseMessaging.TokenReceived += OnTokenReceived;
    }

    // This handles new tokens being received from the Firebase backend.
    public void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
    }

    public static void SendEventWhenSingleGameStarts()
    {
        Debug.LogWarning("Offline game started.");
        FirebaseAnalytics.LogEvent(
                "game_start");
    }

    public static void SendEventWhenTutorialFinished()
    {
        FirebaseAnalytics.LogEvent(
                "tutorial_finished");
    }

    public static void SendEventWhenTutorialSkipped()
    {
        FirebaseAnalytics.LogEvent(
                "tutorial_skip");
    }

    public static void SendEventWhenGameFinishes(bool isWin, int score)
    {
        // The event name carries the outcome and the score goes as a string parameter: a win with
        // 120 logs game_finish_player_won with score "120".
        if (isWin)
        {
            FirebaseAnalytics.LogEvent(
                "game_finish_player_won", "score", score.ToString());
        }
        else
        {
            FirebaseAnalytics.LogEvent(
                "game_finish_player_lose", "score", score.ToString());
        }
    }
}
