/*
 * String keys for house planting. They cover getting the area widget, hitting soil, the planting
 * car option position, the water injector click, auto watering, cutting and manuring plants,
 * getting fruit and updating fruit positions, starting a tower download and a failed open click.
 */
namespace Hotfix
{

public static class HlHousePlantingCmds
{
    public const string GET_PLANTING_AREA_WIDGET = "hlhouseplantingcmds_get_planting_area_widget";
    public const string HIT_PLANTING_SOIL = "hlhouseplantingcmds_hit_planting_soil";
    public const string UPDATE_PLANTING_CAR_OPTION_POSITION = "hlhouseplantingcmds_update_planting_car_option_position";
    /// <summary>
    /// The value spells click normally, unlike the constant name; search with the literal.
    /// </summary>
    public const string CLICL_WATER_INJECTOR = "hlhouseplantingcmds_click_water_injector";

    public const string AUTO_WATER_PLANTING = "hlhouseplantingcmds_auto_water_planting";
    /// <summary>
    /// The value here likewise spells scissor differently from the constant name.
    /// </summary>
    public const string SCISSSOR_CUT_PLANT = "hlhouseplantingcmds_scissor_cut_plant";
    public const string MANURE_GROWING_PLANT = "hlhouseplantingcmds_manure_growing_plant";
    public const string GET_FRUIT = "hlhouseplantingcmds_get_fruit";
    public const string UPDATE_FRUITS_POS = "hlhouseplantingcmds_update_fruits_pos";
    public const string START_DOWNLOAD_TOWER = "hlhouseplantingcmds_start_download_tower";

    public const string FAIL_OPEN_CLICK = "hlhouseplantingcmds_fail_open_click";
}
}
