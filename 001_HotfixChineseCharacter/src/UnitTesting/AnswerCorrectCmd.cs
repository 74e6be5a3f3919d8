/*
 * Handles a correct answer in the driving test by reading the chosen option index and running an
 * async sequence. The sequence stops the guide, updates the progress bar, records the answer,
 * plays a sound and changes the base proxy's counters. It then waits for the correct-answer
 * effect, shows encouragement on streaks, closes the question panel, loads the next question,
 * hides the way box and has the car use its item. Every delay uses a token taken from the driving
 * proxy's token ring.
 */
using System;
using Cysharp.Threading.Tasks;
using XPI;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class AnswerCorrectCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            // args[0] must be a boxed int, because unboxing any other type throws
            // InvalidCastException.
            var optionIndex = (int)args[0];
            OnAnswerCorrect(optionIndex).Forget();
        }

        private async UniTaskVoid OnAnswerCorrect(int optionIndex)
        {
            // 先停路标,避免卡顿
            AppCore.Facade.SendNotification(UnitTestingDrivingBaseCmds.STOP_GUIDE);
            var drivingProxy = AppCore.Facade.GetProxy<UnitTestingDrivingProxy>(UnitTestingDrivingProxy.NAME);
            // The token, keyed by this method's name, is passed to every delay below so the
            // sequence can be cancelled between steps.
            var token = drivingProxy.tokenRing.GetToken(nameof(OnAnswerCorrect));
            var baseProxy = AppCore.Facade.GetProxy<UnitTestingBaseProxy>(UnitTestingBaseProxy.NAME);

            Log.Info("答对了");
            SendNotification("segmentunittestingcmds_update_progress_bar", true, true);
            AppCore.Facade.GetProxy<UnitTestingProxy>(UnitTestingProxy.NAME)
                .AddAnswerData(AnswerResultType.答对);

            // 播放答对音效
            Audio.Sound.Play("unittestingcommon.seg/audio/sound/sfxcgcs004.ogg");

            baseProxy.remainQuestionCount--;
            baseProxy.continuousCorrectCounter++;

            // 播放答对动效
            PlayCorrectEffectArgs args = new PlayCorrectEffectArgs() { optionIndex = optionIndex };
            AppCore.Facade.SendNotification(UnitTestingDrivingBaseCmds.PLAY_CORRECT_EFFECT, args);
            // The effect handler is expected to assign resTask. If it does not, the default
            // UniTask completes at once and the sequence carries on without waiting.
            await args.resTask;

            // 连对三次和六次,弹出一次鼓励
            if (baseProxy.continuousCorrectCounter == 3 || baseProxy.continuousCorrectCounter == 6)
            {
                // A wrong answer resets the counter, so a run of nine right answers triggers
                // encouragement twice, at 3 and at 6, and not at 9.
                AppCore.Facade.SendNotification(SettlementCmds.SHOW_CONTINUOUS_LIKES , baseProxy.continuousCorrectCounter);
            }
            
            await UniTask.Delay(TimeSpan.FromSeconds(1), cancellationToken: token);

            // 隐藏答题面板
            AppCore.Facade.SendNotification(UnitTestingDrivingBaseCmds.CLOSE_CURRENT_QUESTION_U_I);
            // The next question's data is loaded only after the panel-close notice has been sent.
            baseProxy.LoadNextAnswerInfo();

            // 移动到道路盒子旁边
            await UniTask.Delay(TimeSpan.FromSeconds(0.5f), cancellationToken: token);
            // Passing true here, where the wrong-answer path passes false, is the only difference
            // in how the way box is hidden.
            AppCore.Facade.SendNotification(UnitTestingDrivingBaseCmds.HIDE_WAY_BOX, true);

            await UniTask.Delay(TimeSpan.FromSeconds(1.54f), cancellationToken: token);
            
            drivingProxy.carWidget.UseItem();
            AppCore.Facade.SendNotification(UnitTestingDrivingBaseCmds.ON_END_ANSWER);
        }
    }
}
