/*
 * A base class for question-panel widgets. It gets the shared OldWordReviewProxy in Initialize and
 * declares empty virtual hooks that subclasses override: showing and hiding the question board,
 * and playing and stopping the title voice.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    public class OldWordReviewPanelBaseWidget : BaseWidget
    {
        protected OldWordReviewProxy _proxy;

        protected override void Initialize()
        {
            base.Initialize();
            // The proxy is looked up by name and stays null until Initialize runs.
            _proxy = AppCore.Facade.GetProxy<OldWordReviewProxy>("OldWordReviewProxy");
        }

        /// <summary>
        /// 显示问题板子
        /// </summary>
        public virtual void ShowQuest()
        { }

        /// <summary>
        /// 隐藏问题板子
        /// </summary>
        public virtual void HideQuest()
        { }
    
        /// <summary>
        /// 播放标题的语音
        /// </summary>
        public virtual void PlayTitleAudio()
        { }

        public virtual void StopPlayTitleVoice()
        { }

        public OldWordReviewPanelBaseWidget(Transform trans) : base(trans)
        {
        }

        protected OldWordReviewPanelBaseWidget(Transform trans, object parent) : base(trans, parent)
        {
        }
    }
}
