/*
 * Pools subtitle pop-ups for tools under one container. Init loads the pop-up prefab and creates
 * the first item once. ShowToolPop calls Init every time, can skip a tool that already has a
 * pop-up, and takes the first item not marked used, instantiating another from the prefab when all
 * are busy. HidePop hides the first pop-up whose shown name matches, and HideAllPop hides every
 * pooled item.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseSubTitleMainWidget : HlSubTitleMainBaseWidget
    {
        List<HlHouseSubTitleItemWidget> _subtitleItemWidgets;
        GameObject _subtitleItemPrefab;

        protected override void Init()
        {
            gameObject.name = "字幕提示栏存放";
            // The null check lets the setup run once. If the prefab fails to load, the list stays
            // empty, and later calls do not retry because the list now exists.
            if (_subtitleItemWidgets == null)
            {
                _subtitleItemWidgets = new List<HlHouseSubTitleItemWidget>();
                var spriteRes = AppCore.Res.Load<GameObject>("homeland.seg/prefab/道具浮想框.prefab");
                if (spriteRes == null || !spriteRes.IsLoaded)
                {
                    return;
                }

                _subtitleItemPrefab = spriteRes.Result;
                _subtitleItemWidgets.Add(this.AddWidget<HlHouseSubTitleItemWidget>(
                    Object.Instantiate(_subtitleItemPrefab, transform).transform));
            }
        }

        protected HlHouseSubTitleItemWidget GetItem()
        {
            // An item is picked only while isUsed is false, and SetInfo sets it back to true on
            // each use.
            for (int i = 0; i < _subtitleItemWidgets.Count; i++)
            {
                if (_subtitleItemWidgets[i].isUsed == false)
                {
                    return _subtitleItemWidgets[i];
                }
            }

            HlHouseSubTitleItemWidget item = this.AddWidget<HlHouseSubTitleItemWidget>(Object.Instantiate(_subtitleItemPrefab, transform).transform);
            _subtitleItemWidgets.Add(item);
            return item;
        }

        public void ShowToolPop(string toolName, Vector3 pos, bool isExcelName = true, bool isAutoHidePop = true, float waitTime = 1.5f, bool isRotate = false,bool isNeedExistsSame = true)
        {
            Init();
            //如果存在相同的道具字幕提示，不做处理
            if (isNeedExistsSame && _subtitleItemWidgets.Exists(x => x.toolName == toolName))
            {
                return;
            }
            var item = GetItem();
            item.SettAutoHideTime(waitTime);
            item.SetInfo(toolName, pos, isExcelName, isAutoHidePop, isRotate);
        }

        public override void HidePop(string toolName)
        {
            if (_subtitleItemWidgets == null)
            {
                return;
            }
            for (int i = 0; i < _subtitleItemWidgets.Count; i++)
            {
                var t = _subtitleItemWidgets[i];
                // This compares toolShowName, the displayed text, and not the key ShowToolPop
                // checks, so callers pass the shown name; only the first match is hidden.
                if (t != null && t.toolShowName == toolName)
                {
                    t.SetHideState();
                    return;
                }
            }
        }
        
        public override void HideAllPop()
        {
            if (_subtitleItemWidgets == null)
            {
                return;
            }
            for (int i = 0; i < _subtitleItemWidgets.Count; i++)
            {
                var t = _subtitleItemWidgets[i];
                t?.SetHideState();
            }
        }

        protected HlHouseSubTitleMainWidget(Transform transform) : base(transform)
        {
        }
    }
}
