/*
 * Drum command keys; SET_ITEM_WORD also appears in two other classes, each with a different
 * string.
 */
namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public static class SpriteTrainPlayDrumCmds
    {
        public const string SPRITE_TRAIN_PLAY_DRUM_CMD = "spritetrainplaydrumcmds_sprite_train_play_drum_cmd";
        public const string SET_ITEM_WORD = "spritetrainplaydrumcmds_set_item_word";
    }
}
