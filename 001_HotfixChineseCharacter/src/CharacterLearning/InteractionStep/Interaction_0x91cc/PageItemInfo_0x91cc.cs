/*
 * Builds the page item layout for the 0x91cc interaction as a dictionary keyed by item index 0 to
 * 8. The constructor fills it, so each new instance is ready to hand to the page item setup. Item
 * 0 moves into place, and the others scale in on a left or right side with short staggered delays.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x91cc
{
    public class PageItemInfo_0x91cc
    {
        /// <summary>
        /// 互动组件身上挂载的所有PageItem的配置信息
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x91cc()
        {
            // SetPageItemInfo uses Dictionary.Add, so calling it again on the same instance throws
            // on the duplicate key 0.
            SetPageItemInfo();
        }
        
        //在这里编写具体的根据PageItem的需求修改PageItemInfo的功能
        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo = null;
            
            //item 0
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.位移,
                showDelay = 0.25f,
                startPos = new Vector3(0.857f, 2.04f,-0.226f),
                endPos = new Vector3(0.857f, 0.2640002f,-0.226f),
            };
            pageItemInfoDic.Add(0,pageItemInfo);
            
            //item 1
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f,
                sizeRange = new Vector2(0f,1.2f),
            };
            pageItemInfoDic.Add(1,pageItemInfo);
            
            //item 2
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f,
                sizeRange = new Vector2(0f,0.9f),
            };
            pageItemInfoDic.Add(2,pageItemInfo);
            
            //item 3
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.18f,
                sizeRange = new Vector2(0f,0.7f),
            };
            pageItemInfoDic.Add(3,pageItemInfo);
            
            //item 4
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.16f,
                sizeRange = new Vector2(0f,0.93f),
            };
            pageItemInfoDic.Add(4,pageItemInfo);
            
            //item 5
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.21f,
            };
            pageItemInfoDic.Add(5,pageItemInfo);
            
            //item 6
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.23f,
            };
            pageItemInfoDic.Add(6,pageItemInfo);
            
            //item 7
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.18f,
            };
            pageItemInfoDic.Add(7,pageItemInfo);
            
            //item 8
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.20f,
            };
            pageItemInfoDic.Add(8,pageItemInfo);


        }
    }
}
