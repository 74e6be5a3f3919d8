namespace Hotfix.ChineseCharacter.FinalFight
{
    /// <summary>
    /// Camera framing for FinalFightGameManagerBlock.MoveCamera: the normal close-up, the view
    /// before 多宝 transforms, and the view of 多宝's energy wave. Kept as ints because MoveCamera
    /// takes the value as an optional int parameter.
    /// </summary>
    public static class RoleType
    {
        public const int 不变 = 0;
        public const int 多宝 = 1;
        public const int 多宝2 = 2;
    }
}
