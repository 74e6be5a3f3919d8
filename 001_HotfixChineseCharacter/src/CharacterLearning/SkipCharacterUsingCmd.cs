/*
 * Runs on the skip notice: it stops every voice clip and every looping sound still playing, then
 * has the proxy save the finished state.
 */
using XPI;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class SkipCharacterUsingCmd : BaseCommand
    {
        public override void OnExecute(string name, params object[] args)
        {
            var usingManagerProxy = AppCore.Facade.GetProxy<CharacterUsingManagerProxy>("CharacterUsingManagerProxy");

            // Stop Things

            Audio.Voice.StopAll(false, true);
            
            foreach (var tmpLoopAudioInfo in Audio.Sound.AudioList)
            {
                if (null != tmpLoopAudioInfo)
                {
                    // Only looping sounds that are still playing are stopped; one-shot sounds
                    // finish on their own.
                    if (tmpLoopAudioInfo.Loop && tmpLoopAudioInfo.IsPlaying)
                    {
                        tmpLoopAudioInfo.Stop(false, true);
                    }
                }
            }
            usingManagerProxy.FinishDataSave();
        }
    }
}
