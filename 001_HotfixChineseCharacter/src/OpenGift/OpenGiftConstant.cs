using static XPI.Scene;

namespace Hotfix.ChineseCharacter.OpenGift
{
    /// <summary>
    /// Constants shared by the gift games. Scene_OpenGiftSquareJump is the scene tag the
    /// square-jump game records with the scene switch; like the other gift games it is an ordinary
    /// game scene, not a window.
    /// </summary>
    public static class OpenGiftConstant
    {
        public const Tag Scene_OpenGiftSquareJump = Tag.Game;
    }
}
