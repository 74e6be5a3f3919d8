/*
 * Builds, at construction, a table of show settings for five page items keyed 0 to 4. Two
 * right-side and two left-side items scale in after staggered delays, and a centred background
 * moves into place.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e95
{
    ///<summary>
    ///作业单交互时，自定义其他控件展示方式的配置文件
    ///</summary>
    public class PageItemInfo_0x4e95
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x4e95()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo info = null;
            //标题
            info = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
            };
            // Dictionary.Add throws on a duplicate key. Since the constructor already runs
            // SetPageItemInfo, calling it again on the same instance throws.
            pageItemInfoDic.Add(0, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.4f,
            };
            pageItemInfoDic.Add(1, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.28f,
            };
            pageItemInfoDic.Add(2, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f,
            };
            pageItemInfoDic.Add(3, info);

            //背景
            Vector3 _pageShowPos1 = new Vector3(0, -3.37f, 0);
            Vector3 _pageShowPos2 = new Vector3(0, -2.916f, 0);
            // The background moves from y -3.37 to y -2.916, a rise of 0.454 units, after a 0.35 s
            // delay, and takes 0.1 s to disappear.
            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = 0.35f,
                disappearDuration = 0.1f,
                startPos = _pageShowPos1,
                endPos = _pageShowPos2
            };
            pageItemInfoDic.Add(4, info);
        }
    }
}
