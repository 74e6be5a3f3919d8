/*
 * A content item for Chinese history entries. It keeps the ChineseHistoryData handed in by its
 * caller, sends that data with the detail-panel notification on click, and on main content shows
 * the entry's child count.
 */
using System;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArMainContentItemChineseHistory : ArMainContentItemLocalData
    {
        private ChineseHistoryData _data;

        /// <summary>
        /// Must be called before a click or LoadContentItem, since both read _data.
        /// </summary>
        public void SetChineseHistoryData(ChineseHistoryData chineseHistoryData)
        {
            _data = chineseHistoryData;
        }

        protected override void OnClickAction()
        {
            Facade.SendNotification("armainpanelcmds_show_chinese_history_detail_panel", _data);
        }

        public override async UniTask LoadContentItem()
        {
            await base.LoadContentItem();
            if (isMainContent)
            {
                // The child count is formatted into the label with a one-character suffix, and the
                // label is then made visible.
                BaseView.FindObject("集数/Text (TMP)", transform).GetComponent<TMP_Text>().text = string.Format("{0}集", _data.childCount);
                BaseView.FindObject("集数", transform).SetActive(true);
            }
        }

        /// <summary>
        /// Empty override, so the base class release is skipped for this item.
        /// </summary>
        protected override void ReleaseAssets()
        {
        }

        protected ArMainContentItemChineseHistory(UnityEngine.Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
