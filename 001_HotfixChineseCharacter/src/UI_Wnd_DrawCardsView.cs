/*
 * Holds the card-drawing window's scene references. InitFinder looks up the background, card list,
 * two character figures, a sprite effect and a highlight ring by their paths under the window's
 * transform. InitMediator builds the mediator around this view and registers it through
 * PureMVCUtil. The mediator receives this instance, so it can reach the references that InitFinder
 * sets.
 */
using System;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_DrawCardsView : WindowView
    {
        public const string AB = "settlement.seg/prefab/ui_wnd_drawcards.prefab";
        public GameObject Bg { get; private set; }
        public GameObject CardList { get; private set; }
        public RectTransform CardList_RectTransform { get; private set; }
        public GameObject DiDa { get; private set; }
        public GameObject DuoBaoBody { get; private set; }
        public GameObject SpriteLightEF { get; private set; }
        public RectTransform SpriteLightEF_RectTransform { get; private set; }
        public GameObject Guang_quan_ti_shi { get; private set; }
        /// <summary>
        /// Seconds without a click before the idle hint loop starts; the loop then repeats every
        /// 5 seconds.
        /// </summary>
        public float time = 5f;
        protected override void InitMediator()
        {
            UI_Wnd_DrawCardsMediator mediator = new UI_Wnd_DrawCardsMediator(this);
    PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            Bg = FindObject("_Bg", transform);
            CardList = FindObject("_cardList", transform);
            // The RectTransform is fetched once here, so code that uses the card list doesn't
            // repeat GetComponent.
            CardList_RectTransform = CardList.GetComponent<RectTransform>();
            DiDa = FindObject("角色/太一_NOani_0", transform);
            DuoBaoBody = FindObject("角色/汉字@新多宝_日常服_NOani_0", transform);
            SpriteLightEF = FindObject("精灵飞出效果_反馈", transform);
            SpriteLightEF_RectTransform = SpriteLightEF.GetComponent<RectTransform>();
            Guang_quan_ti_shi = FindObject("汉字训练光圈提示", transform);
        }
    }
}
