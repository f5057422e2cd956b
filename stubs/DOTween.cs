// Stand-in for DOTween's animation component: a restart is only counted; nothing is animated.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public int restarts;
        public void DORestart(bool fromHere = false) => restarts++;
    }
}
