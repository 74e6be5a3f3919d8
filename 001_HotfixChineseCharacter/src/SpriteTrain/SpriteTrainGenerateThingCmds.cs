/*
 * Command keys for generating things; its COMPLETE_UI string carries this class's own prefix.
 */
namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public static class SpriteTrainGenerateThingCmds
    {
        public const string SPRITE_TRAIN_GENERATE_THING_CMD = "spritetraingeneratethingcmds_sprite_train_generate_thing_cmd";
        public const string COMPLETE_UI = "spritetraingeneratethingcmds_complete_ui";
    }
}
