/*
 * Angel fish widget that renames its fish object and defines its escape. The escape is a coroutine
 * that tows the line end along a straight 3.6-second path to duobao's catch position, then plays
 * the escape animation, retracts the line and hides the fish.
 */
using System.Collections;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UtCfAngelFishWidget : UtCfFishBaseWidget
    {
        protected UtCfAngelFishWidget(Transform transform) : base(transform)
        {
        }
        protected override void Initialize()
        {
            base.Initialize();
            fish.name = "天使鱼Fish";
        }
        /// <summary>
        /// The path starts at 0 s and the escape animation at 2.8 s. The line retracts with a 0.2 s
        /// turn at 3.6 s as the path ends, and the fish scales to zero at 4.6 s. SetLink kills each
        /// tween if the model's GameObject is destroyed.
        /// </summary>
        public override IEnumerator Escape(UtCfDuobaoWidget duobao)
        {
            duobao.lineEnd.SetParent(fishModel);
            duobao.ShortLine(3.6f);
            fishModel.DOPath(new []{fishModel.position, duobao.catchPos.position},3.6f)
                .SetLookAt(0.01f).SetEase(Ease.Linear)
                .SetLink(fishModel.gameObject);
            yield return Coro.Wait(2.8f);
            PlayEscapeAnimation();
            yield return Coro.Wait(0.8f);
            duobao.LineEndToStart(0.3f);
            fishModel.DORotate(new Vector3(0f, 90f, 90f), 0.2f).SetLink(fishModel.gameObject);
            yield return Coro.Wait(1f);
            fishModel.localScale = Vector3.zero;
        }
    }
}
