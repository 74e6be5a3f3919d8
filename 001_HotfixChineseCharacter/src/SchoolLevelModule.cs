/*
 * Three school level modules, with 识字课 as the zero default.
 */
namespace Hotfix.ChineseCharacter
{
    public enum SchoolLevelModule
    {
        识字课,
        古诗,
        测试
    }
}
