/*
 * Builds the display settings for the page items of one interaction as a dictionary keyed by the
 * order in which the items are obtained. Keys run without gaps from 0 to 25, giving 26 entries.
 * Most entries share one preset: they appear by scaling after 0.3 seconds and are placed on the
 * left, right or middle side. Entries 5 and 17 instead slide upward between two fixed world
 * positions with their own delay and duration. The whole table is filled once, from the
 * constructor.
 */
using Cysharp.Threading.Tasks;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x592a
{
    /// <summary>
    /// 物体信息
    /// </summary>
    public class PageItemInfo_0x592a
    {
        /// <summary>
        /// key -- 获取到的顺序 ； value -- 详情
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        /// <summary>
        /// The table is ready as soon as the object is created. Calling SetPageItemInfo again on
        /// the same instance would throw ArgumentException, because Dictionary.Add rejects a key
        /// that is already present.
        /// </summary>
        public PageItemInfo_0x592a()
        {
            SetPageItemInfo();
        }
        /// <summary>
        /// 设置物体信息
        /// </summary>
        public void SetPageItemInfo()
        {
            // One variable is reused for every entry. Each Add stores a new object, so later
            // reassignments leave the stored entries unchanged.
            PageItemInfo pageItemInfo = null;
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            // Keys 0 and 1 use the common preset: they scale in on the left side after a
            // 0.3-second delay.
            pageItemInfoDic.Add(0, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(1, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            // Keys 2 to 4 use the same preset on the right side. Only the side changes between
            // most neighbouring entries.
            pageItemInfoDic.Add(2, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(3, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(4, pageItemInfo);

            // Key 5 has no side and appears by displacement. After 0.22 seconds it moves linearly
            // over 0.3 seconds from y -3.34 to y -2.916, a rise of 0.424, while x and z stay
            // fixed.
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.位移,

                showDelay = 0.22f,
                showDuration = 0.3f,
                showTweenEase = DG.Tweening.Ease.Linear,
                startPos = new Vector3(0.8547713f, -3.34f, -2.015428f),
                endPos = new Vector3(0.8547713f, -2.916f, -2.015428f),

            };
            pageItemInfoDic.Add(5, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(6, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(7, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(8, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(9, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(10, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(11, pageItemInfo);

            // Key 12 is the first entry placed in the middle. Keys 14 and 17 are the other middle
            // entries.
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(12, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(13, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(14, pageItemInfo);
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(15, pageItemInfo);
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(16, pageItemInfo);
            // Key 17 is a faster slide. After a 0.1-second delay it rises over 0.1 seconds from y
            // -3.58 to y -2.916, a rise of 0.664. No ease is set here, so it keeps whatever
            // default PageItemInfo has. Its x and z differ from key 5, but both slides end at the
            // same height.
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = 0.1f,
                showDuration = 0.1f,
                startPos = new Vector3(0.857f, -3.58f, -0.226f),
                endPos = new Vector3(0.857f, -2.916f, -0.226f),
            };
            // The two displacement entries, 5 and 17, are the only ones that set showDuration and
            // start and end positions.
            pageItemInfoDic.Add(17, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(18, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(19, pageItemInfo);
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(20, pageItemInfo);
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(21, pageItemInfo);
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(22, pageItemInfo);
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(23, pageItemInfo);
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(24, pageItemInfo);
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            // Keys 18 to 25 return to the scaling preset, alternating left and right in groups.
            // Key 25 is the last, so any code that indexes this table must stay within 0 to 25.
            pageItemInfoDic.Add(25, pageItemInfo);

        }
    }
}
