/*
 * Base widget for a displayed boss. When its finder runs, it caches the EffectHolder on its own
 * transform, and it stores a tail end position. Show and Hide are empty virtual hooks for
 * subclasses.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class DisplayBossBaseWidget : BaseWidget
    {
        public EffectHolder Self_EffectHolder { get; private set; }
        public Vector3 TailEndPos { get; private set; }

        protected DisplayBossBaseWidget(Transform trans) : base(trans)
        {
        }

        protected override void InitFinder()
        {
            Self_EffectHolder = transform.GetComponent<EffectHolder>();
        }

        public virtual async UniTask Show(Action callback)
        {
        }

        public virtual void SetTailEndPos(Vector3 endPos)
        {
            TailEndPos = endPos;
        }

        public virtual void Hide()
        {
        }
    }
}
