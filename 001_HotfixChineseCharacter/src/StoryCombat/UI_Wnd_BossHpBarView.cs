/*
 * Binds the boss health bar prefab. InitMediator creates the mediator that animates the bar.
 * InitFinder resolves four nested objects by hierarchy path and caches their RectTransform and,
 * below the root, Image components. The nesting runs root, background, mask, then strip. The
 * mediator positions the root, sizes the background, mask and strip, and slides the strip inside
 * the mask.
 */
using UnityEngine;
using UnityEngine.UI;
using XPI;
using PureMVC.Core;
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace Hotfix.ChineseCharacter.StoryCombat
{
    public class UI_Wnd_BossHpBarView : WindowView
    {
        /// <summary>
        /// Asset path of the boss health bar window prefab.
        /// </summary>
        public const string AB = "storycombatbase.seg/prefab/ui_wnd_bosshpbar.prefab";
        public GameObject Di_ren_xue_tiao_di_ban_zong_ti_wei_zhi { get; private set; }
        public RectTransform Di_ren_xue_tiao_di_ban_zong_ti_wei_zhi_RectTransform { get; private set; }
        public GameObject Di_ren_xue_tiao_di_ban { get; private set; }
        public Image Di_ren_xue_tiao_di_ban_Image { get; private set; }
        public RectTransform Di_ren_xue_tiao_di_ban_RectTransform { get; private set; }
        public GameObject Xue_tiao_zhe_zhao { get; private set; }
        public Image Xue_tiao_zhe_zhao_Image { get; private set; }
        public RectTransform Xue_tiao_zhe_zhao_RectTransform { get; private set; }
        public GameObject Xue_tiao { get; private set; }
        public Image Xue_tiao_Image { get; private set; }
        public RectTransform Xue_tiao_RectTransform { get; private set; }

        protected override void InitMediator()
        {
           var mediator = new UI_Wnd_BossHpBarMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        /// <summary>
        /// Each path extends the one before it, so renaming a node in the prefab breaks its own
        /// lookup and every lookup beneath it. Each GetComponent assumes the node carries that
        /// component.
        /// </summary>
        protected override void InitFinder()
        {
            Di_ren_xue_tiao_di_ban_zong_ti_wei_zhi = BaseView.FindObject("敌人血条底板总体位置", transform);
            Di_ren_xue_tiao_di_ban_zong_ti_wei_zhi_RectTransform = Di_ren_xue_tiao_di_ban_zong_ti_wei_zhi.GetComponent<RectTransform>();
            Di_ren_xue_tiao_di_ban = BaseView.FindObject("敌人血条底板总体位置/敌人血条底板", transform);
            Di_ren_xue_tiao_di_ban_Image = Di_ren_xue_tiao_di_ban.GetComponent<Image>();
            Di_ren_xue_tiao_di_ban_RectTransform = Di_ren_xue_tiao_di_ban.GetComponent<RectTransform>();
            Xue_tiao_zhe_zhao = BaseView.FindObject("敌人血条底板总体位置/敌人血条底板/血条遮罩", transform);
            Xue_tiao_zhe_zhao_Image = Xue_tiao_zhe_zhao.GetComponent<Image>();
            Xue_tiao_zhe_zhao_RectTransform = Xue_tiao_zhe_zhao.GetComponent<RectTransform>();
            Xue_tiao = BaseView.FindObject("敌人血条底板总体位置/敌人血条底板/血条遮罩/血条", transform);
            Xue_tiao_Image = Xue_tiao.GetComponent<Image>();
            Xue_tiao_RectTransform = Xue_tiao.GetComponent<RectTransform>();
        }
    }
}
