/*
 * Builds a table of six page item display settings, keyed 0 to 5, for the 0x77ed page. Every entry
 * is shown by scaling from 0 up to its own maximum size and is placed center, left, right or with
 * side 无.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x77ed
{
    public class PageItemInfo_0x77ed
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x77ed()
        {
            // Filling the table here means every new instance already holds all six entries.
            SetPageItemInfo();
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so calling this again on the same instance
        /// fails at key 0.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo = null;
            //紧闭
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDuration = 0.3f,
                sizeRange = new Vector2(0, 0.8043047f),
            };
            pageItemInfoDic.Add(0, pageItemInfo); //0
            //开
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                sizeRange = new Vector2(0, 0.81f),
            };
            // No showDuration is set here, so this entry keeps the PageItemInfo default; entries 3
            // and 5 do the same.
            pageItemInfoDic.Add(1, pageItemInfo); //1  


            //矛竖
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDuration = 0.4f,
                sizeRange = new Vector2(0, 0.75f),
            };
            pageItemInfoDic.Add(2, pageItemInfo); //2  
            //矛
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                sizeRange = new Vector2(0, 0.75f),
            };
            pageItemInfoDic.Add(3, pageItemInfo); //3  
            //指挥
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDuration = 0.25f,
                sizeRange = new Vector2(0, 0.75f),
            };
            pageItemInfoDic.Add(4, pageItemInfo); //4  
            //撑竿舞者
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                sizeRange = new Vector2(0, 1.1f),
            };
            // Its range of 1.1 and side 无 set this entry apart from the others, which top out at
            // 0.81.
            pageItemInfoDic.Add(5, pageItemInfo); //5   
        }
    }
}
