namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary>
    /// Option layouts of the driving test's question window: two options for the true-or-false
    /// question, four for every other type.
    /// </summary>
    public static class UnitTestingDrivingViewAsset
    {
        public const string TrueOrFalseOptions = R.Main.UnitTesting.unittestingdriving_seg.prefab.ui.options.trueorfalseoptions_prefab;
        public const string FourOptions = R.Main.UnitTesting.unittestingdriving_seg.prefab.ui.options.fouroptions_prefab;
    }
}
