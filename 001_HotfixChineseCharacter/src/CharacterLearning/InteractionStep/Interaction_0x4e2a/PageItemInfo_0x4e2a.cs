/*
 * Describes how each page item of this interaction step appears, in a dictionary keyed 0 to 11
 * with one PageItemInfo per item. Each entry gives the side the item enters from, whether it moves
 * or scales, and its delay and duration. The constructor fills the table, so a new instance is
 * ready to read.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e2a
{
    public class PageItemInfo_0x4e2a
    {
        //设置页面部件信息
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        /// <summary>
        /// Filling the table in the constructor gives each instance its own complete set of
        /// entries.
        /// </summary>
        public PageItemInfo_0x4e2a()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Uses Dictionary.Add, so a second call on the same instance throws on the duplicate key
        /// 0.
        /// </summary>
        public void SetPageItemInfo()
        {
            //1.底座（位移上移）
            PageItemInfo pageInfo = null;
            // Key 0 slides up 0.664 units, from y −3.58 to −2.916 with x and z fixed, starting
            // after 0.3 s and taking 0.3 s.
            pageInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = 0.3f,
                showDuration = 0.3f,
                startPos = new Vector3(0.857f, -3.58f, -0.226f),
                endPos = new Vector3(0.857f, -2.916f, -0.226f)
            };
            // Keys are zero-based, one below the numbers in the item comments.
            pageItemInfoDic.Add(0, pageInfo);
            //2.图片框（右面缩放）
            pageInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
            };
            // Entries that set no showDuration keep the initial value of that field in
            // PageItemInfo.
            pageItemInfoDic.Add(1, pageInfo);
            //3.拼音框（右面缩放）
            pageInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f,
            };
            pageItemInfoDic.Add(2, pageInfo);
            //4.拼音（左面缩放）
            pageInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f,
            };
            pageItemInfoDic.Add(3, pageInfo);
            //5.图片（右面缩放）
            pageInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f,
            };
            pageItemInfoDic.Add(4, pageInfo);
            //6.大小汉字（左面缩放）
            pageInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.35f,
            };
            pageItemInfoDic.Add(5, pageInfo);
            //7.兔子（左面缩放）
            pageInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            // Key 6 sets neither a delay nor a duration.
            pageItemInfoDic.Add(6, pageInfo);
            //8-12按钮（无方向缩放）
            pageInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.35f,
                showDuration = 0.3f
            };
            // Keys 7 to 11 are the five buttons; all scale in place over 0.3 s after 0.35 s,
            // except key 8, which waits 0.4 s.
            pageItemInfoDic.Add(7, pageInfo);
            pageInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.4f,
                showDuration = 0.3f,
            };
            pageItemInfoDic.Add(8, pageInfo);
            pageInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.35f,
                showDuration = 0.3f
            };
            pageItemInfoDic.Add(9, pageInfo);
            pageInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.35f,
                showDuration = 0.3f
            };
            pageItemInfoDic.Add(10, pageInfo);

            pageInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.35f,
                showDuration = 0.3f
            };
            pageItemInfoDic.Add(11, pageInfo);

        }

    }
}
