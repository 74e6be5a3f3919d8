namespace Hotfix.ChineseCharacter.ParentCenter
{
    /// <summary>
    /// Parent verification saved in VerifyType (kept within 3..5): picture, character (number)
    /// and password.
    /// </summary>
    public enum TestType
    {
        图片验证 = 3,
        汉字验证 = 4,
        密码验证 = 5
    }
}
