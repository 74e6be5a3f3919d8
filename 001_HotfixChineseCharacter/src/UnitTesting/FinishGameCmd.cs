/*
 * Plays the end-of-route sequence and then hands off to the base finish notice. It shows the
 * finish effect, fades the car out while sliding it, plays the happy animations and waits for a
 * voice line. It then hides the effect, pauses both animators, stops all sounds and sends
 * FINISH_GAME. The delays and the tween share one token from the driving proxy's ring.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class FinishGameCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            Log.Info("到达终点");
            FinishGame().Forget();
        }

        private async UniTaskVoid FinishGame()
        {
            var proxy = AppCore.Facade.GetProxy<UnitTestingDrivingProxy>(UnitTestingDrivingProxy.NAME);
            var token = proxy.tokenRing.GetToken(nameof(FinishGame));

            AppCore.Facade.SendNotification(UnitTestingDrivingBaseCmds.SHOW_FINISH_EFFECT);

            // 汽车淡出,小嘟嘟退出闯入镜头
            float carDuration = proxy.carWidget.carAniControl.PlayEndShowIn();
            // The slide runs for half the animation length and is not awaited. The following delay
            // covers the full duration.
            proxy.carWidget.CarAndDuoBao.transform.DOLocalMove(new Vector3(-0.6f, 0, 0), carDuration / 2).SetToken(token).GetAwaiter(true);
            await UniTask.Delay(TimeSpan.FromSeconds(carDuration), cancellationToken: token);
            
            proxy.carWidget.carAniControl.PlayHappy();
            proxy.driveXiaoDiDaWidget.PlayHappy();

            // The wait is the played voice's Length plus 0.5 seconds. For example, a 2-second line
            // waits 2.5 seconds.
            await UniTask.Delay(TimeSpan.FromSeconds(Audio.Voice.Play(AssetUtility.Segment.Voice("vcs07003")).Length + 0.5f), cancellationToken: token);
            
            AppCore.Facade.SendNotification(UnitTestingDrivingBaseCmds.HIDE_FINISH_EFFECT);
            // The car and character animations are paused before FINISH_GAME is sent.
            proxy.carWidget.carAniControl.SetPause(true);
            proxy.driveXiaoDiDaWidget.SetPause(true);
            Audio.Sound.StopAll();
            AppCore.Facade.SendNotification(UnitTestingBaseCmds.FINISH_GAME, new FinishGameArgs());
        }
    }
}
