/*
 * Map data contract with seven parameterless getters that return the map key and the asset URLs a
 * map uses.
 */
namespace Hotfix.ChineseCharacter.UnitTesting
{
    public interface IMapInfo
    {
        string GetPathPointsAssetsUrl();
        string GetPlayableAssetsUrl();
        string GetMapKey();
        string GetStartingLineAssetUrl();
        string GetEndingLineAssetUrl();
        string GetGiftEffectHideAniUrl();
        string GetDelayLoadModelUrl();
    }
}
