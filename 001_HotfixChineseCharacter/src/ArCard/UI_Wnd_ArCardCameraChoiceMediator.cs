/*
 * Camera picker window. After an async prefab load it builds one toggle item per rear-facing
 * webcam, preselects a camera and sizes the scroll content to the items. Toggle clicks only move
 * the highlight. Confirm, close and escape hide the window, then either store the new camera index
 * and send arcardcmds_change_camera or send arcardcmds_unpause_scan. Showing the window sends
 * arcardcmds_pause_scan, so each close path ends that pause one way or the other.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;
using XPI;
using UnityEngine.UI;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.ArCard
{
    public class UI_Wnd_ArCardCameraChoiceMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_ArCardCameraChoiceMediator";
        private readonly UI_Wnd_ArCardCameraChoiceView _view;
        private ArCardCommonProxy _arCardCommonProxy;
        private SetToggleItemWidget _lastItem;
        private List<SetToggleItemWidget> _itemList = new List<SetToggleItemWidget>();
        /// <summary>
        /// Device index of the camera chosen when the list was built or last confirmed, and -1
        /// until one is chosen. It is compared with the highlighted item to decide whether the
        /// camera changed.
        /// </summary>
        private int _lastIndex = -1;
        /// <summary>
        /// Set only at the end of CreateCameraItem. Until then toggle and confirm clicks are
        /// ignored, and close just hides the window and resumes scanning.
        /// </summary>
        private bool _isInit;

        public UI_Wnd_ArCardCameraChoiceMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_ArCardCameraChoiceView;
        }

        public override List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {
        }

        public override void OnInitData()
        {
            _arCardCommonProxy = AppCore.Facade.GetProxy<ArCardCommonProxy>(ArCardCommonProxy.NAME);
        }

        public override void OnInitWidget()
        {
            CreateCameraItem();
        }

        protected override void OnRegistered()
        {
            _view.Close_Button.onClick.AddListener(OnClickClose);
            _view.Confirm_Button.onClick.AddListener(OnClickConfirm);
        }

        protected override void OnRemoved()
        {
            _view.Close_Button.onClick.RemoveAllListeners();
            _view.Confirm_Button.onClick.RemoveAllListeners();

            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        public override void OnShowed()
        {
            base.OnShowed();
            SendNotification("arcardcmds_pause_scan");
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        private async void CreateCameraItem()
        {
            // Height starts at zero and CreateContent adds 98 per item, so three rear cameras give
            // 294.
            this._view.Content_RectTransform.sizeDelta = Vector2.zero;
            var res = await AppCore.Res.LoadAsync<GameObject>("arcard.seg/prefab/settoggleitem.prefab", Token, ReleasePolicy.SceneReleaseManual);
            // Stops if the mediator was destroyed during the load or the prefab failed to load. In
            // that case _isInit stays false.
            if (this.Destroyed || !res.IsLoaded)
                return;
            int idx = _arCardCommonProxy.GetCameraIndex();
            WebCamDevice[] cameraDeviceArray = WebCamTexture.devices;

            // A stored index past the device list is reset to -1, for example 5 with three
            // devices.
            if(idx >= cameraDeviceArray.Length)
            {
                idx = -1;
            }

            int cameraIndex_back = 1;

            for (int i = 0; i < cameraDeviceArray.Length; i++)
            {
                // Front-facing cameras get no item. Each item keeps its index in
                // WebCamTexture.devices, not its position in the list.
                if (!cameraDeviceArray[i].isFrontFacing)
                {
                    // Labels count rear cameras from 1. Devices [front, rear, rear] give labels 1
                    // and 2 for device indices 1 and 2.
                    var name = string.Format("后置 {0}", cameraIndex_back);
                    var item = CreateContent(name, i, res.Result);
                    _itemList.Add(item);
                    cameraIndex_back++;
                    // With idx at -1, the first rear camera is chosen and idx becomes its index,
                    // so later cameras no longer match. Otherwise only the camera whose index
                    // equals the stored one is chosen.
                    if (idx == -1 || idx == i)
                    {
                        idx = i;
                        _lastIndex = i;
                        _lastItem = item;
                    }
                }
            }

            //note: 如果想要设置的默认项 中。 则默认选中；否则选中第一项；
            _lastItem?.SetCurrentState(true);

            if(_itemList.Count <= 4)
            {
                this._view.Scroll_View_ScrollRect.vertical = false;
            }

            _isInit = true;
        }

        private SetToggleItemWidget CreateContent(string cName, int index , GameObject itemPrefab)
        {
            var content = GameObject.Instantiate(itemPrefab, this._view.Content.transform);
            var item = this.AddWidget<SetToggleItemWidget>(content.transform);
            item.InitItem(cName, index, OnClickTogItem);
            this._view.Content_RectTransform.sizeDelta += new Vector2(0, 98.0f);
            return item;
        }

        private void OnClickTogItem(SetToggleItemWidget item)
        {
            if (!_isInit)
                return;
            if (item == _lastItem)
                return;

            // Only moves the highlight; nothing is stored until confirm or close.
            _lastItem?.SetCurrentState(false);
            item.SetCurrentState(true);
            _lastItem = item;
        }

        private void OnClickConfirm()
        {
            if (!_isInit)
                return;

            HideView();

            // Saves only when an item is highlighted and its index differs from _lastIndex. For
            // example, with 1 stored and 2 highlighted, it saves 2 and sends
            // arcardcmds_change_camera; otherwise scanning just resumes.
            if (_lastItem != null && _lastIndex != _lastItem.Index)
            {
                XPI.Log.Info("当前选中相机: " + _lastItem.Index);
                _arCardCommonProxy.SetCameraIndex(_lastItem.Index);
                _lastIndex = _lastItem.Index;
                SendNotification("arcardcmds_change_camera");
            }
            else
            {
                //恢复
                SendNotification("arcardcmds_unpause_scan");
            }
        }

        private void OnClickClose()
        {
            // Before the list is built there is nothing to save, so the window hides and scanning
            // resumes.
            if (!_isInit)
            {
                this.HideView();
                SendNotification("arcardcmds_unpause_scan");
                return;
            }

            HideView();
            // Runs the same save-or-resume step as OnClickConfirm, so closing also applies a
            // changed highlight.
            if (_lastItem != null && _lastIndex != _lastItem.Index)
            {
                XPI.Log.Info("当前选中相机: " + _lastItem.Index);
                _arCardCommonProxy.SetCameraIndex(_lastItem.Index);
                _lastIndex = _lastItem.Index;
                SendNotification("arcardcmds_change_camera");
            }
            else
            {
                //恢复
                SendNotification("arcardcmds_unpause_scan");
            }
        }

        private void HideView()
        {
            AppCore.UI.Hide(Main.UIs.WndArCardCameraChoice);

            // Unregistering here as well as in OnRemoved takes the handler off once the window is
            // hidden. OnShowed registers it again on the next show.
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        private bool OnPressEscape()
        {
            this.OnClickClose();
            return true;
        }
    }
}
