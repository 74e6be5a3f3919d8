/*
 * Command names for the settlement screen: moving a sprite button, sending UI, adding a sprite,
 * changing or hiding the background and back mask, and showing or hiding continuous likes.
 */
namespace Hotfix {
    public static class SettlementCmds {

        public const string SPRIT_BUTTON_MOVE = "settlementcmds_sprit_button_move";

        public const string SEND_UI = "settlementcmds_send_ui";

        public const string ADD_SPRITE = "settlementcmds_add_sprite";

        public const string CHANGE_BACKGROUND = "settlementcmds_change_background";

        public const string HIDE_BACKGROUND = "settlementcmds_hide_background";

        public const string HIDE_BACKMASK = "settlementcmds_hide_backmask";
        
        public const string SHOW_CONTINUOUS_LIKES = "settlementcmds_show_continuous_likes";

        public const string HIDE_CONTINUOUS_LIKES = "settlementcmds_hide_continuous_likes";
    }
}
