// Stand-in for DOTween's coroutine helpers (DOTweenModuleUnityVersion): yield instructions that wait on a tween.
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenModuleUnityVersion
    {
        /// <summary>Waits (in a coroutine) until the tween is complete or killed.</summary>
        public static CustomYieldInstruction WaitForCompletion(this Tween t) => new WaitWhile(() => t != null && t.active && !t.isComplete);
    }
}
