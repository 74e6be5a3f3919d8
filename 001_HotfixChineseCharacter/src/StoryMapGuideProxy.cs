/*
 * Keeps one guide state for the story map, starting at None, which other code changes through
 * SetGuideState. CheckHasForceGuide reports a forced guide for every state except None and
 * 中途退出课程引导.
 */
namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 教学关proxy 用于管理教学关状态
    /// </summary>
    public class StoryMapGuideProxy : BaseProxy
    {
        public enum GuideType
        {
            None,
            引导第一课,
            引导第二课,
            引导第三课,
            引导第四课,
            中途退出课程引导,
            引导去精灵岛,
            精灵岛返回,
            其他模块返回,
            启动首次进入地图引导,
        }

        public const string NAME = "StoryMapGuideProxy";

        public GuideType GuideState { get; private set; } = GuideType.None;
        public StoryMapGuideProxy() : base(NAME)
        {

        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }

        public void SetGuideState(GuideType state)
        {
            GuideState = state;
        }

        public bool CheckHasForceGuide()
        {
            // For example, 引导第一课 or 精灵岛返回 returns true. Any enum value not listed in this
            // condition counts as forced.
            if (GuideState == StoryMapGuideProxy.GuideType.None || GuideState == StoryMapGuideProxy.GuideType.中途退出课程引导)
                return false;
            return true;
        }
    }
}
