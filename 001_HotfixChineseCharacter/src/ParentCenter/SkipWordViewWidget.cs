/*
 * Parent-center page for the skipped-word setting; a click on a word only writes that word to the
 * log.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.ParentCenter
{
    /// <summary>
    /// 家长中心的跳字设置页面
    /// </summary>
    public class SkipWordViewWidget : ParentCenterViewBaseWidget
    {
        /// <summary>
        /// Hands the page's root transform to the parent-center base widget.
        /// </summary>
        protected SkipWordViewWidget(Transform trans) : base(trans)
        {
        }

        /// <summary>
        /// 点击跳过的字（SkipWordItemWidget 发来的字）；这个页面的字详情不在这份代码里
        /// </summary>
        public void OnClickWordItem(string word)
        {
            XPI.Log.Info($"SkipWordViewWidget: {word}");
        }
    }
}
