/*
 * Roast chicken command keys; being const, these strings are compiled into callers, which must be
 * rebuilt after any change.
 */
namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public static class SpriteTrainRoastChickenCmds
    {
        public const string SPRITE_TRAIN_ROAST_CHICKEN_CMD = "spritetrainroastchickencmds_sprite_train_roast_chicken_cmd";
        public const string SET_ITEM_WORD = "spritetrainroastchickencmds_set_item_word";
    }
}
