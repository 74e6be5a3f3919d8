/*
 * Builds a fixed table that describes how each of eight page items is placed and shown, keyed by
 * the item's myIndex. Keys 0 to 2 share one PageItemSide value, keys 3 to 5 a second, and keys 6
 * and 7 a third. Every entry uses the 缩放 show type.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7530
{
    public class PageItemInfo_0x7530
    {
        /// <summary>
        /// 弹窗脚本挂载物体，key对应MyPageItem脚本的myIndex属性
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        
        public PageItemInfo_0x7530()
        {
            // The table is filled during construction. Calling SetPageItemInfo again on the same
            // instance throws, because Dictionary.Add rejects a key that is already present.
            SetPageItemInfo();
        }

        /// <summary>
        /// 设置图片的方位信息
        /// </summary>
        public void SetPageItemInfo()
        {
            // Each key gets its own new PageItemInfo object, so changing one entry does not affect
            // the others.
            PageItemInfo info = null;
            info = new PageItemInfo(){ side = PageItemSide.右面 , showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(0, info);
            info = new PageItemInfo(){ side = PageItemSide.右面 , showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(1, info);
            info = new PageItemInfo(){ side = PageItemSide.右面 , showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(2, info);
            
            info = new PageItemInfo(){ side = PageItemSide.左面 , showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(3, info);
            info = new PageItemInfo(){ side = PageItemSide.左面 , showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(4, info);
            info = new PageItemInfo(){ side = PageItemSide.左面 , showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(5, info);

            info = new PageItemInfo(){ side = PageItemSide.中间 , showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(6, info);
            info = new PageItemInfo(){ side = PageItemSide.中间 , showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(7, info);
        }
    }
}
