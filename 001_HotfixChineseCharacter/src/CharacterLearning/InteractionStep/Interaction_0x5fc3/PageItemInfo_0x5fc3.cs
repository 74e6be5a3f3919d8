/*
 * Builds the fixed layout of the step's four page items, keyed 0 to 3. Each item uses
 * PageItemShowType.缩放 with its own side and delay. The constructor fills the dictionary. Calling
 * SetPageItemInfo again on the same instance would throw, because Dictionary.Add rejects an
 * existing key.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5fc3
{
    public class PageItemInfo_0x5fc3
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x5fc3()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {

            PageItemInfo info = null;
            info = new PageItemInfo()
            { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.35f };
            pageItemInfoDic.Add(0, info);

            info = new PageItemInfo()
            { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.2f };
            pageItemInfoDic.Add(1, info);

            // Item 2 sets no showDelay, so it keeps PageItemInfo's default.
            info = new PageItemInfo()
            { side = PageItemSide.左面, showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(2, info);

            info = new PageItemInfo()
            { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.3f };
            pageItemInfoDic.Add(3, info);
        }
    }
}
