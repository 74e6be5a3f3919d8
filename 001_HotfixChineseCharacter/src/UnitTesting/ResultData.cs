/*
 * Plain data holders for the result of the last question and for how a game ended.
 */
namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class EndQuestionCallbackArgs
    {
        public bool isSuccess; // 最后一题是否回答正确
        public bool updateProgressBarCustom;  // 默认为false 直接刷进度条 true需要手动刷进度条
    }
    
    public class FinishGameArgs
    {
        public bool isClickBack; //是否点击返回按钮
        public bool isHpOut; //是否血量清零
    }
}
