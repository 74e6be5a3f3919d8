/*
 * Builds the show and hide timing table for the page items of the 0x722a step, keyed by
 * PageItemName values cast to int. The constructor fills it, so every new instance holds nine
 * entries. All entries share no side, scale show type, 0.3 s show duration and 0.1 s disappear
 * duration; only showDelay differs between items.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x722a
{
    public class PageItemInfo_0x722a
    {
        /// <summary>
        /// Filled once by the constructor; a caller passes it on as a whole rather than reading
        /// single entries here.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        public PageItemInfo_0x722a()
        {
            SetPageItemInfo();
        }
        /// <summary>
        /// Dictionary.Add throws ArgumentException on a duplicate key, so a second call on the same
        /// instance fails at the first entry.
        /// </summary>
        public void SetPageItemInfo()
        {
            // Reused for each entry, but every entry gets a fresh object, so no two keys share one
            // instance.
            PageItemInfo pageItemInfo = null;
            //ClickStarHeadCtr   底见
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.7f,
                showDuration = 0.3f,
                disappearDuration = 0.1f,
            };
            // Delay 0.7 s; the delays run from 0.2 s to 0.8 s, so items appear in stages rather
            // than all at once.
            pageItemInfoDic.Add((int)PageItemName.Tex_0x722a_dijian, pageItemInfo);
            
            //ClickCoinBag  布纹袋
            pageItemInfo = new PageItemInfo()
            {
                side =PageItemSide.无 ,
                showType = PageItemShowType.缩放,
                showDelay =0.7f ,
                showDuration = 0.3f,
                disappearDuration = 0.1f,
            };
            pageItemInfoDic.Add((int)PageItemName.Tex_0x722a_buwendai, pageItemInfo);
            
            //ClickBlueHat     小蓝帽
            pageItemInfo = new PageItemInfo()
            {
                side =PageItemSide.无 ,
                showType = PageItemShowType.缩放,
                showDelay = 0.6f,
                showDuration = 0.3f,
                disappearDuration =0.1f,
            };
            // Delay 0.6 s, between the two 0.7 s entries above and the 0.4 s one below.
            pageItemInfoDic.Add((int)PageItemName.Tex_0x722a_xiaolantao , pageItemInfo);
            
            //ClickYellowCoat  小丸子外套
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType =PageItemShowType.缩放 ,
                showDelay =0.4f ,
                showDuration = 0.3f,
                disappearDuration = 0.1f,
            };
            // Delay 0.4 s, so this item starts before the 0.6 and 0.7 s items.
            pageItemInfoDic.Add((int)PageItemName.Tex_0x722a_xiaowanzitiao, pageItemInfo);
            
            //ClickBlackCoat   Luke外套
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
                showDuration = 0.3f,
                disappearDuration = 0.1f,
            };
            // Delay 0.2 s, the earliest, shared with the next entry so both start together.
            pageItemInfoDic.Add((int)PageItemName.Tex_0x722a_luketaotao, pageItemInfo);
            
            //ClickPurpleSchool  紫色书包
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
                showDuration = 0.3f,
                disappearDuration = 0.1f,
            };
            // Same 0.2 s delay as the previous entry.
            pageItemInfoDic.Add((int)PageItemName.Tex_0x722a_zhumaodai, pageItemInfo);
            
            //Btn_PageItem_32     帐篷
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.8f,
                showDuration = 0.3f,
                disappearDuration = 0.1f,
            };
            // The three Btn_PageItem entries share the latest delay, 0.8 s, so they start together
            // after every Tex_0x722a item.
            pageItemInfoDic.Add((int)PageItemName.Btn_PageItem_32, pageItemInfo);
            //Btn_PageItem_33     手机
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.8f,
                showDuration = 0.3f,
                disappearDuration = 0.1f,
            };
            pageItemInfoDic.Add((int)PageItemName.Btn_PageItem_33, pageItemInfo);
            //Btn_PageItem_34     剪刀
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.8f,
                showDuration = 0.3f,
                disappearDuration = 0.1f,
            };
            // Last of the nine entries.
            pageItemInfoDic.Add((int)PageItemName.Btn_PageItem_34, pageItemInfo);
        }

    }

}
