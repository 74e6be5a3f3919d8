/*
 * Holds the display settings for this step's page items: a dictionary of 18 PageItemInfo entries
 * keyed 0 to 17, filled by the constructor. Entries 0 and 17 use the 位移 show type with start and
 * end positions; entries 1 to 16 use 缩放 and set only a show delay, between 0.18 and 0.38. Every
 * entry uses side 无, and any field not set keeps PageItemInfo's default.
 */
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x821f
{
public class PageItemInfo_0x821f
{
    /// <summary>
    /// Filled once by the constructor; keys are the item numbers 0 to 17.
    /// </summary>
    public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

    /// <summary>
    /// The dictionary is complete as soon as the object exists.
    /// </summary>
    public PageItemInfo_0x821f()
    {
        SetPageItemInfo();
    }
    /// <summary>
    /// Uses Dictionary.Add, so calling this again on the same instance throws ArgumentException at
    /// key 0 instead of overwriting.
    /// </summary>
    public void SetPageItemInfo()
    {
        /*======================================================0=============================================================*/
        PageItemInfo pageItemInfo0 = null;
        // Item 0 only moves along y, from 6.92 down to about 3.392, a drop of about 3.53, with x
        // and z fixed; it sets no delay or duration, so those keep their defaults.
        pageItemInfo0 = new PageItemInfo()
        {
            side = PageItemSide.无,
            showType = PageItemShowType.位移,

            startPos = new Vector3(-1.726258f, 6.92f, -1.706f),
            endPos = new Vector3(-1.726258f, 3.392007f, -1.706f),
        };
        pageItemInfoDic.Add(0, pageItemInfo0);

        /*======================================================1=============================================================*/
        PageItemInfo pageItemInfo1 = null;
        // Items 1 to 16 all scale in and differ only in showDelay; item 1 waits 0.2 s.
        pageItemInfo1 = new PageItemInfo()
        {
            side = PageItemSide.无,
            showType = PageItemShowType.缩放,
            showDelay = 0.2f,
        };
        pageItemInfoDic.Add(1, pageItemInfo1);
        /*======================================================2=============================================================*/
        PageItemInfo pageItemInfo2 = null;
        // 0.18 s, the smallest delay in the set.
        pageItemInfo2 = new PageItemInfo()
        {
            side = PageItemSide.无,
            showType = PageItemShowType.缩放,
            showDelay = 0.18f,
        };
        pageItemInfoDic.Add(2, pageItemInfo2);
        /*======================================================3=============================================================*/
        PageItemInfo pageItemInfo3 = null;
        // 0.24 s, just above item 7's 0.23 s.
        pageItemInfo3 = new PageItemInfo()
        {
            side = PageItemSide.无,
            showType = PageItemShowType.缩放,
            showDelay = 0.24f,
        };
        pageItemInfoDic.Add(3, pageItemInfo3);
        /*======================================================4=============================================================*/
        PageItemInfo pageItemInfo4 = null;
        pageItemInfo4 = new PageItemInfo()
        {
            side = PageItemSide.无,
            showType = PageItemShowType.缩放,
            showDelay = 0.26f,
        };
        pageItemInfoDic.Add(4, pageItemInfo4);
        /*======================================================5=============================================================*/
        PageItemInfo pageItemInfo5 = null;
        // Items 4 and 5 differ by only 0.01 s, at 0.26 and 0.27.
        pageItemInfo5 = new PageItemInfo()
        {
            side = PageItemSide.无,
            showType = PageItemShowType.缩放,
            showDelay = 0.27f,
        };
        pageItemInfoDic.Add(5, pageItemInfo5);
        /*======================================================6=============================================================*/
        PageItemInfo pageItemInfo6 = null;
        pageItemInfo6 = new PageItemInfo()
        {
            side = PageItemSide.无,
            showType = PageItemShowType.缩放,
            showDelay = 0.3f,
        };
        pageItemInfoDic.Add(6, pageItemInfo6);
        /*======================================================7=============================================================*/
        PageItemInfo pageItemInfo7 = null;
        pageItemInfo7 = new PageItemInfo()
        {
            side = PageItemSide.无,
            showType = PageItemShowType.缩放,
            showDelay = 0.23f,
        };
        pageItemInfoDic.Add(7, pageItemInfo7);
        /*======================================================8=============================================================*/
        PageItemInfo pageItemInfo8 = null;
        // Items 8 and 9 share the same 0.25 s delay.
        pageItemInfo8 = new PageItemInfo()
        {
            side = PageItemSide.无,
            showType = PageItemShowType.缩放,
            showDelay = 0.25f,
        };
        pageItemInfoDic.Add(8, pageItemInfo8);
        /*======================================================9=============================================================*/
        PageItemInfo pageItemInfo9 = null;
        pageItemInfo9 = new PageItemInfo()
        {
            side = PageItemSide.无,
            showType = PageItemShowType.缩放,
            showDelay = 0.25f,
        };
        pageItemInfoDic.Add(9, pageItemInfo9);
        /*======================================================10=============================================================*/
        PageItemInfo pageItemInfo10 = null;
        // Item 10 at 0.34 s is among the latest; only items 11 (0.36) and 13 (0.38) wait longer.
        pageItemInfo10 = new PageItemInfo()
        {
            side = PageItemSide.无,
            showType = PageItemShowType.缩放,
            showDelay = 0.34f,
        };
        pageItemInfoDic.Add(10, pageItemInfo10);
        /*======================================================11=============================================================*/
        PageItemInfo pageItemInfo11 = null;
        pageItemInfo11 = new PageItemInfo()
        {
            side = PageItemSide.无,
            showType = PageItemShowType.缩放,
            showDelay = 0.36f,
        };
        pageItemInfoDic.Add(11, pageItemInfo11);
        /*======================================================12=============================================================*/
        PageItemInfo pageItemInfo12 = null;
        pageItemInfo12 = new PageItemInfo()
        {
            side = PageItemSide.无,
            showType = PageItemShowType.缩放,
            showDelay = 0.3f,
        };
        pageItemInfoDic.Add(12, pageItemInfo12);
        /*======================================================13=============================================================*/
        PageItemInfo pageItemInfo13 = null;
        // 0.38 s, the largest delay in the set.
        pageItemInfo13 = new PageItemInfo()
        {
            side = PageItemSide.无,
            showType = PageItemShowType.缩放,
            showDelay = 0.38f,
        };
        pageItemInfoDic.Add(13, pageItemInfo13);
        /*======================================================14=============================================================*/
        PageItemInfo pageItemInfo14 = null;
        pageItemInfo14 = new PageItemInfo()
        {
            side = PageItemSide.无,
            showType = PageItemShowType.缩放,
            showDelay = 0.26f,
        };
        pageItemInfoDic.Add(14, pageItemInfo14);
        /*======================================================15=============================================================*/
        PageItemInfo pageItemInfo15 = null;
        pageItemInfo15 = new PageItemInfo()
        {
            side = PageItemSide.无,
            showType = PageItemShowType.缩放,
            showDelay = 0.32f,
        };
        pageItemInfoDic.Add(15, pageItemInfo15);
        /*======================================================16=============================================================*/
        PageItemInfo pageItemInfo16 = null;
        // 0.28 s, between item 14's 0.26 and item 15's 0.32.
        pageItemInfo16 = new PageItemInfo()
        {
            side = PageItemSide.无,
            showType = PageItemShowType.缩放,
            showDelay = 0.28f,
        };
        pageItemInfoDic.Add(16, pageItemInfo16);
        /*======================================================17=============================================================*/
        PageItemInfo pageItemInfo17 = null;
        // Item 17 is the only entry that also sets duration and ease: after 0.22 s it moves
        // linearly over 0.3 s from about (0.855, -0.41, -2.015) to (0, 0, -1.75), a shift of about
        // 0.85 in x, 0.41 in y and 0.27 in z.
        pageItemInfo17 = new PageItemInfo()
        {
            side = PageItemSide.无,
            showType = PageItemShowType.位移,
            showDelay = 0.22f,
            showDuration = 0.3f,
            showTweenEase = Ease.Linear,

            startPos = new Vector3(0.8547713f, -0.41f, -2.015428f),
            endPos = new Vector3(0, 0, -1.75f),
        };
        // Last entry; the dictionary now holds 18 items.
        pageItemInfoDic.Add(17, pageItemInfo17);

    }

}
}
