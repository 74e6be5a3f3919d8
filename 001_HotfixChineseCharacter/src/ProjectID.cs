/*
 * Numbers the projects explicitly, from Main = 0 to CharacterLearning = 3.
 */
namespace Hotfix.ChineseCharacter
{
    public enum ProjectID
    {
        Main = 0,       //主看护项目
        WordAsset = 1,  //素材资源库
        Misc = 2,       //其他
        CharacterLearning = 3,
    }
}
