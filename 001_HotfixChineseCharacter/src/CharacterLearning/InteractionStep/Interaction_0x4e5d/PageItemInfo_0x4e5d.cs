/*
 * Builds this step's page-icon display settings in a dictionary keyed by (int)PageItemType. The
 * constructor fills it with two entries, for PageItemType.提示 and PageItemType.回退. Both use the
 * same show type and a 0.2 s disappear duration and differ only in side.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e5d
{
    public class PageItemInfo_0x4e5d
    {
        #region 字段
        /// <summary>
        /// key：键为ItemType值
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        #endregion

        public PageItemInfo_0x4e5d()
        {
            // Calling SetPageItemInfo again on the same instance throws, because Dictionary.Add
            // rejects the keys already added.
            SetPageItemInfo();
        }

        /// <summary>
        /// 设置图标信息：一定按照ItemType的值依次定义
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo item = null;
            item = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                disappearDuration = 0.2f,
            };
            // Each key comes from a distinct PageItemType value, so the two Add calls do not
            // collide.
            pageItemInfoDic.Add((int)PageItemType.提示, item);
            item = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                disappearDuration = 0.2f,
            };
            pageItemInfoDic.Add((int)PageItemType.回退, item);
        }
    }


}
