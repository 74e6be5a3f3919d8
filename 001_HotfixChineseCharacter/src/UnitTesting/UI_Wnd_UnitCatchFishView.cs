/*
 * Window view for the catch-fish unit test. AB holds the prefab path, InitFinder finds by name the
 * three child objects the mediator uses, and InitMediator creates UI_Wnd_UnitCatchFishMediator for
 * this view and hands it to PureMVCUtil.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UI_Wnd_UnitCatchFishView : WindowView
    {
        #region Constants

        public const string AB = "unittestingcatchfish.seg/prefab/ui_wnd_unitcatchfish.prefab";

        #endregion
        
        #region Member

        public GameObject InkfishJetEffect{
            get;
            private set;
        }=null;
        public  GameObject Erase
        {
            get;
            private set;
        }=null;

        public GameObject EndEffect
        {
            get;
            private set;
        } = null;
        #endregion

        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_UnitCatchFishMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        /// <summary>
        /// These properties stay null until this lookup runs, and the mediator's handlers and
        /// callbacks read them.
        /// </summary>
        protected override void InitFinder()
        {
            EndEffect = BaseView.FindObject("通用结算彩带01", transform);
            InkfishJetEffect = BaseView.FindObject("InkfishJetEffect", transform);
            Erase = BaseView.FindObject("Erase", transform);
        }
    }
}
