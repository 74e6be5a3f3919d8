/*
 * Builds the page item layout for this interaction as seven entries keyed 0 to 6. Every entry uses
 * the 缩放 show type with a 0.2 s delay and a 0.3 s duration, and the entries differ only in side.
 * The constructor fills the dictionary, so a new instance is ready to be sent along with the
 * widget's page items, as the 0x65e5 block does with its own class.
 */
using System.Collections.Generic;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.CharacterLearning;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x65e6
{

    public class PageItemInfo_0x65e6
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();


        public PageItemInfo_0x65e6()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Sides run 左面, 右面, 左面, then 右面 for keys 3 to 5 and 左面 for key 6. Dictionary.Add throws on
        /// a key that already exists, so calling this again on the same instance fails at key 0.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo info = null;
            info = new PageItemInfo();
            info.side = PageItemSide.左面;
            info.showType = PageItemShowType.缩放;
            info.showDelay = 0.2f;
            info.showDuration = 0.3f;
            pageItemInfoDic.Add(0, info);
            info = new PageItemInfo();
            info.side = PageItemSide.右面;
            info.showType = PageItemShowType.缩放;
            info.showDelay = 0.2f;
            info.showDuration = 0.3f;
            pageItemInfoDic.Add(1, info);
            info = new PageItemInfo();
            info.side = PageItemSide.左面;
            info.showType = PageItemShowType.缩放;
            info.showDelay = 0.2f;
            info.showDuration = 0.3f;
            pageItemInfoDic.Add(2, info);
            info = new PageItemInfo();
            info.side = PageItemSide.右面;
            info.showType = PageItemShowType.缩放;
            info.showDelay = 0.2f;
            info.showDuration = 0.3f;
            pageItemInfoDic.Add(3, info);
            info = new PageItemInfo();
            info.side = PageItemSide.右面;
            info.showType = PageItemShowType.缩放;
            info.showDelay = 0.2f;
            info.showDuration = 0.3f;
            pageItemInfoDic.Add(4, info);
            info = new PageItemInfo();
            info.side = PageItemSide.右面;
            info.showType = PageItemShowType.缩放;
            info.showDelay = 0.2f;
            info.showDuration = 0.3f;
            pageItemInfoDic.Add(5, info);
            info = new PageItemInfo();
            info.side = PageItemSide.左面;
            info.showType = PageItemShowType.缩放;
            info.showDelay = 0.2f;
            info.showDuration = 0.3f;
            pageItemInfoDic.Add(6, info);
        }

    }
}
