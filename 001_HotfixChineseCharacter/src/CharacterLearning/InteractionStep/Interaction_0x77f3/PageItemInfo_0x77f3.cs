/*
 * Builds the table of display settings for the nine page items of this step, with keys 0 to 8. The
 * constructor fills it, so every new instance has the full table. Each entry sets a page side, a
 * show type and a timing. Entry 2 is the only one that moves: it uses the 位移 type and rises from y
 * -3.65 to y -2.916, a lift of 0.734, while x and z stay the same. The other entries use 缩放 with
 * small delays or durations.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x77f3
{
    public class PageItemInfo_0x77f3
    {
        /// <summary>
        /// Keys are item numbers 0 to 8; any setting an entry leaves out keeps the PageItemInfo
        /// default.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
     
        public PageItemInfo_0x77f3()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Dictionary.Add throws on a key that is already present, so calling this again on an
        /// instance the constructor has already filled throws an ArgumentException.
        /// </summary>
        public void SetPageItemInfo()
        {
            // A single variable is reused: each new entry is created and added before the variable
            // is overwritten, so every key gets its own PageItemInfo.
            PageItemInfo currInfo = null;
            // 0 天空
            currInfo = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDuration = 0.3f };
            pageItemInfoDic.Add(0, currInfo);
            // 1    云
            currInfo = new PageItemInfo() { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDuration = 0.3f };
            pageItemInfoDic.Add(1, currInfo);
            // 2    学习机
            currInfo = new PageItemInfo()
            {
                side = PageItemSide.中间, showType = PageItemShowType.位移, showDelay = 0.1f, disappearDuration = 0.15f,
                startPos = new Vector3(0.857f, -3.65f, -0.226f), endPos = new Vector3(0.857f, -2.916f, -0.226f)
            };
            pageItemInfoDic.Add(2, currInfo);
            // 3    拍骨头
            currInfo = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.2f };
            pageItemInfoDic.Add(3, currInfo);
            // 4    人手拿水果
            currInfo = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.25f };
            pageItemInfoDic.Add(4, currInfo);
            // 5    左边参谋
            currInfo = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.1f };
            pageItemInfoDic.Add(5, currInfo);
            // 6    右边参谋
            currInfo = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.15f };
            pageItemInfoDic.Add(6, currInfo);
            // 7    火车
            currInfo = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.2f };
            pageItemInfoDic.Add(7, currInfo);
            // 8    蜜蜂
            currInfo = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.2f };
            pageItemInfoDic.Add(8, currInfo);
        }
    }
}
