/*
 * Builds a fixed table of fourteen PageItemInfo entries keyed 0 through 13. Each entry gives a
 * page side and a show type. The constructor fills the table, so it is complete as soon as the
 * object exists.
 */
using System.Collections.Generic;
using UnityEngine;

///页面元素信息参考
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6625
{
    public class PageItemInfo_0x6625
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
    
        public PageItemInfo_0x6625()
        {
            SetPageItemInfo();
        }
        /// <summary>
        /// This may run only once per object, because Dictionary.Add throws on keys that are
        /// already present and the constructor has already added 0 to 13.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo info = null;
            // Every key except 11 uses 左面 with 缩放 and sets no positions.
            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(0, info);
            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(1, info);
            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(2, info);
            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(3, info);
            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(4, info);
            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(5, info);
            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(6, info);
            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(7, info);
            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                
            };
            pageItemInfoDic.Add(8, info);
            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(9, info);
            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(10, info);
            // Key 11 is the only 中间 entry and the only 位移 entry. It moves from startPos to endPos,
            // a shift of 0.13 on y (-3 to -2.87), with x 0.93 and z -0.06 unchanged.
            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                startPos = new Vector3(0.93f,-3,-0.06f),
                endPos = new Vector3(0.93f,-2.87f,-0.06f)
            };
            pageItemInfoDic.Add(11, info);
            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(12, info);
            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(13, info);
        }
    }
}
