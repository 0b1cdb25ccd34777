// Stand-in for Firebase (Firebase, Firebase.Analytics, Firebase.Messaging): setup, analytics events on standard error, messaging.
using System;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available }

    public static class FirebaseApp
    {
        /// <summary>
        /// Gives Available at once, with no check; Firebase checks, and on Android may repair, its
        /// Google Play services dependencies.
        /// </summary>
        public static Task<DependencyStatus> FixDependenciesAsync() => Task.FromResult(DependencyStatus.Available);
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name) => Console.Error.WriteLine("[analytics] " + name);
        public static void LogEvent(string name, string parameterName, string parameterValue) =>
            Console.Error.WriteLine("[analytics] " + name + " " + parameterName + "=" + parameterValue);
    }
}

namespace Firebase.Messaging
{
    public class TokenReceivedEventArgs : EventArgs { public string Token; }

    public static class FirebaseMessaging
    {
#pragma warning disable 67 // no backend here, so no token ever arrives
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
#pragma warning restore 67
    }
}
