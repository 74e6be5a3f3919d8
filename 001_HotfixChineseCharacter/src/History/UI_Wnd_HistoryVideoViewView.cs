/*
 * Declares the history video window: the asset path of its prefab, the elements it finds by path,
 * and the mediator it creates with itself as the view component.
 */
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.History;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using PureMVC.Interfaces;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.History
{
    public class UI_Wnd_HistoryVideoViewView : WindowView
    {
        /// <summary>
        /// Asset bundle path of the window's prefab.
        /// </summary>
        public const string AB = "historystoryvideo.seg/prefab/ui_wnd_historyvideoview.prefab";

        public Button Back_Button { get; private set; }
        public Button Skip_Button { get; private set; }
        public GameObject Loading { get; private set; }
        public GameObject Xiaodida { get; private set; }
        public GameObject NoNetwork { get; private set; }
        public Button ShuaxinButton { get; private set; }
        public GameObject VideoCanvas { get; private set; }

        protected override void InitMediator()
        {
            // The mediator casts this view back to reach the properties below.
            UI_Wnd_HistoryVideoViewMediator viewMediator = new UI_Wnd_HistoryVideoViewMediator(this);
            PureMVCUtil.InitViewMediator(this, viewMediator);
        }

        /// <summary>
        /// Looks up each element by its path under the window root; the mediator relies on all of
        /// them existing.
        /// </summary>
        protected override void InitFinder()
        {
            this.Back_Button = FindObject("SafeArea2/BackButton", transform).GetComponent<Button>();
            this.Skip_Button = FindObject("SafeArea1/SkipButton", transform).GetComponent<Button>();
            this.Loading = FindObject("Loading", transform);
            this.Xiaodida = FindObject("Loading/小滴答", transform);
            this.NoNetwork = FindObject("NoNetwork", transform);
            this.ShuaxinButton = FindObject("NoNetwork/刷新", transform).GetComponent<Button>();
            this.VideoCanvas = FindObject("VideoCanvas", transform);
        }
    }
}
