/*
 * Holds the page item layout for the 0x77db step: six entries, keyed 0 to 5 and built in the
 * constructor, all shown with the 缩放 type. Keys 0 and 1 are on side 右面, keys 2 to 4 on 左面, and key
 * 5 on 无. Each has its own show delay; key 2 waits 0.28 s while key 3 waits only 0.2 s, so the
 * delays do not grow with the key. Dictionary.Add throws on a key already present, so calling
 * SetPageItemInfo a second time on the same instance fails at key 0.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x77db
{
    public class PageItemInfo_0x77db
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x77db()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo = null;

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f
            };
            pageItemInfoDic.Add(0, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f
            };

            pageItemInfoDic.Add(1, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.28f
            };

            pageItemInfoDic.Add(2, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f
            };

            pageItemInfoDic.Add(3, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f
            };

            pageItemInfoDic.Add(4, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f
            };

            pageItemInfoDic.Add(5, pageItemInfo);
        }
    }
}
