/*
 * Drives the row of menu buttons on the exercise page. It builds one widget for each child of the
 * 按钮区 transform, keeps at most one of them selected, and forwards clicks as
 * trainmodulecmds_menu_button_click while TrainModuleProxy allows clicks. Other code can also set
 * the selection by index through trainmodulecmds_menu_button_select. On TV the same buttons are
 * added to remote-control navigation when the 练习库 page is shown, and removed when that page is
 * hidden or the block is removed. A selected-background sprite is loaded asynchronously and given
 * to every button.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo.RemoteControl;
using PureMVC.Interfaces;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.TrainModule
{
    public class TrainExTopBarBlock : BlockMediator
    {
        new public const string NAME = "TrainExContentBlock";

        UI_Frm_TrainExercisePageView _view;
        TrainModuleProxy _moduleProxy;

        TrMenuButtonWidget[] _typeButtons;

        public TrainExTopBarBlock() : base(NAME)
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            List<string> noticeList = new List<string>();
            noticeList.Add("trainmodulecmds_menu_button_select");
            noticeList.Add("trainmodulecmds_show_page_finish");
            noticeList.Add("trainmodulecmds_hide_page");
            return noticeList;
        }

        /// <summary>
        /// Every notice also goes to the TV handler, which filters by name itself.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            if (name == "trainmodulecmds_menu_button_select")
            {
                SelectButton((int)args[0]);
            }
            HandleNoticesOnTV(name, args);
        }

        protected override void OnRegistered()
        {
            _view = ViewComponent as UI_Frm_TrainExercisePageView;
            _moduleProxy = AppCore.Facade.GetProxy<TrainModuleProxy>("TrainModuleProxy");

            var buttonRoot = _view.transform.Find("按钮区");
            // One widget per child, in child order, so button index i is child i of the 按钮区
            // transform.
            _typeButtons = new TrMenuButtonWidget[buttonRoot.childCount];


            for (int i = 0; i < _typeButtons.Length; i++)
            {
                _typeButtons[i] = AddWidget<TrMenuButtonWidget>(buttonRoot.GetChild(i));
                _typeButtons[i].SetClickCallback(OnClickMenuButton);
            }
            SetRedBackSprite();
        }

        /// <summary>
        /// Indices at or above the button count are ignored, as is any call before OnRegistered
        /// built the array.
        /// </summary>
        void SelectButton(int index)
        {
            if (_typeButtons == null)
            {
                return;
            }
            if (index < _typeButtons.Length)
            {
                SelectButton(_typeButtons[index].gameObject);
            }
        }

        /// <summary>
        /// Matches by GameObject identity: the matching button is selected and all others are
        /// unselected. A GameObject that is not in the array leaves every button unselected.
        /// </summary>
        void SelectButton(GameObject button)
        {
            if (_typeButtons == null)
            {
                return;
            }
            for (int i = 0; i < _typeButtons.Length; i++)
            {
                if (_typeButtons[i].gameObject == button)
                {
                    _typeButtons[i].Select();
                }
                else
                {
                    _typeButtons[i].Unselect();
                }
            }
        }

        /// <summary>
        /// While CanClick is false a click changes neither the selection nor sends a notice.
        /// </summary>
        void OnClickMenuButton(GameObject button, SpriteRoomTrainingType type)
        {
            if (!_moduleProxy.CanClick())
            {
                return;
            }
            SelectButton(button);
            SendNotification("trainmodulecmds_menu_button_click", type);
        }

        /// <summary>
        /// The Destroyed check after the await stops work once the block is gone. The load-finish
        /// notice is sent even when the sprite failed to load; only the sprite assignment is
        /// skipped then.
        /// </summary>
        async void SetRedBackSprite()
        {
            IRes<Sprite> res = await AppCore.Res.LoadAsync<Sprite>("trainmodule.seg/ui/exercisepageload/按钮底selected.png", Token);
            if (Destroyed)
            {
                return;
            }
            AppCore.Facade.SendNotification("trainmodulecmds_exercise_page_load_finish", "trainmodule.seg/ui/exercisepageload/按钮底selected.png");
            if (res == null)
            {
                return;
            }
            for (int i = 0; i < _typeButtons.Length; i++)
            {
                _typeButtons[i].SetRedBackSprite(res.Result);
            }
        }

        #region TV

        /// <summary>
        /// Both page notices carry the page type in args[0]; only the 练习库 page binds or unbinds the
        /// remote buttons.
        /// </summary>
        void HandleNoticesOnTV(string name, object[] args)
        {
            if (!_moduleProxy.isTV)
            {
                return;
            }
            if (name == "trainmodulecmds_show_page_finish")
            {
                TrainModuleProxy.PageType type = (TrainModuleProxy.PageType)args[0];
                if (type == TrainModuleProxy.PageType.练习库)
                {
                    BindTVButton();
                }
            }
            else if (name == "trainmodulecmds_hide_page")
            {
                TrainModuleProxy.PageType type = (TrainModuleProxy.PageType)args[0];
                if (type == TrainModuleProxy.PageType.练习库)
                {
                    UnBindTVButton();
                }
            }
        }

        protected override void OnRemoved()
        {
            UnBindTVButton();
        }

        /// <summary>
        /// Buttons are added in array order under the default manifest at index 0, with horizontal
        /// navigation, so left and right move along the row.
        /// </summary>
        void BindTVButton()
        {
            if (!_moduleProxy.isTV)
            {
                return;
            }
            List<GameObject> buttons = new List<GameObject>();
            for (int i = 0; i < _typeButtons.Length; i++)
            {
                buttons.Add(_typeButtons[i].gameObject);
            }
            SendNotification("tvremotecontrollercmds_add_buttons", TVRemoteProxy.DefaultManifestName, 0, buttons.ToArray());
            SendNotification("tvremotecontrollercmds_set_navigation_mode", TVRemoteProxy.DefaultManifestName, 0, RemoteControlNavigation.Mode.Horizontal);
        }

        /// <summary>
        /// Removes the same GameObjects that BindTVButton added, built again from the array.
        /// </summary>
        void UnBindTVButton()
        {
            if (!_moduleProxy.isTV)
            {
                return;
            }
            List<GameObject> buttons = new List<GameObject>();
            for (int i = 0; i < _typeButtons.Length; i++)
            {
                buttons.Add(_typeButtons[i].gameObject);
            }
            SendNotification("tvremotecontrollercmds_remove_buttons", TVRemoteProxy.DefaultManifestName, 0, buttons.ToArray());
        }

        #endregion
    }
}
