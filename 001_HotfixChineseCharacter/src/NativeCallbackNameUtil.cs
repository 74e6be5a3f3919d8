namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Names of the native callbacks handled through NativeCallbackInterface, in the form of the
    /// others the project registers (MEMBER_CENTER_CALLBACK, SAVE_ALBUM_CALLBACK ...).
    /// </summary>
    public static class NativeCallbackNameUtil
    {
        /// <summary>
        /// The native share's result: the callback's string is a ShareCallbackMsg.
        /// </summary>
        public const string SHARE_CALLBACK = "SHARE_CALLBACK";
    }
}
