/*
 * Builds a fixed table of how each page item of interaction 0x5f00 appears, keyed 0 through 9. Key
 * 0 is on the 中间 side and uses 位移, moving from (0, -0.664, 0) to the origin with a delay of 0.3.
 * Keys 1 to 3 are on the 左面 side, keys 4 and 5 on the 右面 side, and keys 6 to 9 on 无, all using 缩放.
 * The constructor fills the table once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5f00
{
public class PageItemInfo_0x5f00
{
    public Dictionary<int,PageItemInfo> pageItemInfoDic = new();

    public PageItemInfo_0x5f00()
    {
        SetPageItemInfo();
    }

    /// <summary>
    /// Uses Dictionary.Add, so calling this again on an instance the constructor already filled
    /// throws ArgumentException at key 0.
    /// </summary>
    public void SetPageItemInfo()
    {
        PageItemInfo info = null;

        info = new PageItemInfo()
        {
            side = PageItemSide.中间,
            showType = PageItemShowType.位移,
            showDelay = 0.3f,
            startPos = new Vector3(0, -0.664f, 0),
            endPos = new Vector3(0, 0, 0),
        };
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
            side = PageItemSide.左面,
            showType = PageItemShowType.缩放,
            showDelay = 0.35f,
        };
        pageItemInfoDic.Add(2, info);
        info = new PageItemInfo()
        {
            side = PageItemSide.左面,
            showType = PageItemShowType.缩放,
        };
        // Key 3 sets no showDelay, so it keeps whatever default PageItemInfo gives that field.
        pageItemInfoDic.Add(3, info);
        
        info = new PageItemInfo()
        {
            side = PageItemSide.右面,
            showType = PageItemShowType.缩放,
            showDelay = 0.1f,
        };
        pageItemInfoDic.Add(4, info);
        info = new PageItemInfo()
        {
            side = PageItemSide.右面,
            showType = PageItemShowType.缩放,
            showDelay = 0.2f,
        };
        pageItemInfoDic.Add(5, info);
        
        // Keys 6 to 9 share sizeRange (0, 1.28), and their delays rise in steps of 0.05: 0.35,
        // 0.4, 0.45 and 0.5.
        info = new PageItemInfo()
        {
            side = PageItemSide.无,
            showType = PageItemShowType.缩放,
            showDelay = 0.35f,
            sizeRange = new Vector2(0, 1.28f),
        };
        pageItemInfoDic.Add(6, info);
        info = new PageItemInfo()
        {
            side = PageItemSide.无,
            showType = PageItemShowType.缩放,
            showDelay = 0.4f,
            sizeRange = new Vector2(0, 1.28f),
        };
        pageItemInfoDic.Add(7, info);
        info = new PageItemInfo()
        {
            side = PageItemSide.无,
            showType = PageItemShowType.缩放,
            showDelay = 0.45f,
            sizeRange = new Vector2(0, 1.28f),
        };
        pageItemInfoDic.Add(8, info);
        info = new PageItemInfo()
        {
            side = PageItemSide.无,
            showType = PageItemShowType.缩放,
            showDelay = 0.5f,
            sizeRange = new Vector2(0, 1.28f),
        };
        pageItemInfoDic.Add(9, info);
    }
}
}
