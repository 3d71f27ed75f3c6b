// Stand-in for DOTween (DG.Tweening): the rotation shortcut that GameController calls.
using UnityEngine;

namespace DG.Tweening
{
    public enum RotateMode { Fast }

    public static class ShortcutExtensions
    {
        // The game tweens over 0 seconds: the local rotation takes its end value at once.
        public static void DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode) =>
            target.localEulerAngles = endValue;
    }
}
