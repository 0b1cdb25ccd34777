using UnityEngine;

namespace TalroDor.Ads
{
    /// <summary>
    /// Base of a scene component reached through its static instance, set when it wakes.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        public static T instance;

        protected virtual void Awake()
        {
            instance = (T)this;
        }
    }
}
