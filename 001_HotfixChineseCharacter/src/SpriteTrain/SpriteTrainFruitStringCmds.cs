/*
 * Command keys for the fruit string game, using the class-name prefix pattern, with SIT_ADD_FRUIT
 * and SIT_DELETE_FRUIT as an add and delete pair.
 */
namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public static class SpriteTrainFruitStringCmds 
    {
        public const string SPRITE_TRAIN_FRUIT_STRING_CMD = "spritetrainfruitstringcmds_sprite_train_fruit_string_cmd";
        public const string SIT_ADD_FRUIT = "spritetrainfruitstringcmds_sit_add_fruit";
        public const string SIT_DELETE_FRUIT = "spritetrainfruitstringcmds_sit_delete_fruit";
    }
}
