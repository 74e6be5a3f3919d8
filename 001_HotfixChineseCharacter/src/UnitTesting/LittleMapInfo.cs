/*
 * Supplies the asset paths and map key for the track kept under the small folder, with each
 * IMapInfo method returning a fixed string. A mediator that assigns it to the driving proxy makes
 * shared driving code load these assets.
 */
namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class LittleMapInfo : IMapInfo
    {
        public string GetPathPointsAssetsUrl()
        {
            return "unittestingdriving#small/model/pathpoints.prefab";
        }

        public string GetPlayableAssetsUrl()
        {
            return "unittestingdriving#small/animator/开车测试开场.playable";
        }

        public string GetMapKey()
        {
            // The key is a plain string, so each map's key must differ from the keys of the other
            // maps.
            return "微观赛道";
        }

        public string GetStartingLineAssetUrl()
        {
            return "unittestingdriving#small/model/startingpoint.prefab";
        }

        public string GetEndingLineAssetUrl()
        {
            return   "unittestingdriving#small/model/endingpoint.prefab";
        }

        public string GetGiftEffectHideAniUrl()
        {
            return "unittestingdriving#small/animation/eff_ani礼物盒光柱特效_small.anim";
        }

        public string GetDelayLoadModelUrl()
        {
            return "unittestingdriving#small/model/delayloadmodel.prefab";
        }
    }
}
