namespace Hotfix.ChineseCharacter.CharacterLearning
{
    /// <summary>
    /// Moves the learning flow on to the next step, or to the settlement after the last one.
    /// </summary>
    public class MoveOnLearningCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            AppCore.Facade.GetProxy<CharacterLearningProxy>(CharacterLearningProxy.NAME).MoveOnLearning();
        }
    }
}
