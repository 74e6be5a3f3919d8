namespace Hotfix.ChineseCharacter.CharacterLearning
{
    /// <summary>
    /// Unlocks the step in args[0] (a LearningState) in the learning proxy of the scene that sent
    /// the notice: the premium one for the premium notice, the normal one otherwise.
    /// </summary>
    public class UnlockStepCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            var step = (LearningState)args[0];
            if (name == CharacterLearningPremiumCmds.UNLOCK_STEP)
            {
                AppCore.Facade.GetProxy<CharacterLearningPremiumProxy>(CharacterLearningPremiumProxy.NAME).UnlockStep(step);
            }
            else
            {
                AppCore.Facade.GetProxy<CharacterLearningProxy>(CharacterLearningProxy.NAME).UnlockStep(step);
            }
        }
    }
}
