/*
 * Plain record holding an award's integer type and three display strings.
 */
namespace Hotfix.ChineseCharacter
{
    public class AwardInfo
    {
        public int type;
        public string babyName;
        public string info;
        public string date;
    }
}
