namespace Hotfix.ChineseCharacter.CharacterLearning
{
    /// <summary>
    /// 播放汉字读音: plays the pronunciation of the character being learned. While its clip is
    /// still loading nothing plays.
    /// </summary>
    public class PlayCharacterPronunciationCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            var proxy = AppCore.Facade.GetProxy<CharacterLearningProxy>(CharacterLearningProxy.NAME);
            var clip = proxy.GetCurCharacterAudioClip();
            if (null != clip)
            {
                Audio.CharacterVoice.Play(proxy.GetCurrentCharacter(), clip, (XPI.Aud.PlayOptions)null);
            }
        }
    }
}
