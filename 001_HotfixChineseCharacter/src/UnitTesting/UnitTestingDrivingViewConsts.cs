namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary>
    /// Timing of the driving test's question window (UI_Wnd_DrivingMediator): a tap on the
    /// question replays it only after MinClickQuestionInterval seconds, and the idle guide starts
    /// after DelayGuideSeconds without an answer ("延迟5秒触发引导").
    /// </summary>
    public static class UnitTestingDrivingViewConsts
    {
        public const float MinClickQuestionInterval = 0.5f;
        public const float DelayGuideSeconds = 5f;
    }
}
