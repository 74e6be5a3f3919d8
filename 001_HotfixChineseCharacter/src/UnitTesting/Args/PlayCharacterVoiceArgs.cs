namespace Hotfix.ChineseCharacter.UnitTesting.Args {
    /// <summary>
    /// 播放人物讲话的参数
    /// </summary>
    public class PlayCharacterVoiceArgs {
        /// <summary>
        /// 资源的声音文件长度，小于0表示不需要
        /// </summary>
        public float resAudioLength = -1;
    }
}
