/*
 * Turtle variant of the target fish. Initialize renames the fish object, and Escape is a capture
 * coroutine. It ties the line end to the fish, moves the fish in a straight path to the catch
 * position over 2.6 seconds, then detaches it and rolls it belly-up. Finally it plays the escape
 * animation, retracts the line and hides the model by scaling it to zero.
 */
namespace Hotfix.ChineseCharacter.UnitTesting
{
    using ILRuntime.Redstone;
    using System.Collections;
    using DG.Tweening;
    using UnityEngine;

    /// <summary>
    ///     海龟目标鱼 
    /// </summary>
    public class UtCfTurtleWidget : UtCfFishBaseWidget
    {
        protected UtCfTurtleWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            fish.name = "海龟Fish";
        }

        public override IEnumerator Escape(UtCfDuobaoWidget duobao)
        {
 			duobao.lineEnd.SetParent(fishModel);
			duobao.ShortLine(2.6f);
			fishModel.DOPath(new Vector3[] { fishModel.position, duobao.catchPos.position }, 2.6f, PathType.Linear,pathMode:PathMode.Full3D, resolution: 10).SetLink(fishModel.gameObject).SetEase(Ease.Linear).SetLookAt(0.01f);
			// Waits 1 second past the 2.6-second path before detaching.
			yield return Coro.Wait(3.6f);
            //渔网停
            fishModel.SetParent(null);
			//抓住后翻白肚
			fishModel.DORotate(new Vector3(0, 90f, 90f), 0.2f).SetLink(fishModel.gameObject);
			yield return Coro.Wait(0.2f);
			PlayEscapeAnimation();
			duobao.LineEndToStart(0.2f);
			yield return Coro.Wait(2.3f);
			fishModel.localScale = Vector3.zero;
		}
    }
}
