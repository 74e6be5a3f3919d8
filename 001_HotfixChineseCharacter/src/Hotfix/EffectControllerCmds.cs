namespace Hotfix
{
/// <summary>
/// 播放特效参数名
/// </summary>
public static class EffectControllerCmds
{
    /// <summary>
    /// 播放特效
    /// </summary>
    public const string EFFECT_CONTROLLER = "effectcontrollercmds_effect_controller";
    
    /// <summary>
    /// 添加特效
    /// </summary>
    public const string EFFECT_ADD = "effectcontrollercmds_effect_add";
}
}
