namespace Hotfix.ChineseCharacter.CharacterLearning
{
    /// <summary>
    /// A click on a locked step (or its lock tip) asks for that step to be unlocked: it answers
    /// with the unlock notice of the same scene, which UnlockStepCmd and the join block handle.
    /// </summary>
    public class ClickLockStepCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            var step = (LearningState)args[0];
            SendNotification(name == CharacterLearningPremiumCmds.CLICK_LOCK_STEP
                ? CharacterLearningPremiumCmds.UNLOCK_STEP
                : CharacterLearningCmds.UNLOCK_STEP, step);
        }
    }
}
