/*
 * String command keys for bridge crossing. Each value is the lower-case class name, an underscore
 * and the lower-case constant name, so COMPLETE_UI here differs from
 * SpriteTrainGenerateThingCmds.COMPLETE_UI.
 */
namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public static class SpriteTrainBridgeCrossingCmds
    {
        public const string SPRITE_TRAIN_BRIDGE_CROSSING_CMD = "spritetrainbridgecrossingcmds_sprite_train_bridge_crossing_cmd";
        public const string SIT_ADD_STONE = "spritetrainbridgecrossingcmds_sit_add_stone";
        public const string SIT_DELETE_STONE = "spritetrainbridgecrossingcmds_sit_delete_stone";
        public const string COMPLETE_UI = "spritetrainbridgecrossingcmds_complete_ui";
    };
}
