/*
 * Three scene kinds numbered 0 to 2, with Grassland as the zero default.
 */
namespace Hotfix.ChineseCharacter.StoryCombat
{
    public enum SceneType
    {
        Grassland = 0,
        Snowfield = 1,
        Desert = 2,
    }
}
