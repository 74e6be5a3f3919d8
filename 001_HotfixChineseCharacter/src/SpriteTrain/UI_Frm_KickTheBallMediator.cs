/*
 * Mediator for the kick-the-ball UI frame. It adds three notices to the base ones, which set a
 * default TV button and bind or unbind the option buttons. LoadOtherUI waits for the look button
 * to load, then gathers the children of "选项". It sends their transforms in a notification, runs
 * the base loading, and on TV registers the children as remote-control buttons. On
 * prepare-dispose, the buttons and then the manifest are removed from the remote controller.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using PureMVC.Patterns.Mediator;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Frm_KickTheBallMediator : UI_Frm_SpriteTrainLookBaseMediator
    {
        public new const string NAME = "UI_Frm_KickTheBallMediator";
        private readonly UI_Frm_KickTheBallView _view;
        private GameObject[] _buttons;
        public UI_Frm_KickTheBallMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // The `as` cast leaves _view null if the component is of another type.
            _view = viewComponent as UI_Frm_KickTheBallView;
        }

        public override List<string> ListenNotices()
        {
            var noticeList = new List<string>
            {
                "spritetraincommoncmds_set_default_button",
                "spritetraincommoncmds_bind_item_button",
                "spritetraincommoncmds_un_bind_item_button",
            };
            // The base notices are appended so that base.HandleNotices still gets its own notices.
            noticeList.AddRange(base.ListenNotices());
            return noticeList;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                case "spritetraincommoncmds_set_default_button":
                    SetDefaultButton();
                    break;
                case "spritetraincommoncmds_bind_item_button":
                    BindItemButton();
                    break;
                case "spritetraincommoncmds_un_bind_item_button":
                    UnBindItemButton();
                    break;
            }
        }

        protected override async void LoadOtherUI()
        {
            // If the load is cancelled, the method returns before any buttons are gathered, so
            // _buttons stays null.
            var isCanceled = await LoadLookButton().SuppressCancellationThrow();
            if (isCanceled)
            {
                return;
            }
            var buttonParent = _view.transform.Find("选项");
            // Both arrays use the same child order, so index i refers to the same option in each.
            var transforms = new Transform[buttonParent.childCount];
            var buttons = new GameObject[buttonParent.childCount];
            for (int i = 0; i < buttonParent.childCount; i++)
            {
                transforms[i] = buttonParent.GetChild(i);
                buttons[i] = buttonParent.GetChild(i).gameObject;
            }
            // The transforms are sent before the base loading and TV binding run.
            SendNotification("spritetraincommoncmds_set_pinyin_button", new object[] { transforms });
            base.LoadOtherUI();
            BindTVButton(buttons);
        }

        public override void OnPrepareDispose()
        {
            base.OnPrepareDispose();
            UnBindTVButton();
        }
        private void BindTVButton(GameObject[] buttons)
        {
            if (!_commonProxy.isTV)
            {
                return;
            }

            // The array is kept so the bind and unbind notices later add and remove exactly this
            // set.
            _buttons = buttons;
            SendNotification("tvremotecontrollercmds_add_manifest", _commonProxy.tvName);
            BindItemButton();
            // The navigation mode is BoundLine and wrap-around is on, both set for index 0.
            SendNotification("tvremotecontrollercmds_set_navigation_mode", _commonProxy.tvName, 0, Babybus.Evo.RemoteControl.RemoteControlNavigation.Mode.BoundLine);
            SendNotification("tvremotecontrollercmds_set_warp_around", _commonProxy.tvName, 0, true);
        }
        private void BindItemButton()
        {
            if (_buttons != null)
            {
                SendNotification("tvremotecontrollercmds_add_buttons", _commonProxy.tvName, _buttons);
            }
        }
        private void SetDefaultButton()
        {
            // The integer Random.Range excludes its upper bound, so with 4 buttons the index is 0
            // to 3.
            ChineseCharacterUtility.SetTVDefault(_commonProxy.tvName, _buttons[Random.Range(0, _buttons.Length)]);
        }
        private void UnBindItemButton()
        {
            if (_buttons != null)
            {
                SendNotification("tvremotecontrollercmds_remove_buttons", _commonProxy.tvName, _buttons);
            }
        }
        private void UnBindTVButton()
        {
            if (!_commonProxy.isTV)
            {
                return;
            }

            // The buttons are removed before the manifest, which reverses the order used in
            // BindTVButton.
            UnBindItemButton();
            SendNotification("tvremotecontrollercmds_remove_manifest", _commonProxy.tvName);
        }
    }
}
