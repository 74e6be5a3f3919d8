/*
 * Plays a character's pronunciation: the character comes in as the first command argument, its
 * clip is looked up through the premium learning proxy, and the clip is played on the character
 * voice channel.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep
{
    /// <summary>
    /// 播放汉字读音
    /// </summary>
    public class PremiumPlayCharacterPronunciationCmd : BaseCommand
            {
        public override void OnExecute(string name, object[] args)
                {
            // The first argument must be a string; a null or empty one is logged as an error and
            // nothing plays.
            var word = (string)args[0];
            if (string.IsNullOrEmpty(word))
                    {
                XPI.Log.Error("========没有指定需要播放的字==========");
                return;
                    }
            
            var proxy = AppCore.Facade.GetProxy<CharacterLearningPremiumProxy>("CharacterLearningPremiumProxy");
            var clip = proxy.GetCurCharacterAudioClip(word);
            // If no clip is found for the character, the command ends silently without logging.
            if (null != clip)
                    {
                Audio.CharacterVoice.Play(word, clip, (XPI.Aud.PlayOptions)null);
            }
                }
            }
}
