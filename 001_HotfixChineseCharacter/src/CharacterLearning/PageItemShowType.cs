/*
 * Chooses whether a page item appears by scaling (0) or moving (1).
 */
namespace Hotfix.ChineseCharacter.CharacterLearning 
{

    public enum PageItemShowType 
    {
        缩放 = 0,
        位移 = 1
    }
}
