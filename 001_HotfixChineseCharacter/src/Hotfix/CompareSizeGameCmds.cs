/*
 * Three string keys for the compare-size game: matching a card, and starting and stopping a match
 * tip.
 */
namespace Hotfix
{

public static class CompareSizeGameCmds
{
    public const string MATCH_CARD = "comparesizegamecmds_match_card";
    public const string MATCH_TIP = "comparesizegamecmds_match_tip";
    public const string STOP_MATCH_TIP = "comparesizegamecmds_stop_match_tip";
}
}
