/*
 * String keys for the house balloon machine. Blank lines split them into three groups. The first
 * covers getting the balloon-area widget, a failed get and the button click. The second covers
 * blowing, breaking and moving balloons and checks between sprites and balloons. The third covers
 * putting a balloon to a sprite, a sprite leaving and putting a sprite to a balloon.
 */
namespace Hotfix
{

public static class HlHouseBalloonMachineCmds
{
    public const string GET_BALLOONAREA_WIDGET = "hlhouseballoonmachinecmds_get_balloonarea_widget";
    public const string FAIL_GET_BALLOON = "hlhouseballoonmachinecmds_fail_get_balloon";
    public const string CLICK_BALLOON_BTN = "hlhouseballoonmachinecmds_click_balloon_btn";

    public const string BLOW_BALLOON = "hlhouseballoonmachinecmds_blow_balloon";
    public const string BROKEN_BALLOON = "hlhouseballoonmachinecmds_broken_balloon";
    public const string BALLOONS_MOVE = "hlhouseballoonmachinecmds_balloons_move";
    /// <summary>
    /// CHECK_SPRITE_TO_BALLOON and CHECK_BALLOON_TO_SPRITE differ only in word order and hold
    /// distinct strings.
    /// </summary>
    public const string CHECK_SPRITE_TO_BALLOON = "hlhouseballoonmachinecmds_check_sprite_to_balloon";
    public const string CHECK_BALLOON_TO_SPRITE = "hlhouseballoonmachinecmds_check_balloon_to_sprite";

    public const string PUT_BALLOON_TO_SPRITE = "hlhouseballoonmachinecmds_put_balloon_to_sprite";
    public const string SPRITE_LEAVE_BALLOON = "hlhouseballoonmachinecmds_sprite_leave_balloon";
    public const string PUT_SPRITE_TO_BALLOON = "hlhouseballoonmachinecmds_put_sprite_to_balloon";
}
}
