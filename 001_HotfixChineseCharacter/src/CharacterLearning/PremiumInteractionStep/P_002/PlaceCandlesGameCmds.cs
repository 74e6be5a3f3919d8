/*
 * Command keys to show character cards and scene candles, fly candles to the cake, hide the guide
 * line and start the guide; the name START_FLY_CANDLE_TO_CAKE is singular, while its value says
 * candles.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_002
{
    public static class PlaceCandlesGameCmds
    {
        public const string SHOW_CHARACTER_CARDS        = "placecandlesgamecmds_show_character_cards";
        public const string SHOW_SCENE_CANDLES = "placecandlesgamecmds_show_scene_candles";
        public const string START_FLY_CANDLE_TO_CAKE = "placecandlesgamecmds_start_fly_candles_to_cake";
        public const string HIDE_GUIDE_LINE     = "placecandlesgamecmds_hide_guide_line";
        
        public const string START_GUIDE = "placecandlesgamecmds_start_guide";
    }
}
