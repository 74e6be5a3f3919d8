/*
 * Six foam effect colors, with 泡沫特效白 as the zero default.
 */
namespace Hotfix.ChineseCharacter
{
    public enum WashEffectType
    {
        泡沫特效白,
        泡沫特效粉,
        泡沫特效紫,
        泡沫特效红,
        泡沫特效绿,
        泡沫特效黄
    }
}
