/*
 * Clown fish widget that renames its fish object and defines its escape. The escape is a coroutine
 * that tows the line end along a straight 3.6-second path to duobao's catch position, then plays
 * the escape animation, retracts the line and hides the fish.
 */
using System.Collections;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UtCfClownFishWidget : UtCfFishBaseWidget
    {
        protected UtCfClownFishWidget(Transform transform) : base(transform)
        {
        }
        protected override void Initialize()
        {
            base.Initialize();
            fish.name = "小丑鱼Fish";
        }
        /// <summary>
        /// The path starts at 0 s and the escape animation at 2.6 s. The line retracts with a 0.3 s
        /// turn at 3.8 s, 0.2 s after the path ends, and the fish scales to zero at 4.8 s.
        /// Parenting lineEnd to the model keeps the line attached to the moving fish.
        /// </summary>
        public override IEnumerator Escape(UtCfDuobaoWidget duobao)
        {
            duobao.lineEnd.SetParent(fishModel);
            duobao.ShortLine(3.6f);
            fishModel.DOPath(new []{fishModel.position, duobao.catchPos.position},3.6f)
                .SetLookAt(0.01f).SetEase(Ease.Linear)
                .SetLink(fishModel.gameObject);
            yield return Coro.Wait(2.6f);
            PlayEscapeAnimation();
            yield return Coro.Wait(1.2f);
            duobao.LineEndToStart(0.3f);
            fishModel.DORotate(new Vector3(0f, 90f, 90f), 0.3f).SetLink(fishModel.gameObject);
            yield return Coro.Wait(1f);
            fishModel.localScale = Vector3.zero;
        }
    }
}
