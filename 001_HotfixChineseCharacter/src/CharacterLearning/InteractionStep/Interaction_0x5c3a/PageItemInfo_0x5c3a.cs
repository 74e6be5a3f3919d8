/*
 * Builds the settings for five page items, keyed 0 to 4, as soon as the object is constructed.
 * Every entry uses the 缩放 show type and a 0.2 disappear duration. Keys 0 to 3 alternate between 右面
 * and 左面, starting with 右面, and key 4 uses 中间. Callers read the filled pageItemInfoDic.
 */
using System.Collections.Generic;
using PageItemSide = Hotfix.ChineseCharacter.CharacterLearning.PageItemSide;
using PageItemShowType = Hotfix.ChineseCharacter.CharacterLearning.PageItemShowType;
using PageItemInfo = Hotfix.ChineseCharacter.CharacterLearning.PageItemInfo;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c3a
{
    public class PageItemInfo_0x5c3a
    {
        //核心编辑配置区--------------------------------------s
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x5c3a()
        {
            SetPageItemInfo();
        }
        //配置区结束------------------------------------------e

        public void SetPageItemInfo()
        {
            // The constructor has already run this method, so calling it again on the same
            // instance makes the first Add throw ArgumentException, because key 0 already exists.
            PageItemInfo tempInfo = null;

            // Each entry gets a new PageItemInfo, so the stored values are separate objects even
            // though tempInfo is reused.
            tempInfo = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                disappearDuration = 0.2f,
            };
            pageItemInfoDic.Add(0, tempInfo);

            tempInfo =new PageItemInfo
             {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                disappearDuration = 0.2f,
            };
            pageItemInfoDic.Add(1, tempInfo);

            tempInfo =
            new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                disappearDuration = .2f,
            };
            pageItemInfoDic.Add(2, tempInfo);

            tempInfo =
            new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                disappearDuration = .2f,
            };
            pageItemInfoDic.Add(3, tempInfo);


            tempInfo =
            new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                disappearDuration = .2f,
            };
            pageItemInfoDic.Add(4, tempInfo);
        }

    }
}
