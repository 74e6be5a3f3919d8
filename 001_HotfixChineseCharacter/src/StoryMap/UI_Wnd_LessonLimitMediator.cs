/*
 * Mediator for a window where the learning speed is chosen. It adds one item widget per child of
 * "选项", highlights the speed read from GameProxy when shown, and on TV builds remote-control
 * navigation over the items and the sure button. Clicking an item only records a pending speed.
 * Hide, reached from either button or from escape, closes the window and saves a changed speed to
 * the proxy and the server. It then either asks the story map to refresh or closes the
 * learned-limit window and auto-triggers a checkpoint. A single timestamp debounces all clicks by
 * 0.3 seconds.
 */
using Babybus.Evo.RemoteControl;
using Babybus.Uno;
using Hotfix.ChineseCharacter.Main;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class UI_Wnd_LessonLimitMediator : ViewMediator
    {
        public const string NAME = nameof(UI_Wnd_LessonLimitMediator);
        private readonly UI_Wnd_LessonLimitView _view;
        private StorageBabyInfoProxy _babyInfoProxy;
        private LessonLimitItemWidget[] _items;
        private Sprite _selectedCircleSprite;
        private GameProxy _gameProxy;
        /// <summary>
        /// Set by any item click, even one that picks the speed already stored; Hide also compares
        /// values before saving.
        /// </summary>
        private bool _isChange;
        /// <summary>
        /// Shared by the close, sure and item clicks, so any click within 0.3 seconds of another
        /// accepted click is ignored.
        /// </summary>
        private float _clickButtonTime;
        /// <summary>
        /// Pending selection: loaded from GameProxy.GetLearnSpeed on each show and overwritten by
        /// item clicks.
        /// </summary>
        private int _currentSpeed;
        /// <summary>
        /// Lesson id from the view's data, used by CheckIsLimit when deciding what happens after a
        /// speed change.
        /// </summary>
        private int _lessonId;

        public UI_Wnd_LessonLimitMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_LessonLimitView;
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
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _babyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");
        }

        public override void OnInitWidget()
        {
            // The item count equals the child count of "选项", and each item gets its child index
            // and the shared click callback.
            var options =_view.transform.Find("选项");
            _items = new LessonLimitItemWidget[options.childCount];

            for (int i = 0; i < options.childCount; i++)
            {
                _items[i] = AddWidget<LessonLimitItemWidget>(options.GetChild(i));
                _items[i].Init(i, OnClickItem);
            }
        }

        protected override void OnRegistered()
        {
            LoadSprite();
            _view.Close_Button.onClick.AddListener(OnClickCloseButton);
            _view.Sure_Button.onClick.AddListener(OnClickSureButton);
        }

        protected override void OnRemoved()
        {
            _view.Close_Button.onClick.RemoveAllListeners();
            _view.Sure_Button.onClick.RemoveAllListeners();
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        /// <summary>
        /// Loads the green dot sprite and applies it, with a fixed green colour, as the selected
        /// style of every item. It uses _items after the await, so OnInitWidget must have filled
        /// the array by then.
        /// </summary>
        private async void LoadSprite()
        {
            var color = new Color32(79, 214, 127, 255);
            var selected = await AppCore.Res.LoadAsync<Sprite>("_com/ui/dynamicload/绿点.png", Token);
            // Stops when the mediator was destroyed during the load or no result came back.
            if (Destroyed)
                return;
            if (selected == null)
                return;
            _selectedCircleSprite = selected.Result;
            for (var i = 0; i < _items.Length; i++)
            {
                _items[i].SetSelectedStyle(color, _selectedCircleSprite);
            }
        }

        /// <summary>
        /// Selects each item whose speed equals the argument and unselects the rest; if none match,
        /// all end up unselected.
        /// </summary>
        private void SelectSpeedItem(int speed)
        {
            for (int i = 0; i < _items.Length; i++)
            {
                if (_items[i].speed == speed)
                {
                    _items[i].Select();
                    continue;
                }

                _items[i].Unselect();
            }
        }

        public override void OnShowed()
        {
            // data[0] must be a boxed int, because unboxing any other type throws.
            _lessonId = (int)_view.data[0];
            _isChange = false;
            _currentSpeed = _gameProxy.GetLearnSpeed();
            SelectSpeedItem(_currentSpeed);
            // Runs after SelectSpeedItem so BindTVButton can give focus to the item that is now
            // selected.
            BindTVButton();
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        private bool OnPressEscape()
        {
            OnClickCloseButton();
            return true;
        }

        /// <summary>
        /// The escape handler and TV bindings are released and the window is hidden before any
        /// saving, so all three exits leave the same way.
        /// </summary>
        private void Hide()
        {
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
            UnBindTVButton();
            AppCore.UI.Hide(Hotfix.ChineseCharacter.Main.UIs.WndLessonLimit);
            if (!_isChange)
                return;
            // The stored speed is read before SaveConfig overwrites it, so the branch below
            // compares old with new.
            var speed = _babyInfoProxy.Speed;
            if (_currentSpeed == speed)
                return;
            SaveConfig();
            // Example with old speed 1 and new speed 2 on lesson 5, a free maximum of 10 and no
            // logged-in baby: this is not a decrease and not limited, so the code falls through to
            // the auto-trigger. A decrease, or a limited lesson, only sends the refresh
            // notification.
            if (_currentSpeed < speed || CheckIsLimit(_lessonId))
            {
                SendNotification("storymapcmds_refresh_learn_speed");
                return;
            }

            if (ChineseCharacterUtility.IsTV())
            {
                RemoteControlManager.IsShowCursor = false;
            }
            AppCore.UI.Hide(Hotfix.ChineseCharacter.Main.UIs.WndLearnedLimit);
            SendNotification("storymapcmds_auto_trigger_checkpoint");
        }

        /// <summary>
        /// The proxy's Speed is updated before the request is sent, and the failure callback only
        /// shows a toast, so the local value stays changed if the request fails.
        /// </summary>
        private void SaveConfig()
        {
            _babyInfoProxy.Speed = _currentSpeed;
            var param = new Dictionary<string, object>();
            param["BabyID"] = _babyInfoProxy.BabyId;
            param["Speed"] = _currentSpeed;
            var reqBody = new SaveBabyConfigRequest();
            reqBody.body = param;
            // The first callback runs on success and the second on failure, and each sends a
            // different toast.
            AppCore.Facade.GetProxy<NetworkMessageProxy>("NetworkMessageProxy").SendGameMessage(reqBody, (bbJson) =>
            {
                SendNotification("appcmd_skip_show_toast", "修改成功");
            }, (eode, info) =>
            {
                SendNotification("appcmd_skip_show_toast", "网络连接失败，数据未能同步");
            });
        }

        /// <summary>
        /// A logged-in VIP is limited only when IsReachLimit says so. Any other user is limited
        /// once the lesson id passes GetFreeMaxCheckpointNum: with a maximum of 10, lesson 11 is
        /// limited and lesson 10 is not.
        /// </summary>
        private bool CheckIsLimit(int lesson)
        {
            bool isLimit = false;
            if (_gameProxy.IsLoginBaby())
            {
                if (_gameProxy.IsVip())
                {
                    isLimit = _gameProxy.IsReachLimit();
                }
                else
                {
                    if (lesson > _gameProxy.GetFreeMaxCheckpointNum())
                        isLimit = true;
                }
            }
            else
            {
                if (lesson > _gameProxy.GetFreeMaxCheckpointNum())
                    isLimit = true;
            }
            return isLimit;
        }

        private void OnClickCloseButton()
        {
            // realtimeSinceStartup ignores Time.timeScale, so the 0.3-second window holds even
            // while the game is paused.
            if (Time.realtimeSinceStartup - _clickButtonTime < 0.3f)
            {
                return;
            }
            _clickButtonTime = Time.realtimeSinceStartup;
            Hide();
        }

        private void OnClickSureButton()
        {
            if (Time.realtimeSinceStartup - _clickButtonTime < 0.3f)
            {
                return;
            }
            _clickButtonTime = Time.realtimeSinceStartup;
            Hide();
        }

        /// <summary>
        /// Only updates the highlight and pending speed; nothing is saved until the window is
        /// hidden.
        /// </summary>
        private void OnClickItem(int speed)
        {
            if (Time.realtimeSinceStartup - _clickButtonTime < 0.3f)
            {
                return;
            }
            _clickButtonTime = Time.realtimeSinceStartup;
            SelectSpeedItem(speed);
            _currentSpeed = speed;
            _isChange = true;
        }

        /// <summary>
        /// Guards against binding twice on repeated shows and against unbinding twice from Hide and
        /// OnPrepareDispose.
        /// </summary>
        private bool _isBind;
        private List<GameObject> _buttons = new List<GameObject>();
        /// <summary>
        /// Unbinds here too, so the TV manifest is removed even if the window is disposed without
        /// going through Hide.
        /// </summary>
        public override void OnPrepareDispose()
        {
            base.OnPrepareDispose();
            UnBindTVButton();
        }

        private void BindTVButton()
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }

            if (_isBind)
            {
                return;
            }

            _isBind = true;
            // On TV the close button is hidden, so navigation covers only the items and the sure
            // button.
            _view.Close_Button.gameObject.SetActive(false);
            SendNotification("tvremotecontrollercmds_add_manifest", NAME);
            var manifest = RemoteControlManager.GetManifest<RemoteControlListManifest>(NAME);
            if (manifest != null)
            {
                manifest.isHideCursorWhenPressEnter = false;
            }

            for (int i = 0; i < _items.Length; i++)
            {
                _buttons.Add(_items[i].gameObject);
            }
            // Group 0 holds the items with vertical navigation, and group 1 holds the sure button.
            SendNotification("tvremotecontrollercmds_add_buttons", NAME, 0, _buttons.ToArray());
            SendNotification("tvremotecontrollercmds_set_navigation_mode", NAME, 0, RemoteControlNavigation.Mode.Vertical);
            SendNotification("tvremotecontrollercmds_add_button", NAME, 1, _view.Sure_Button.gameObject);

            for (int i = 0; i < _items.Length; i++)
            {
                if (_items[i].isSelected)
                {
                    ChineseCharacterUtility.SetTVDefault(NAME, _items[i].gameObject);
                    break;
                }
            }
        }

        private void UnBindTVButton()
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }

            if (!_isBind)
            {
                return;
            }

            _isBind = false;
            // Removal notifications are sent only while the manifest still exists, but _buttons is
            // cleared either way so the next bind rebuilds the list.
            if (RemoteControlManager.GetManifest<RemoteControlListManifest>(NAME) != null)
            {
                SendNotification("tvremotecontrollercmds_remove_buttons", NAME, 0, _buttons.ToArray());
                SendNotification("tvremotecontrollercmds_remove_button", NAME, 1, _view.Sure_Button.gameObject);
                SendNotification("tvremotecontrollercmds_remove_manifest", NAME);
            }
            _buttons.Clear();
        }
    }
}
