/*
 * Builds a fixed table of nine page item settings keyed 0 to 8, which the constructor fills once.
 * Each entry gives a side, a show type and a show delay. Entry 2 alone uses 位移, with start and end
 * positions and a disappear duration; every other entry uses 缩放.
 */
using System.Collections.Generic;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6c14
{
    public class PageItemInfo_0x6c14
    {
        /// <summary>
        /// Keys run consecutively from 0 to 8; looking up any other key through the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public  Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x6c14()
        {
           SetPageItemInfo();
        }

        /// <summary>
        /// Uses Dictionary.Add, so a second call on the same instance throws ArgumentException on
        /// the existing key 0.
        /// </summary>
        public void SetPageItemInfo()
        {
           
            PageItemInfo pageItemInfo = null;
            // Delays range from 0.18 s for entry 4 to 0.3 s for entries 2, 7 and 8.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.27f
            };
            pageItemInfoDic.Add(0, pageItemInfo);
            
            pageItemInfo = new PageItemInfo
            {

                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f
            };
            pageItemInfoDic.Add(1, pageItemInfo);
            
            // Start and end differ only in y, from -3.19 to -2.916, a rise of 0.274 units; x and z
            // stay at 0.857 and -0.226.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = 0.3f,
                disappearDuration = 0.2f,
                startPos = new UnityEngine.Vector3(0.857f,-3.19f,-0.226f),
                endPos = new UnityEngine.Vector3(0.857f,-2.916f,-0.226f)

            };
            pageItemInfoDic.Add(2, pageItemInfo);
            
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f
            };
            pageItemInfoDic.Add(3, pageItemInfo);
            
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.18f
            };
            pageItemInfoDic.Add(4, pageItemInfo);
            
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f
            };
            pageItemInfoDic.Add(5, pageItemInfo);
            
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.24f
            };
            pageItemInfoDic.Add(6, pageItemInfo);
            
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f
            };
            pageItemInfoDic.Add(7, pageItemInfo);
            
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f
            };
            pageItemInfoDic.Add(8, pageItemInfo);
        }

    }
}
