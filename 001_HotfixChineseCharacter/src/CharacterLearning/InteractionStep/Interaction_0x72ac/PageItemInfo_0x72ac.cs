/*
 * Holds the appearance table for the twelve page-item positions of this interaction, numbered left
 * to right, top to bottom. The constructor fills it once. Every entry scales in; side chooses the
 * direction group and showDelay orders the reveal. The class is pure data with no behaviour beyond
 * filling the dictionary.
 */
using System.Collections.Generic;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x72ac
{
    /// <summary>
    /// PageItems对应的信息
    ///  纯数据
    /// </summary>
    public class PageItemInfo_0x72ac
    {
        /// <summary>
        /// Block模块自行控制对应的知识内容和PageItem
        /// key: PageItems的美术位置：从左到右从上到下 0-11
        /// value: 这个位置出现的物体
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        /// <summary>
        /// Calling SetPageItemInfo again on the same instance would throw, since Dictionary.Add
        /// rejects keys already present.
        /// </summary>
        public PageItemInfo_0x72ac() {
             SetPageItemInfo();
        }
     
        public void SetPageItemInfo() {
            // One variable is reused, but each object is added before the next one replaces it, so
            // every key gets its own instance.
            PageItemInfo info = null;
            // 0 --中间
            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
            };
            // Middle entries 0 and 7 leave showDuration unset, so they keep PageItemInfo's
            // default.
            pageItemInfoDic.Add(0, info);

            // 1 --右上
            info = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.13f,
                showDuration = 0.2f,
            };
            // Reveal order by delay: 7 at 0.1 s, 1 at 0.13, 3 at 0.15, 4 at 0.18, 0 and 2 at 0.2,
            // 5 at 0.22, and 6 at 0.25.
            pageItemInfoDic.Add(1, info);

            // 2 --左上
            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
                showDuration = 0.2f,
            };
            pageItemInfoDic.Add(2, info);

            // 3 -- 右中
            info = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f,
                showDuration = 0.2f,
            };
            pageItemInfoDic.Add(3, info);

            // 4 -- 左中
            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.18f,
                showDuration = 0.2f,
            };
            pageItemInfoDic.Add(4, info);

            // 5 -- 左下
            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.22f,
                showDuration = 0.2f,
            };
            pageItemInfoDic.Add(5, info);

            // 6 -- 右下
            info = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f,
                showDuration = 0.2f,
            };
            pageItemInfoDic.Add(6, info);

            // 7 -- 中间
            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f,
            };
            pageItemInfoDic.Add(7, info);

            //-----  8 - 11 无特殊出现逻辑
            // 8 --
            info = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
                showDuration = 0.2f,
            };
            // Positions 8 to 11 have no side and step 0.05 s apart (0.3, 0.35, 0.4, 0.45), so all
            // of them appear after the sided items.
            pageItemInfoDic.Add(8, info);

            // 9 --
            info = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.35f,
                showDuration = 0.2f,
            };
            pageItemInfoDic.Add(9, info);

            // 10 --
            info = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.4f,
                showDuration = 0.2f,
            };
            pageItemInfoDic.Add(10, info);

            // 11 --
            info = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.45f,
                showDuration = 0.2f,
            };
            pageItemInfoDic.Add(11, info);
        }
    }
}
