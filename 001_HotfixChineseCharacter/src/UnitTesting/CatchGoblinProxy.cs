/*
 * A named proxy with no state of its own; its only logic is GetAnimatorLength, which the character
 * widgets call to read clip durations from their Animators.
 */
using System;
using static Hotfix.Audio;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;
using App.Main;

namespace Hotfix.ChineseCharacter.UnitTesting
{ /// <summary>
  /// 抓地精逻辑
  /// </summary>
    public class CatchGoblinProxy : BaseProxy
    {
        public const string NAME = "CatchGoblinProxy";

        public CatchGoblinProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {

        }

        /// <summary>
        /// Walks the controller's clips in order and returns the length of the first clip whose
        /// name matches exactly. If no clip matches it returns 0, so a widget would then wait zero
        /// seconds for that animation.
        /// </summary>
        public float GetAnimatorLength(Animator animator, string name)
        {
            var time = 0f;
            foreach (var clip in animator.runtimeAnimatorController.animationClips)
            {
                if (clip.name.Equals(name))
                {
                    time = clip.length;
                    break;
                }
            }
            return time;
        }
    }
}
