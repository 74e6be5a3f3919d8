namespace Hotfix.ChineseCharacter.CharacterLearning
{
    /// <summary>
    /// A character picked on the progress bar (args[0], its index) becomes the one being learned.
    /// Only a learned character or the first unlearned one can be picked, and not while the book
    /// flips, the character switches or a settlement plays.
    /// </summary>
    public class ChoseCharacterProgressItemCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            var index = (int)args[0];
            var proxy = AppCore.Facade.GetProxy<CharacterLearningProxy>(CharacterLearningProxy.NAME);
            if (index == proxy.CurCharacterIndex || proxy.IsSwitching || proxy.IsInSettlement) return;
            if (AppCore.Facade.GetProxy<BookProxy>(BookProxy.NAME).isBookPlaying) return;
            if (!proxy.CheckIsLearned(index) && !proxy.CheckIsTheFirstUnlearndCharacter(index)) return;

            Audio.Voice.StopAll(false, true);
            proxy.SetLearnCharacterIndex(index);
        }
    }
}
