/*
 * Drives a year picker overlay. Initialize creates the scroll widget once. Each Show fills the
 * first twelve items with years counting down from now, centres the given year and activates the
 * picker. Clicking the mask takes the centred year, passes it to the callback unless it lies in
 * the future, and hides the picker in both cases.
 */
using Babybus.Evo.ScriptEngine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class BirthChooseWidget : BaseWidget
    {
        public Button Mask_Button { get; private set; }
        public GameObject YearContentObj { get; private set; }
        public GameObject MonthContentObj { get; private set; }

        private EnhanceScrollViewWidget _yearScroll;

        /// <summary>
        /// Receives the confirmed year from OnClickMaskBtn. It is not called when the year is
        /// rejected.
        /// </summary>
        private Action<int> _confirmCallback;

        protected BirthChooseWidget(Transform trans) : base(trans)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            Mask_Button = transform.GetComponent<Button>();
            YearContentObj = BaseView.FindObject("生日选择/Year/EnhanceScrollView", transform);
            MonthContentObj = BaseView.FindObject("生日选择/Month/EnhanceScrollView", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();
            _yearScroll = AddWidget<EnhanceScrollViewWidget>(YearContentObj.transform);
            _yearScroll.ManualInit(60);
            Mask_Button.onClick.AddListener(OnClickMaskBtn);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            Mask_Button.onClick.RemoveAllListeners();
        }

        public void SetCallback(Action<int> callback)
        {
            _confirmCallback = callback;
        }

        public void Show(int year)
        {
            // Filling the items comes before RefreshBirth, because the lookup matches on the
            // values written here.
            Init();
            RefreshBirth(year);
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        private void Init()
        {
            var n = ChineseCharacterUtility.GetCurrentTime();
            // Item i gets the current year minus i. For current year Y, item 0 is Y and item 11 is
            // Y-11. If the list has fewer items, the extra years are skipped; if it has more, the
            // rest keep their old values.
            for (int i = 0; i < 12; i++)
            {
                if (_yearScroll.listEnhanceItems.Count > i)
                {
                    _yearScroll.listEnhanceItems[i].Init(n.Year - i, "年");
                }
            }
            _yearScroll.Init();
        }

        private void RefreshBirth(int year)
        {
            // Find returns null when the year is not among the items, for example one older than
            // the listed years. The scroll then keeps its current position.
            var yearItem =
                _yearScroll.listEnhanceItems.Find(x => x.GetValue() == year);
            if (yearItem != null)
            {
                _yearScroll.SetHorizontalTargetItemIndex(yearItem);
            }
        }

        private void OnClickMaskBtn()
        {
            // Whichever item sits in the centre counts as the selection.
            var year = _yearScroll.CurCenterItem.GetValue();
            if (IsOverDate(year))
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", "所选日期超过当前日期，请重新选择");
            }
            else
            {
                _confirmCallback?.Invoke(year);
            }
            // Hides in both branches, so the picker closes even after the toast.
            gameObject.SetActive(false);
        }

        private bool IsOverDate(int year)
        {
            var n = ChineseCharacterUtility.GetCurrentTime();
            // Only years strictly after the current one are rejected. The current year itself is
            // accepted.
            if (year > n.Year)
            {
                return true;
            }
            return false;
        }
    }
}
