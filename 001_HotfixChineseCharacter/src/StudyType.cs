/*
 * Three study kinds, with 认识汉字 as value zero.
 */
namespace Hotfix.ChineseCharacter
{
    public enum StudyType
    {
        认识汉字,//0
        写写汉字,
        巩固练习
    }
}
