/*
 * Owns the subtitle bubbles for the wardrobe and routes show and hide requests to them. Init runs
 * once: it creates the list, loads the bubble prefab synchronously and instantiates one item.
 * ShowToolPop always reuses that single item, so a new tool's name replaces the bubble's content.
 * HidePop and HideAllPop forward hide requests to the items.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 装备名称多字幕脚本 本体
    /// </summary>
    public class HlWardrobeSubTitleMainWidget : HlSubTitleMainBaseWidget
    {
        private List<HlWardrobeSubTitleItemWidget> _subtitleItemWidgets;
        private GameObject _subtitleItemPrefab;

        protected HlWardrobeSubTitleMainWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            this.gameObject.name = "字幕物体存放区";
        }

        protected override void Init()
        {
            // The list is created before the prefab load, so if the load fails, later calls do not
            // retry it.
            if (_subtitleItemWidgets == null)
            {
                _subtitleItemWidgets = new List<HlWardrobeSubTitleItemWidget>();
                var result = AppCore.Res.Load<GameObject>("homeland.seg/prefab/ui_subtitle.prefab");
                if (result == null)
                {
                    return;
                }
                
                _subtitleItemPrefab = result.Result;
                _subtitleItemWidgets.Add(AddWidget<HlWardrobeSubTitleItemWidget>(Object.Instantiate(_subtitleItemPrefab, this.transform).transform));
            }
        }

        /// <summary>
        /// 获取物体
        /// </summary>
        /// <returns></returns>
        private HlWardrobeSubTitleItemWidget GetItem()
        {
            // Always returns the single item made in Init.
            return _subtitleItemWidgets[0];
        }

        /// <summary>
        /// 通知显示 气泡框
        /// </summary>
        /// <param name="toolName"> 道具名称 </param>
        /// <param name="pos"> 显示 气泡框 的坐标 </param>
        /// <param name="isAutoHidePop"> 是否自动消失 </param>
        public void ShowToolPop(string toolName, Vector3 pos, bool isAutoHidePop = true, bool isRotate = false)
        {
            Init();
            // Returns without change when the item's toolName already equals the requested name.
            if (_subtitleItemWidgets.Exists(x => x.toolName == toolName))
                return;
            var itemWidget = GetItem();
            // The 1.6-second hide time is set before SetInfo, which may start the auto-hide.
            itemWidget.SettAutoHideTime(1.6f);
            itemWidget.SetInfo(toolName, pos, isAutoHidePop, isRotate);
        }

        public override void HidePop(string toolName)
        {
            if (_subtitleItemWidgets == null)
                return;
            for (int i = 0; i < _subtitleItemWidgets.Count; i++)
            {
                var item = _subtitleItemWidgets[i];
                // Matches on the display name, not the tool name, and hides only the first match.
                if (item != null && item.toolShowName == toolName)
                {
                    item.SetHideState();
                    break;
                }
            }
        }

        public override void HideAllPop()
        {
            if (_subtitleItemWidgets == null)
                return;
            for (int i = 0; i < _subtitleItemWidgets.Count; i++)
                _subtitleItemWidgets[i]?.SetHideState();
        }
    }
}
