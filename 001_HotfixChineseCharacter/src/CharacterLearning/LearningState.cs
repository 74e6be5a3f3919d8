/*
 * 初始 is -2, so 开场动画 falls at -1 and 认 at 0.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning 
{
    public enum LearningState
    {
        初始 = -2,
        开场动画,
        认,
        学,
        写,
        读,
        结束
    }
}
