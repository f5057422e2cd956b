using UnityEngine;

namespace ZALVALIX
{
    /// <summary>
    /// The scene's one T, found again once the one it had is destroyed by a scene load.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T _instance;

        public static T instance => _instance ? _instance : (_instance = FindObjectOfType<T>());
    }

    /// <summary>
    /// The one T of a plain class, made on first use.
    /// </summary>
    public class Scripton<T> where T : new()
    {
        static T _instance;

        public static T instance => _instance ??= new T();
    }

    public class Native : Scripton<Native>
    {
        // The device's vibrator takes no duration here.
        public void Vibrate(int ms) => Handheld.Vibrate();
    }
}
