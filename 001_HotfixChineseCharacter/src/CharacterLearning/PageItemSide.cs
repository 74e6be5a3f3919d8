/*
 * Names where a page item sits; 无 is the zero default.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning 
{
    public enum PageItemSide
    {
        无,
        左面,
        右面,
        中间,
        左拓展页,
        右拓展页
    }
}
