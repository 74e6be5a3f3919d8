/*
 * Holds one verification's type, description text and sprite paths.
 */
namespace Hotfix.ChineseCharacter
{
    public class VerificationInfo
    {
        public VerificationType type;
        public string describe;
        public string[] spritePathes;
    }
}
