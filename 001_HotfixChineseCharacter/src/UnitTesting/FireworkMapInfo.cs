/*
 * Supplies the firework track's asset paths and map key through the IMapInfo methods, each
 * returning a fixed string. A mediator that assigns this map info to the driving proxy makes
 * shared driving code load assets from the firework folder.
 */
namespace Hotfix.ChineseCharacter.UnitTesting
{
    public  class FireworkMapInfo : IMapInfo
    {
        public string GetPathPointsAssetsUrl()
        {
            return "unittestingdriving#firework/model/pathpoints.prefab";
        }

        public string GetPlayableAssetsUrl()
        {
            return  "unittestingdriving#firework/animator/开车测试开场.playable";
        }

        public string GetMapKey()
        {
            return "烟花赛道";
        }

        public string GetStartingLineAssetUrl()
        {
            return "unittestingdriving#firework/model/startingpoint.prefab";
        }

        public string GetEndingLineAssetUrl()
        {
            return "unittestingdriving#firework/model/endingpoint.prefab";
        }

        public string GetGiftEffectHideAniUrl()
        {
            // Only the folder and the file suffix differ from the other maps' effect animation
            // paths.
            return "unittestingdriving#firework/animation/eff_ani礼物盒光柱特效_firework.anim";
        }

        public string GetDelayLoadModelUrl()
        {
            return "unittestingdriving#firework/model/delayloadmodel.prefab";
        }
    }
}
