/*
 * Window view for the quiz board of the shooting-polo gift game. InitFinder resolves the board
 * under SafeArea and its four question sub-panels by hierarchy path relative to this window's
 * transform, and caches each sub-panel's Image. InitMediator creates
 * UI_Wnd_ShootPoloAnswerPanelMediator with this view and registers it through PureMVCUtil. The
 * mediator then toggles these sub-panels by scale and fills their text and pictures.
 */
using DG.Tweening;
using Babybus.Evo.Rope;
using Cysharp.Threading.Tasks;
using Random = UnityEngine.Random;
using UnityEngine;
using UnityEngine.UI;
using System;
using XPI;
using XPI.Impl;
using TMPro;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class UI_Wnd_ShootPoloAnswerPanelView : WindowView
    {
        public const string AB = "opengiftshootingpolo.seg/prefab/ui_wnd_shootpoloanswerpanel.prefab";

        public GameObject Da_ti_mian_ban { get; private set; }
        public GameObject Ting_yin_bian_zi { get; private set; }
        public Image Ting_yin_bian_zi_Image { get; private set; }
        public GameObject Ting_yin_tian_ci__ting_yin_zu_ci { get; private set; }
        public Image Ting_yin_tian_ci__ting_yin_zu_ci_Image { get; private set; }
        public GameObject Kan_tu_tian_ci { get; private set; }
        public Image Kan_tu_tian_ci_Image { get; private set; }
        public GameObject Xiang_xing_zi__kan_tu_shi_zi { get; private set; }
        public Image Xiang_xing_zi__kan_tu_shi_zi_Image { get; private set; }

        /// <summary>
        /// The mediator keeps this view as its view component and reads the panel properties below
        /// from it.
        /// </summary>
        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_ShootPoloAnswerPanelMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        /// <summary>
        /// Each sub-panel path must exist under the board. GetComponent is called on the found
        /// object at once, so a missing path would stop the remaining lookups.
        /// </summary>
        protected override void InitFinder()
        {
            Da_ti_mian_ban = FindObject("SafeArea/答题面板", transform);
            Ting_yin_bian_zi = FindObject("SafeArea/答题面板/听音辨字", transform);
            Ting_yin_bian_zi_Image = Ting_yin_bian_zi.GetComponent<Image>();
            Ting_yin_tian_ci__ting_yin_zu_ci = FindObject("SafeArea/答题面板/听音填词_听音组词", transform);
            Ting_yin_tian_ci__ting_yin_zu_ci_Image = Ting_yin_tian_ci__ting_yin_zu_ci.GetComponent<Image>();
            Kan_tu_tian_ci = FindObject("SafeArea/答题面板/看图填词", transform);
            Kan_tu_tian_ci_Image = Kan_tu_tian_ci.GetComponent<Image>();
            Xiang_xing_zi__kan_tu_shi_zi = FindObject("SafeArea/答题面板/象形字_看图识字", transform);
            Xiang_xing_zi__kan_tu_shi_zi_Image = Xiang_xing_zi__kan_tu_shi_zi.GetComponent<Image>();
        }
    }
}
