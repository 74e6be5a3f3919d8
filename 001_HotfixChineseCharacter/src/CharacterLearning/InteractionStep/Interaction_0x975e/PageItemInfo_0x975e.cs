namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x975e
{
    public class PageItemInfo_0x975e
    {
        public System.Collections.Generic.Dictionary<int, PageItemInfo> pageItemInfoDic = new System.Collections.Generic.Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x975e()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo info = null;
            info = new PageItemInfo() { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.1f };
            pageItemInfoDic.Add(0, info);
            info = new PageItemInfo() { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.15f };
            pageItemInfoDic.Add(1, info);
            info = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.28f };
            pageItemInfoDic.Add(2, info);
            info = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.2f };
            pageItemInfoDic.Add(3, info);
            info = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.3f };
            pageItemInfoDic.Add(4, info);
            info = new PageItemInfo() { side = PageItemSide.无, showType = PageItemShowType.缩放, showDelay = 0.3f ,disappearDuration = 0.2f ,disappearTweenEase = DG.Tweening.Ease.Linear};
            pageItemInfoDic.Add(5, info);
        }
    }
}
