/*
 * Wall repair command keys. SIT_ADD_STONE and SIT_DELETE_STONE share names with the bridge
 * crossing constants, but the prefix makes their strings differ.
 */
namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public static class SpriteTrainRepairWallCmds
    {
        public const string SPRITE_TRAIN_REPAIR_WALL_CMD = "spritetrainrepairwallcmds_sprite_train_repair_wall_cmd";
        public const string SIT_ADD_STONE = "spritetrainrepairwallcmds_sit_add_stone";
        public const string SIT_DELETE_STONE = "spritetrainrepairwallcmds_sit_delete_stone";
    }
}
