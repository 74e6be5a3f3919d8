/*
 * Handles a wrong answer in the driving test with an async sequence that mirrors the
 * correct-answer path. It plays the error sound, updates the progress bar and records the answer.
 * It then decrements the remaining questions, resets the streak and waits for the error effect.
 * Finally it closes the panel and loads the next question, and the car continues driving instead
 * of using an item.
 */
using System;
using Cysharp.Threading.Tasks;
using XPI;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class AnswerWrongCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            // args[0] must be a boxed int.
            var optionIndex = (int)args[0];
            OnAnswerWrong(optionIndex).Forget();
        }

        private async UniTaskVoid OnAnswerWrong(int optionIndex)
        {
            // 先停路标,避免卡顿
            AppCore.Facade.SendNotification(UnitTestingDrivingBaseCmds.STOP_GUIDE);
            
            var drivingProxy = AppCore.Facade.GetProxy<UnitTestingDrivingProxy>(UnitTestingDrivingProxy.NAME);
            var token = drivingProxy.tokenRing.GetToken(nameof(OnAnswerWrong));
            var baseProxy = AppCore.Facade.GetProxy<UnitTestingBaseProxy>(UnitTestingBaseProxy.NAME);
            Log.Info("答错了");

            Audio.Sound.Play(AssetUtility.Segment.Sound("sfxcgcs114"));
            SendNotification("segmentunittestingcmds_update_progress_bar", false);
            AppCore.Facade.GetProxy<UnitTestingProxy>(UnitTestingProxy.NAME).AddAnswerData(AnswerResultType.答错);

            baseProxy.remainQuestionCount--;
            // Resetting the streak to zero means the encouragement at 3 and 6 needs a fresh
            // unbroken run.
            baseProxy.continuousCorrectCounter = 0;

            PlayErrorEffectArgs args = new PlayErrorEffectArgs(){optionIndex = optionIndex};
            AppCore.Facade.SendNotification(UnitTestingDrivingBaseCmds.PLAY_ERROR_EFFECT, args);
            // This awaits whatever task the error-effect handler stored in args. The task
            // completes immediately if none was set.
            await args.resTask;

            await UniTask.Delay(TimeSpan.FromSeconds(1), cancellationToken: token);
            
            // 隐藏答题面板
            AppCore.Facade.SendNotification(UnitTestingDrivingBaseCmds.CLOSE_CURRENT_QUESTION_U_I);
            baseProxy.LoadNextAnswerInfo();

            // The box is hidden with false here. After half a second the car resumes driving, so
            // no item is used on a wrong answer.
            AppCore.Facade.SendNotification(UnitTestingDrivingBaseCmds.HIDE_WAY_BOX, false);
            await UniTask.Delay(TimeSpan.FromSeconds(0.5f), cancellationToken: token);
            drivingProxy.carWidget.ContinueDrive();
            AppCore.Facade.SendNotification(UnitTestingDrivingBaseCmds.ON_END_ANSWER);
        }
        
    }
}
