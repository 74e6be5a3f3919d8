/*
 * Builds the page-item show settings for the 0x74dc book page as a dictionary keyed by item index
 * 0 to 10. Items 0 to 4 alternate right and left and appear by scaling with short delays. Items 5
 * to 9 sit in the middle and scale in with delays rising by 0.04, from 0.06 to 0.22, so they
 * appear one after another. Item 10 slides in.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x74dc
{
    public class PageItemInfo_0x74dc
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x74dc()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo info = null;

            // No showDelay is set for item 0, so it keeps whatever default PageItemInfo gives that
            // field.
            info = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
            };
            // Dictionary.Add throws on an existing key, so running SetPageItemInfo twice on one
            // instance fails rather than overwriting.
            pageItemInfoDic.Add(0, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f,
            };
            pageItemInfoDic.Add(1, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
            };
            pageItemInfoDic.Add(2, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f,
            };
            pageItemInfoDic.Add(3, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f,
            };
            pageItemInfoDic.Add(4, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.06f,
            };
            pageItemInfoDic.Add(5, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.10f,
            };
            pageItemInfoDic.Add(6, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.14f,
            };
            pageItemInfoDic.Add(7, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.18f,
            };
            pageItemInfoDic.Add(8, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.22f,
            };
            pageItemInfoDic.Add(9, info);

            // Item 10 has side 无 and rises from y -1.094 to y 0 at fixed x and z.
            info = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.位移,
                showDelay = 0.25f,
                startPos = new Vector3(-0.17f, -1.094f, 0.33f),
                endPos = new Vector3(-0.17f, 0, 0.33f),
            };
            pageItemInfoDic.Add(10, info);
        }
    }
}
