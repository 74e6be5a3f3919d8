/*
 * Supplies the desert track's asset paths and map key through the IMapInfo methods, each returning
 * a fixed string. The desert scene's mediator puts an instance on the driving proxy, so shared
 * driving code loads its assets from the desert folder.
 */
namespace Hotfix.ChineseCharacter.UnitTesting
{
    public  class DesertMapInfo : IMapInfo
    {
        public string GetPathPointsAssetsUrl()
        {
            return "unittestingdriving#desert/model/pathpoints.prefab";
        }

        public string GetPlayableAssetsUrl()
        {
            return   "unittestingdriving#desert/animator/开车测试开场.playable";
        }

        public string GetMapKey()
        {
            return "沙漠赛道";
        }

        public string GetStartingLineAssetUrl()
        {
            return "unittestingdriving#desert/model/startingpoint.prefab";
        }

        public string GetEndingLineAssetUrl()
        {
            return "unittestingdriving#desert/model/endingpoint.prefab";
        }

        public string GetGiftEffectHideAniUrl()
        {
            // The effect animation name carries a desert suffix, while the timeline file name is
            // the same in every map folder.
            return "unittestingdriving#desert/animation/eff_ani礼物盒光柱特效_desert.anim";
        }

        public string GetDelayLoadModelUrl()
        {
            return "unittestingdriving#desert/model/delayloadmodel.prefab";
        }
    }
}
