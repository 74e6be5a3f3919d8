/*
 * Shows one master switch for the after-class settings, tied to three luc flags: History, Poem and
 * Reading. The switch reads as on when any flag is on. Toggling it writes its state to all three
 * flags, refreshes the switch and saves the config.
 */
using Babybus.Evo.Gestures;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.ParentCenter
{
    public class AfterClassWidget : SetItemBaseWidget
    {
        public GameObject AllSwitch { get; private set; }

        private SwitchButtonWidget _allButton;

        protected AfterClassWidget(Transform trans) : base(trans) { }

        protected override void Initialize()
        {
            base.Initialize();
            // AllSwitch must already be found by InitFinder when this runs, or AllSwitch.transform
            // throws.
            _allButton = this.AddWidget<SwitchButtonWidget>(AllSwitch.transform);
        
            _allButton.Init(IsAllOpen(), true, true, OnClickAllButton);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            AllSwitch = BaseView.FindObject("全部开启/SwitchButton", transform);
        }

        /// <summary>
        /// Returns true when at least one of the three flags is on, so the switch shows off only
        /// when all three are off.
        /// </summary>
        private bool IsAllOpen()
        {
            if (luc.HistorySwitch || luc.PoemSwitch || luc.ReadingSwitch){
                return true;
            }

            return false;

        }

        private void OnClickAllButton(bool isOpen)
        {
            luc.HistorySwitch = isOpen;
            luc.PoemSwitch = isOpen;
            luc.ReadingSwitch = isOpen;
            Refresh();
            SaveConfig();
        }

        protected override void Refresh()
        {
            base.Refresh();
            RefreshItem();
        }

        private void RefreshItem()
        {
            _allButton.Reset(IsAllOpen());
        }
    }
}
