/*
 * Six imagine box kinds with fixed numbers 0 to 5, where 听音辫字 = 0 is the default.
 */
namespace Hotfix.ChineseCharacter.StoryCombat
{
    /// <summary>
    /// 想象盒类型
    /// </summary>
    public enum ImagineBoxType
    {
        听音辫字 = 0,
        形义匹配 = 1,
        听音组词 = 2,
        象形字 = 3,
        听音填词 = 4,
        看图填词 = 5,
    }
    
}
