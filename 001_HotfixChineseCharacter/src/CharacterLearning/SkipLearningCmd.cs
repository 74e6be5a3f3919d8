using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    /// <summary>
    /// Handles a skip request in character learning. It is ignored while the book is flipping,
    /// during settlement or while the character is switching; otherwise voice and looping sounds
    /// stop and the current step is told to skip.
    /// </summary>
    public class SkipLearningCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            var bookProxy = AppCore.Facade.GetProxy<BookProxy>(BookProxy.NAME);
            if (bookProxy.isBookPlaying) return;

            var proxy = AppCore.Facade.GetProxy<CharacterLearningProxy>(CharacterLearningProxy.NAME);
            if (proxy.IsInSettlement) return;
            if (proxy.IsSwitching) return;

            // Voice and looping sounds of the skipped step must not carry over.
            Audio.Voice.StopAll(false, true);
            foreach (var info in Audio.Sound.AudioList)
            {
                if (info != null && info.Loop && info.IsPlaying)
                {
                    info.Stop(false, true);
                }
            }

            //开场不走跳过
            if (proxy.CurrentState != LearningState.开场动画)
            {
                if (Audio.Bgm.GetInfo(proxy.GetLessonBgmKey()) is not { IsPlaying: true })
                {
                    SendNotification(CharacterLearningCmds.PLAY_DEFAULT_BGM);
                }
            }

            // A first argument containing "force" marks a forced skip; no arguments is a normal one.
            bool isForceSkip = args != null && args.Length > 0 && args[0] is string s && s.Contains("force");

            switch (proxy.CurrentState)
            {
                case LearningState.认:
                    proxy.SkipStep(isForceSkip);
                    SendNotification(InteractionStepCmds.SKIP_INTERACTION);
                    break;
                case LearningState.学:
                    // The first normal skip only skips the learn video; a second or forced one
                    // skips the step.
                    if (!proxy.CheckIsSkipVideoEd() && !isForceSkip)
                    {
                        SendNotification(LearnStepCmds.SKIP_LEARN_VIDEO);
                        proxy.CloseSkipVideo();
                    }
                    else
                    {
                        proxy.SkipStep(isForceSkip);
                        SendNotification(LearnStepCmds.SKIP_LEARN_STEP);
                    }
                    break;
                case LearningState.写:
                    proxy.SkipStep(isForceSkip);
                    SendNotification(WriteStepCmds.SKIP_WRITE_STEP);
                    break;
                case LearningState.读:
                    proxy.SkipStep(isForceSkip);
                    SendNotification(ReadStepCmds.SKIP_READ_STEP);
                    break;
            }
        }
    }
}
