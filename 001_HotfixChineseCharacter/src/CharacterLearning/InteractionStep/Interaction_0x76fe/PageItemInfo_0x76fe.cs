/*
 * Builds the page-item layout table for one interaction step. The constructor fills
 * pageItemInfoDic with six PageItemInfo entries keyed 0 to 5, and each entry names a page side and
 * a show type. Entries using 位移 carry a start and an end position that share x and z and differ
 * only in y, and all of them end at y -2.916. Entries using 缩放 set only side and showDelay. Any
 * field that is not set keeps the default PageItemInfo gives it.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x76fe
{
    public class PageItemInfo_0x76fe
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x76fe()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Dictionary.Add throws on a key that already exists, so calling this public method a
        /// second time on the same instance throws at key 0.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo _temP = null;
            // Entry 0 is the only one that sets showDuration and showTweenEase. Its y goes from
            // -5.93 to -2.916, a rise of 3.014, with a 0.2 showDelay.
            _temP = new PageItemInfo();
            _temP.side = PageItemSide.中间;
            _temP.showType = PageItemShowType.位移;
            _temP.showDelay = 0.2f;
            _temP.showDuration = 0.3f;
            _temP.disappearDuration = 0.1f;
            _temP.startPos = new Vector3(0.857f, -5.93f, -0.226f);
            _temP.endPos = new Vector3(0.857f, -2.916f, -0.226f);
            _temP.showTweenEase = Ease.Linear;
            pageItemInfoDic.Add(0, _temP);
            _temP = new PageItemInfo();
            _temP.side = PageItemSide.右面;
            _temP.showType = PageItemShowType.位移;
            _temP.disappearDuration = 0.1f;
            _temP.startPos = new Vector3(-0.7614012f, -3.91f, -1.307295f);
            _temP.endPos = new Vector3(-0.7614012f, -2.916f, -1.307295f);
            pageItemInfoDic.Add(1, _temP);
            _temP = new PageItemInfo();
            _temP.side = PageItemSide.左面;
            _temP.showType = PageItemShowType.位移;
            _temP.showDelay = 0.1f;
            _temP.disappearDuration = 0.1f;
            _temP.startPos = new Vector3(2.286521f, -4.41f, -1.499275f);
            _temP.endPos = new Vector3(2.286521f, -2.916f, -1.499275f);
            pageItemInfoDic.Add(2, _temP);
            _temP = new PageItemInfo();
            _temP.side = PageItemSide.右面;
            _temP.showType = PageItemShowType.缩放;
            _temP.showDelay = 0.3f;
            pageItemInfoDic.Add(3, _temP);
            _temP = new PageItemInfo();
            _temP.side = PageItemSide.中间;
            _temP.showType = PageItemShowType.位移;
            _temP.showDelay = 0.35f;
            _temP.disappearDuration = 0.1f;
            // Entry 4 has the smallest rise, 0.604 (from -3.52 to -2.916), and the longest delay,
            // 0.35.
            _temP.startPos = new Vector3(0.857f, -3.52f, -0.226f);
            _temP.endPos = new Vector3(0.857f, -2.916f, -0.226f);
            pageItemInfoDic.Add(4, _temP);
            _temP = new PageItemInfo();
            _temP.side = PageItemSide.左面;
            _temP.showType = PageItemShowType.缩放;
            _temP.showDelay = 0.3f;
            pageItemInfoDic.Add(5, _temP);
        }



    }
}
