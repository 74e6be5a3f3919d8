/*
 * Two lantern command keys, each the class name and constant name in lower case.
 */
namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public static class SpriteTrainLightLanternCmds
    {
        public const string SPRITE_TRAIN_LIGHT_LANTERN_CMD = "spritetrainlightlanterncmds_sprite_train_light_lantern_cmd";
        public const string SET_ITEM = "spritetrainlightlanterncmds_set_item";
    };
}
