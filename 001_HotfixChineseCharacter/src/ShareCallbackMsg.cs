namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Results the native share reports through SHARE_CALLBACK, the same words as the other native
    /// replies ("success", "cancel"); anything else is a failure.
    /// </summary>
    public static class ShareCallbackMsg
    {
        public const string Success = "success";
        public const string Cancel = "cancel";
    }
}
