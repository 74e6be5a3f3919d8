namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Member numbers of the parent center's TV-remote manifest ("UI_Wnd_ParentCenterMediator"):
    /// 0 is the top row (back and menu items) and 1 the super-VIP entry, which their senders pass
    /// as plain numbers; each part of the page below has its own. They are ints, not an enum,
    /// because the TV-remote commands read a member number only from a boxed int.
    /// </summary>
    public static class ParentCenterTVButtonType
    {
        public const int 预装隐私中心 = 2;
        public const int 登录头像 = 3;
        public const int GetBabyInfo = 4;
        public const int up_down_two = 5;
    }
}
