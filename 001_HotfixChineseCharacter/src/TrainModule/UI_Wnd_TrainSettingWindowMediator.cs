/*
 * Mediator for the train setting window, where a RoomWordRange is chosen with toggles. The window
 * is hidden at registration and shown on SHOW_SETTING_PANEL. A toggle click writes the new range
 * straight into the stored train data, and Hide saves through StorageTrainDataProxy only if such a
 * click happened. On TV it creates its own remote-control manifest under NAME, with the toggles in
 * group 0 and the confirm button in group 1. That manifest is removed when the window hides, and
 * also on dispose if the window is still visible.
 */
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Hotfix.ChineseCharacter.TrainModule
{
    public class UI_Wnd_TrainSettingWindowMediator : ViewMediator
    {
        public const string NAME = nameof(UI_Wnd_TrainSettingWindowMediator);
        private readonly UI_Wnd_TrainSettingWindowView _view;

        private TrainModuleProxy _moduleProxy;
        private StorageTrainDataProxy _trainDataProxy;
        private TrainRangeToggleWidget[] _rangeToggles;
        private Sprite _selectedCircleSprite;
        private bool _isShowTip;
        /// <summary>
        /// Set by any toggle click, even on the already selected range, and cleared after the save
        /// in Hide.
        /// </summary>
        private bool _isChange;
        private StorageTrainData _trainData;
        /// <summary>
        /// Holds exactly the toggle objects added to the manifest, so UnBindTVButton removes the
        /// same set.
        /// </summary>
        private List<GameObject> _buttons = new List<GameObject>();
        public UI_Wnd_TrainSettingWindowMediator(object viewComponent) : base(UI_Wnd_TrainSettingWindowMediator.NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_TrainSettingWindowView;
        }
        
        public override List<string> ListenNotices()
        {
            return new List<string>
            {
                TrainModuleCmds.SHOW_SETTING_PANEL,
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            if (name == TrainModuleCmds.SHOW_SETTING_PANEL)
            {
                OnShowSettingPanel();
            }
        }

        public override void OnInitData()
        {
            _moduleProxy = AppCore.Facade.GetProxy<TrainModuleProxy>(TrainModuleProxy.NAME);
            _trainDataProxy = AppCore.Facade.GetProxy<StorageTrainDataProxy>(StorageTrainDataProxy.NAME);
            _trainData = _trainDataProxy.TrainData;
        }

        public override void OnInitWidget()
        {
            // One toggle per child of the 复习范围 node. Child i maps to (RoomWordRange)(i + 1),
            // except the last child, which maps to 所有已学字. For example, with four children,
            // children 0–2 get values 1–3 and child 3 gets 所有已学字.
            var root = _view.transform.Find("复习范围");
            _rangeToggles = new TrainRangeToggleWidget[root.childCount];
            for (int i = 0; i < root.childCount; i++)
            {
                this._rangeToggles[i] = this.AddWidget<TrainRangeToggleWidget>(root.GetChild(i));
                _rangeToggles[i].Init(i == root.childCount - 1 ? RoomWordRange.所有已学字 : (RoomWordRange)(i + 1),
                    OnClickRangeToggle);
            }
        }

        protected override void OnRegistered()
        {
            _isChange = false;
            _view.gameObject.SetActive(false);
            // Runs asynchronously; the toggles already exist because OnInitWidget built them.
            LoadSprite();
            // Shows the saved range as selected before the window is first opened.
            SelectRangeToggle(_trainData.roomRange);
            _view.Close_Button.onClick.AddListener(OnClickCloseButton);
            _view.Sure_Button.onClick.AddListener(OnClickSureButton);
        }

        protected override void OnRemoved()
        {
            _view.Close_Button.onClick.RemoveAllListeners();
            _view.Sure_Button.onClick.RemoveAllListeners();
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        /// <summary>
        /// After the sprite loads, every toggle gets the color built here together with the sprite
        /// as its selected style. Nothing changes if the mediator was destroyed meanwhile or the
        /// load returned null.
        /// </summary>
        private async void LoadSprite()
        {
            _selectedCircleSprite = null;
            Color32 color = new Color32(0x4f, 0xd6, 0x7f, 0xff);
            var res = await AppCore.Res.LoadAsync<Sprite>("_com/ui/dynamicload/绿点.png", Token);
            if (Destroyed || res == null)
                return;
            _selectedCircleSprite = res.Result;
            for (int i = 0; i < _rangeToggles.Length; i++)
            {
                _rangeToggles[i].SetSelectedStyle(color, _selectedCircleSprite);
            }
        }

        private void Hide()
        {
            _view.gameObject.SetActive(false);
            // Closing never reverts a change: edits were already written to _trainData when the
            // toggle was clicked, so this only decides whether to persist them.
            if (_isChange)
            {
                _trainDataProxy.Save();
                SendNotification(NativeLoginManagerCmds.CHECK_SEND_GAME_DATA);
                _isChange = false;
            }

            UnBindTVButton();
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        /// <summary>
        /// The toggle whose rangeType equals the argument is selected and all others are
        /// unselected; if none matches, all end up unselected.
        /// </summary>
        private void SelectRangeToggle(RoomWordRange rangeType)
        {
            for (int i = 0; i < _rangeToggles.Length; i++)
            {
                if (_rangeToggles[i].rangeType == rangeType)
                {
                    _rangeToggles[i].Select();
                }
                else
                {
                    _rangeToggles[i].Unselect();
                }
            }
        }

        private void OnShowSettingPanel()
        {
            // Moves the window after its siblings so it draws above them.
            _view.transform.SetAsLastSibling();
            _view.gameObject.SetActive(true);

            //上报
            AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendReviewModuleEntry(SharjahEventProxy.ReviewEnter.设置);

            // Binding runs before SetDefaulItem so the default item is already a button in the
            // manifest.
            BindTVButton();
            SetDefaulItem();
            
            // Registered on each show and unregistered in Hide and OnRemoved.
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        private void OnClickCloseButton()
        {
            if (!_moduleProxy.CanClick())
                return;
            Hide();
        }
        
        private void OnClickSureButton()
        {
            if (!_moduleProxy.CanClick())
                return;
            Hide();
        }

        private void OnClickRangeToggle(RoomWordRange rangeType)
        {
            if (!_moduleProxy.CanClick())
                return;
            
            SelectRangeToggle(rangeType);
            _trainData.roomRange = rangeType;
            _isChange = true;
        }
        
        /// <summary>
        /// Uses the same CanClick-gated close path and returns true even when the click is blocked.
        /// </summary>
        private bool OnPressEscape()
        {
            OnClickCloseButton();
            return true;
        }

        public override void OnPrepareDispose()
        {
            base.OnPrepareDispose(); 
            // Bindings exist only between show and hide, so they are removed only while the window
            // is active.
            if (_view.gameObject.activeSelf)
            {
                UnBindTVButton();
            }
        }
        
        private void BindTVButton()
        {
            if(!_moduleProxy.isTV) return;

            // On TV the close button is hidden, which leaves the confirm button as the way out.
            this._view.Close_Button.gameObject.SetActive(false);

            SendNotification(TVRemoteControllerCmds.ADD_MANIFEST,NAME);
            var manifest = RemoteControlManager.GetManifest<RemoteControlListManifest>(NAME);
            if (manifest != null)
            {
                manifest.isHideCursorWhenPressEnter = false;
            }
            // _buttons is rebuilt on each show from the current toggles.
            _buttons.Clear();
            for (var i = 0; i < _rangeToggles.Length; i++)
            {
                _buttons.Add(_rangeToggles[i].gameObject);
            }
            SendNotification(TVRemoteControllerCmds.ADD_BUTTONS,NAME,0,
                _buttons.ToArray());
            SendNotification(TVRemoteControllerCmds.SET_NAVIGATION_MODE,
                NAME,
                0,
                RemoteControlNavigation.Mode.Horizontal);
            
            SendNotification(TVRemoteControllerCmds.ADD_BUTTON, 
                NAME,
                1,
                _view.Sure_Button.gameObject);
        }

        private void SetDefaulItem()
        {
            if(!_moduleProxy.isTV) return;
            SendNotification(TVRemoteControllerCmds.SET_DEFAULT_ITEM,NAME,_view.Sure_Button.gameObject);
        }

        /// <summary>
        /// Removes the group 0 toggles, then the group 1 confirm button, then the manifest itself.
        /// </summary>
        private void UnBindTVButton()
        {
            if(!_moduleProxy.isTV) return;

            SendNotification(TVRemoteControllerCmds.REMOVE_BUTTONS,NAME,0,
                _buttons.ToArray());
            SendNotification(TVRemoteControllerCmds.REMOVE_BUTTON, 
                NAME, 
                1,
                _view.Sure_Button.gameObject);
            SendNotification(TVRemoteControllerCmds.REMOVE_MANIFEST,NAME);
        }
    }
}
