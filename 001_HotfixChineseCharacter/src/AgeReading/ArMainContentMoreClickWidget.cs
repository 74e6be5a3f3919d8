/*
 * "More" button on the main page. A click stops voice audio and asks the common proxy to check the
 * network state, with ClickCallback as the continuation. That callback runs the configured click
 * callback if one is set. Otherwise it opens the detail panel with the area id, detail data and
 * area name stored by InitData.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.AgeReading
{
    /// <summary>
    /// 首页更多的点击属性
    /// </summary>
    public class ArMainContentMoreClickWidget : ArNormalClickBaseWidget
    {
        private string _moreAreaId;
        private AgeReadingMenuItemDetailData _detailData;
        private string _areaName;
        private RectTransform _rectTransform;

        /// <summary>
        /// These values are used only on the fallback path that opens the detail panel.
        /// </summary>
        public void InitData(string moreAreaId, AgeReadingMenuItemDetailData detailData, string areaName)
        {
            _moreAreaId = moreAreaId;
            _detailData = detailData;
            _areaName = areaName;
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// The network check comes before any navigation, and ClickCallback is passed as its
        /// continuation.
        /// </summary>
        protected override void OnClickAction(PointerEventData data)
        {
            Audio.Voice.StopAll();
            AppCore.Facade.GetProxy<AgeReadingCommonProxy>("AgeReadingCommonProxy").CheckNetState(ClickCallback);
        }

        void ClickCallback()
        {
            // With no click callback set, it falls back to opening the detail panel with the values
            // from InitData, so InitData must run before a click.
            if (_clickCallback == null)
            {
                AppCore.Facade.SendNotification("armainpanelcmds_show_detail_panel",
                    _moreAreaId, _detailData, _areaName);
                return;
            }

            _clickCallback.Invoke();
        }

        protected ArMainContentMoreClickWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _rectTransform = transform.GetComponent<RectTransform>();
        }
    }
}
