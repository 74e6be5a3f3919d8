/*
 * Builds a table of page item layouts keyed 0 to 19, which the constructor fills. Keys 0–3 and
 * 5–10 sit in the middle at x −0.27 and slide up from y −0.3 to 0, with z stepping back about 0.47
 * per item. Key 4 slides on the left side, key 11 rises at the origin, and key 12 rises further
 * with a linear disappear ease. Keys 13–19 use the scale show type, with staggered delays and no
 * positions.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7531
{
    public class PageItemInfo_0x7531
    {
        /// <summary>
        /// Dictionary.Add throws ArgumentException on an existing key, so calling SetPageItemInfo a
        /// second time on the same instance fails at key 0.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x7531()
        {
            SetPageItemInfo();
        }
        
        public void SetPageItemInfo()
        {
            PageItemInfo _pageItemInfo;
            // Each entry is a new object, so reusing the _pageItemInfo variable does not make
            // entries share state.
            _pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                startPos = new Vector3(-0.27f, -0.3f, -0.21f),
                endPos = new Vector3(-0.27f, 0.0f, -0.21f)
            };
            pageItemInfoDic.Add(0, _pageItemInfo);
            // Z moves from −0.21 to −0.68, a step of 0.47. The same step continues for keys 2, 3
            // and 5 to 10, except 0.46 between keys 6 and 7.
            _pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                startPos = new Vector3(-0.27f, -0.3f, -0.68f),
                endPos = new Vector3(-0.27f, 0.0f, -0.68f)
            };
            pageItemInfoDic.Add(1, _pageItemInfo);
            _pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                startPos = new Vector3(-0.27f, -0.3f, -1.15f),
                endPos = new Vector3(-0.27f, 0.0f, -1.15f)
            };
            pageItemInfoDic.Add(2, _pageItemInfo);
            _pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                startPos = new Vector3(-0.27f, -0.3f, -1.62f),
                endPos = new Vector3(-0.27f, 0.0f, -1.62f)
            };
            pageItemInfoDic.Add(3, _pageItemInfo);
            // Key 4 breaks the middle-row sequence: left side, x 0.88, and a 0.27 rise from −3.1
            // to −2.83.
            _pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.位移,
                startPos = new Vector3(0.88f, -3.1f, -0.21f),
                endPos = new Vector3(0.88f, -2.83f, -0.21f)
            };
            pageItemInfoDic.Add(4, _pageItemInfo);
            // Key 5 resumes the middle-row z sequence at −2.09, one step past key 3's −1.62.
            _pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                startPos = new Vector3(-0.27f, -0.3f, -2.09f),
                endPos = new Vector3(-0.27f, 0.0f, -2.09f)
            };
            pageItemInfoDic.Add(5, _pageItemInfo);
            _pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                startPos = new Vector3(-0.27f, -0.3f, -2.56f),
                endPos = new Vector3(-0.27f, 0.0f, -2.56f)
            };
            pageItemInfoDic.Add(6, _pageItemInfo);
            _pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                startPos = new Vector3(-0.27f, -0.3f, -3.02f),
                endPos = new Vector3(-0.27f, 0.0f, -3.02f)
            };
            pageItemInfoDic.Add(7, _pageItemInfo);
            _pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                startPos = new Vector3(-0.27f, -0.3f, -3.49f),
                endPos = new Vector3(-0.27f, 0.0f, -3.49f)
            };
            pageItemInfoDic.Add(8, _pageItemInfo);
            _pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                startPos = new Vector3(-0.27f, -0.3f, -3.96f),
                endPos = new Vector3(-0.27f, 0.0f, -3.96f)
            };
            pageItemInfoDic.Add(9, _pageItemInfo);
            _pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                startPos = new Vector3(-0.27f, -0.3f, -4.43f),
                endPos = new Vector3(-0.27f, 0.0f, -4.43f)
            };
            pageItemInfoDic.Add(10, _pageItemInfo);
            // Key 11 rises 0.3 at the local origin.
            _pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                startPos = new Vector3(0f, -0.3f, 0f),
                endPos = new Vector3(0f, 0.0f, 0f)
            };
            pageItemInfoDic.Add(11, _pageItemInfo);
            // Key 12 rises 0.884, from −3.8 to −2.916. It is the only entry that sets
            // disappearTweenEase.
            _pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                disappearTweenEase = Ease.Linear,
                startPos = new Vector3(0.88f, -3.8f, -0.226f),
                endPos = new Vector3(0.88f, -2.916f, -0.226f)
            };
            pageItemInfoDic.Add(12, _pageItemInfo);
            // Keys 13–19 leave startPos and endPos unset and differ only in side and showDelay
            // (0.16 to 0.2 seconds).
            _pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showDelay = 0.16f,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(13, _pageItemInfo);
            _pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showDelay = 0.18f,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(14, _pageItemInfo);
            _pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showDelay = 0.17f,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(15, _pageItemInfo);
            _pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showDelay = 0.17f,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(16, _pageItemInfo);
            _pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showDelay = 0.17f,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(17, _pageItemInfo);
            _pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showDelay = 0.2f,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(18, _pageItemInfo);
            _pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showDelay = 0.2f,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(19, _pageItemInfo);
        }
    }
}
