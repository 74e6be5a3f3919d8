namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public static class CheckpointTransitionSound
    {
        /// <summary>
        /// Name of the sound a checkpoint plays on the move to character using, without its
        /// extension. The checkpoint table has no such column, so it is null: no sound.
        /// </summary>
        public static string CMDPlayTransitionSoundEffect(this CheckpointConfigData data)
        {
            return null;
        }
    }

    public static class XiChameleonSetting
    {
        /// <summary>Extension of a voice file named without one.</summary>
        public const string VoiceMp3 = ".mp3";
    }
}
