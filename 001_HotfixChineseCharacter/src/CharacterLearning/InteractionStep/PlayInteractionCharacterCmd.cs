/*
 * Handles PLAY_INTERACTION_CHARACTER by sending PLAY_CHARACTER_PROUNUNCIATION and then
 * INTERACTION_CHARACTER_FEEDBACK, without passing on any arguments.
 */
using static XPI.Res;
using XPI;
using PureMVC.Interfaces;
using PureMVC.Interfaces;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{

public class PlayInteractionCharacterCmd : BaseCommand
{
    public override void OnExecute(string name, object[] args)
    {
        SendNotification(CharacterLearningCmds.PLAY_CHARACTER_PROUNUNCIATION);
        SendNotification(InteractionStepCmds.INTERACTION_CHARACTER_FEEDBACK);
    }
}
}
