/*
 * Fruit variant with no extra animation: Feedback calls finish at once, sends the character back
 * to Idle unless isFinish is now set, and yields a single frame.
 */
using System;
using System.Collections;
using static Hotfix.Audio;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class EatFruitForWrite : EatItemForWriteBase
    {
        public override void Init(Animator sa, float eatD, Transform st, Camera cam, GameObject de, GameObject ee)
        {
            base.Init(sa, eatD, st, cam, de, ee);
        }

        public override void ResetItem()
        {
            base.ResetItem();
        }

        protected override IEnumerator Feedback(Action finish)
        {
            finish();
            if (!isFinish && null != SpriteAnimator) SpriteAnimator.SetTrigger("Idle");
            yield return null;
        }

        protected EatFruitForWrite(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The item to be eaten is the object named 水果 under this item's transform.
            EatItem = BaseView.FindObject("水果", transform);
        }
    }
}
