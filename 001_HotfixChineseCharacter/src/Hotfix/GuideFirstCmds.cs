namespace Hotfix
{
/// <summary>
/// 引导关消息定义
/// </summary>
public static class GuideFirstCmds
{
    /// <summary>
    /// 播放引导小图标
    /// </summary>
    public const string PLAY_GUIDE_ITEM = "guidefirstcmds_play_guide_item"; 
    
    /// <summary>
    /// 播放引导小图标完成
    /// </summary>
    public const string PLAY_GUIDE_ITEM_COMPLETE = "guidefirstcmds_play_guide_item_complete"; 

    /// <summary>
    /// 获取新车
    /// </summary>
    public const string GET_FIRST_CAR = "guidefirstcmds_get_first_car"; 

    /// <summary>
    /// 获取了车辆
    /// </summary>
    public const string GUIDE_FIRST_COMPLETE = "guidefirstcmds_guide_first_complete";

    /// <summary>
    /// 开始引导
    /// </summary>
    public const string START_GUIDE_FIRST = "guidefirstcmds_start_guide_first";
    
    /// <summary>
    /// 扩充地图页面，播放开始分镜
    /// </summary>
    public const string PLAY_SPLITS = "guidefirstcmds_play_splits";

    /// <summary>
    /// 扩充地图页面，播放结束分镜
    /// </summary>
    public const string PLAY_SPLITS_OUT = "guidefirstcmds_play_splits_out";

    /// <summary>
    /// 引导关开始
    /// </summary>
    public const string GUIDE_FIRST_READY = "guidefirstcmds_guide_first_ready";
    
    /// <summary>
    /// 引导关从获取新车阶段到地图首页淡入淡出
    /// </summary>
    public const string GUIDE_FIRST_CAR_GOTO_MAP = "guidefirstcmds_guide_first_car_goto_map";
}
}
