/*
 * Builds a fixed table of nine page item settings, keyed 0 to 8, when the object is constructed.
 * Every entry uses the 缩放 show type. Entries differ only in side, where keys 0, 1, 3 and 4 use 左面,
 * key 2 uses 中间 and keys 5 to 8 use 无, and in showDelay, which ranges from 0.1 s to 0.3 s.
 */
using System.Collections.Generic;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4f60
{
    public class PageItemInfo_0x4f60
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x4f60()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Uses Dictionary.Add, which throws on a key already present, so calling this again on the
        /// same instance after the constructor fails at key 0.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo temP = null;
            temP = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.1f };
            pageItemInfoDic.Add(0, temP);

            temP = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.2f };
            pageItemInfoDic.Add(1, temP);

            temP = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.3f };
            pageItemInfoDic.Add(2, temP);

            temP = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.15f };
            pageItemInfoDic.Add(3, temP);

            temP = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.25f };
            pageItemInfoDic.Add(4, temP);

            // Keys 5 to 8 step their delay by 0.05 s, from 0.1 s to 0.25 s.
            temP = new PageItemInfo { side = PageItemSide.无, showType = PageItemShowType.缩放, showDelay = 0.1f };
            pageItemInfoDic.Add(5, temP);

            temP = new PageItemInfo { side = PageItemSide.无, showType = PageItemShowType.缩放, showDelay = 0.15f };
            pageItemInfoDic.Add(6, temP);

            temP = new PageItemInfo { side = PageItemSide.无, showType = PageItemShowType.缩放, showDelay = 0.2f };
            pageItemInfoDic.Add(7, temP);

            temP = new PageItemInfo { side = PageItemSide.无, showType = PageItemShowType.缩放, showDelay = 0.25f };
            pageItemInfoDic.Add(8, temP);
        }
    }
}
