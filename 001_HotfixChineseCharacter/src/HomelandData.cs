/*
 * Declares HomelandData, a class with no fields or methods.
 */
namespace Hotfix.ChineseCharacter
{
    public class HomelandData
    {

    }
}
