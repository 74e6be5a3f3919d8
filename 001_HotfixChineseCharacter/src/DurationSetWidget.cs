/*
 * Lets a parent pick a study duration and a rest duration from two enhance scroll views in a
 * popup. Show reads the current values from ParentCenterProxy, fills the item labels once, and
 * centers each view on the matching item. Save reads the centered items, writes them back to the
 * proxy and sends a notification only when either value changed, then hides the popup. Show must
 * run before Save, because Show fetches the proxy. When the back button is enabled, Show registers
 * an escape handler that acts like Close, and Hide and OnDispose remove it.
 */
using XPI;
using static XPI.Aud;
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using Babybus.Evo.RemoteControl;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class DurationSetWidget : BaseWidget
    {

        #region Generate Code
        public const string AB = "_com#accountcenter/prefab/durationset.prefab";
        public GameObject Content { get; private set; }
        public GameObject RestContent { get; private set; }
        public GameObject Close { get; private set; }
        public Button Close_Button { get; private set; }
        public GameObject Save { get; private set; }
        public Button Save_Button { get; private set; }

        protected DurationSetWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Content = BaseView.FindObject("学习时长设置/选择时间/Content", transform);
            RestContent = BaseView.FindObject("休息时长设置/选择时间/Content", transform);
            Close = BaseView.FindObject("关闭", transform);
            Close_Button = Close.GetComponent<Button>();
            Save = BaseView.FindObject("保存", transform);
            Save_Button = Save.GetComponent<Button>();
        }

        #endregion
        private EnhanceScrollViewWidget _durationWidget;
        private EnhanceScrollViewWidget _pauseWidget;

        /// <summary>
        /// 是否初始化
        /// </summary>
        private bool _isInit;

        /// <summary>
        /// 学习时长
        /// </summary>
        private int _durationTime;
        /// <summary>
        /// 休息时长
        /// </summary>
        private int _pauseTime;
        
        private ParentCenterProxy _parentCenterProxy;


        protected override void Initialize()
        {
            base.Initialize();
            // Each picker is a scroll view widget attached under its own Content object.
            _durationWidget = this.AddWidget<EnhanceScrollViewWidget>(Content.transform);
            _durationWidget.ManualInit(60);
            _pauseWidget = this.AddWidget<EnhanceScrollViewWidget>(RestContent.transform);
            _pauseWidget.ManualInit(60);
            Close_Button.onClick.AddListener(CloseBtnOnClick);
            Save_Button.onClick.AddListener(SaveBtnOnClick);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            Close_Button.onClick.RemoveAllListeners();
            Save_Button.onClick.RemoveAllListeners();

            // This covers disposal while the popup is still shown, when Hide has not yet removed
            // the handler.
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        #region 各种交互事件

        private void CloseBtnOnClick()
        {
            Hide();
        }

        private void SaveBtnOnClick()
        {
            int durationTime = _durationWidget.CurCenterItem.GetValue();
            int pattern = _pauseWidget.CurCenterItem.GetValue();
            // The comparison uses the values captured by Show, so pressing Save without moving
            // either picker sends no notification.
            if (_durationTime != durationTime || _pauseTime != pattern)
            {
                _parentCenterProxy.durationTime = durationTime;
                _parentCenterProxy.customRestTime = pattern;
                AppCore.Facade.SendNotification("parentcenterpagecmds_save_duration_set");
            }
            Hide();
        }

        private void Hide()
        {
            gameObject.SetActive(false);

            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        public void Show()
        {
            if (_parentCenterProxy == null)
            {
                _parentCenterProxy = AppCore.Facade.GetProxy<ParentCenterProxy>(nameof(ParentCenterProxy));
            }

            gameObject.SetActive(true);
            // These snapshots are what SaveBtnOnClick compares against.
            _durationTime = _parentCenterProxy.durationTime;
            _pauseTime = _parentCenterProxy.customRestTime;
            Init();
            RefreshTime(_durationTime, _pauseTime);

            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        private void Init()
        {
            // Labels are written only on the first Show, and later calls only re-center the views
            // on the stored values.
            if (_isInit)
            {
                return;
            }
            _isInit = true;
            // Writing at index 10 - i maps i = 10 to item 0 with 60 minutes and i = 0 to item 10
            // with 10 minutes, so items 0 to 10 read 60 down to 10 in steps of 5.
            for (int i = 10; i >= 0; i--)
            {
                var minutes = 5 * i + 10;
                if (_durationWidget.listEnhanceItems.Count > i)
                {
                    _durationWidget.listEnhanceItems[10 - i].Init(minutes, "分钟");
                }
            }
            _durationWidget.Init();
            for (int i = 0; i < 8; i++)
            {
                // Indexes above 3 wrap back by 4, so the values run 5, 10, 15, 20 twice. Written
                // at 7 - i, items 0 to 7 read 20, 15, 10, 5, 20, 15, 10, 5.
                int wrappedIndex = i;
                if (wrappedIndex > 3)
                {
                    wrappedIndex -= 4;
                }
                var value = 5 * wrappedIndex + 5;
                if (_pauseWidget.listEnhanceItems.Count > i)
                {
                    _pauseWidget.listEnhanceItems[7 - i].Init(value, "分钟");
                }
            }
            _pauseWidget.Init();
        }

        /// <summary>
        /// 初始化弹层数据
        /// </summary>
        private void RefreshTime(int dTime, int pTime)
        {
            // Find returns the first item with the stored value, so rest times match items 0 to 3,
            // and 10 minutes centers item 2. When no item matches, that view keeps its current
            // position.
            var durationItem = _durationWidget.listEnhanceItems.Find(x =>
            {
                return x.GetValue() == dTime;
            });
            if (durationItem != null)
            {
                _durationWidget.SetHorizontalTargetItemIndex(durationItem);
            }

            var pauseItem = _pauseWidget.listEnhanceItems.Find(x =>
            {
                return x.GetValue() == pTime;
            });
            if (pauseItem != null)
            {
                _pauseWidget.SetHorizontalTargetItemIndex(pauseItem);
            }
        }
        #endregion

        /// <summary>
        /// Escape behaves exactly like the close button and returns true to EscapeHandler.
        /// </summary>
        private bool OnPressEscape()
        {
            CloseBtnOnClick();
            return true;
        }
    }
}
