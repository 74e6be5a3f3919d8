/*
 * Command keys for hide and seek; the prefix keeps SET_ITEM_WORD apart from the same-named drum
 * constant.
 */
namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public static class SpriteTrainHideSeekCmds
    {
        public const string SPRITE_TRAIN_HIDE_SEEK_CMD = "spritetrainhideseekcmds_sprite_train_hide_seek_cmd";
        public const string SET_ITEM_WORD = "spritetrainhideseekcmds_set_item_word";
    }
}
