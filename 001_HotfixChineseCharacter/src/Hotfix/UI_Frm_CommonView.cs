/*
 * Holds the common window's prefab path, looks up its back button, coin bar, coin label, feedback
 * Animator and spend-effect holder, and builds the mediator that drives them. InitFinder must fill
 * these properties before the mediator uses them. Each lookup after CoinBar reads from an earlier
 * result, so their order matters.
 */
using System;
using UnityEngine;
using TMPro;
using DG.Tweening;
using App.Main;
using Object = UnityEngine.Object;

namespace Hotfix.VehicleWorld
{
    using Main = App;

    public class UI_Frm_CommonView : WindowView
    {
        #region PREFAB

        ///<summary>
        ///预设资源路径。
        ///</summary>
        public const string AB = "vehicleworld/prefab/ui_frm_common.prefab";

        #endregion

        #region EXPORT

        ///<summary>
        ///返回按钮。
        ///</summary>
        public GameObject Back { get; private set; }

        ///<summary>
        ///金币bar
        ///</summary>
        public GameObject CoinBar { get; private set; }

        public RectTransform CoinBarTrans { get; private set; }

        ///<summary>
        ///金币显示
        ///</summary>
        public Transform CoinUI { get; private set; }

        public TextMeshProUGUI CoinCount { get; private set; }

        public Animator GetGoldAnim { get; private set; }

        /// <summary>
        /// The resting local Y of the coin label, captured once in InitFinder. Both coin jumps
        /// animate away from it and back to it.
        /// </summary>
        public float CoinCountOriYValue { get; private set; }

        public GameObject CoinSpendEffect { get; private set; }

        #endregion

        #region MEDIATOR

        protected override void InitMediator()
        {
            //------------------------------------------------------------获取UI对象的初始化
            var mediator = new UI_Frm_CommonMediator(this);
            // Pairs this view with the mediator built from it.
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        #endregion

        #region FINDER

        protected override void InitFinder()
        {
            Back = FindObject("Back", transform);
            CoinBar = FindObject("CoinBar", transform);
            CoinBarTrans = CoinBar.transform.GetComponent<RectTransform>();
            CoinUI = FindObject("BarImage/Image", CoinBarTrans.transform).transform;
            // The Animator sits on the coin image's parent, not on the image itself.
            GetGoldAnim = CoinUI.parent.GetComponent<Animator>();
            CoinCount = FindObject("CoinCount", CoinBar.transform).GetComponent<TextMeshProUGUI>();
            CoinCountOriYValue = CoinCount.transform.localPosition.y;
            CoinSpendEffect = FindObject("CoinSpendEffect", transform);
        }

        #endregion
    }
}
