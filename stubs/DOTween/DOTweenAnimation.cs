// Stand-in for DOTween Pro's DOTweenAnimation component. The animation it would run is set up in
// Unity's inspector and is not part of this project, so it only keeps whether it is playing.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public bool isPlaying { get; private set; }

        public void DOPlay() => isPlaying = true;

        public void DOPause() => isPlaying = false;
    }
}
