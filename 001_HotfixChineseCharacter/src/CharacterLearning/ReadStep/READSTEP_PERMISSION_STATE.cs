namespace Hotfix.ChineseCharacter.CharacterLearning.ReadStep
{
    /// <summary>
    /// Microphone permission result kept in ReadStepProxy.permissionState (which starts at -1
    /// before any check): 0 not granted, 1 granted. CharacterLearningSharjah reports 0 as 失败
    /// and 1 as 成功.
    /// </summary>
    public enum READSTEP_PERMISSION_STATE
    {
        unapply = 0,
        apply = 1
    }
}
