using System.Collections;
using UnityEngine;

namespace ZALVALIX
{
    public static class Delegate
    {
        /// <summary>
        /// Runs the action after that many scaled seconds, as a coroutine on the owner.
        /// </summary>
        public static void Schedule(MonoBehaviour owner, float seconds, System.Action action) => owner.StartCoroutine(Wait(seconds, action));

        static IEnumerator Wait(float seconds, System.Action action)
        {
            yield return new WaitForSeconds(seconds);
            action();
        }
    }

    public static class Corountine
    {
        public static void Invoke(IEnumerator routine, MonoBehaviour owner) => owner.StartCoroutine(routine);
    }
}
