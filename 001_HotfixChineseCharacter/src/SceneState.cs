/*
 * Tracks which part of the app is shown; None is zero.
 */
namespace Hotfix.ChineseCharacter
{
    public enum SceneState
    {
        None,
        课程,
        精灵岛,
        其他模块

    }
}
