/*
 * Two sprite result command keys, a show and an end, both prefixed "_segmentsettlementcmds_".
 */
namespace Hotfix.ChineseCharacter.ThrowFlowers
{
    public static class ThrowFlowersCmd
    {
        public const string SHOW_SPRITE_RESULT = "_segmentsettlementcmds_show_sprite_result";
        public const string SPRITE_RESULT_END = "_segmentsettlementcmds_sprite_result_end";
    }
}
