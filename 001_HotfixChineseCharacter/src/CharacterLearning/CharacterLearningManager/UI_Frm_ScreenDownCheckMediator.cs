/*
 * Turns presses on a full-screen background into notifications that carry the pointer's screen
 * position. Nothing is bound when the mediator is registered: each input kind (tap down, tap up,
 * 2D drag, remote Enter press, remote Enter release) is bound only when its own register notice
 * arrives in HandleNotices. On TV devices the background is also added to the default
 * remote-control manifest, and Enter presses and releases are sent out as the same down and up
 * notices as taps, using the current mouse position. OnRemoved undoes the TV button registration
 * and the remote Enter bindings.
 */
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using Hotfix.ChineseCharacter;
using PureMVC.Patterns;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.CharacterLearningManager
{
    public class UI_Frm_ScreenDownCheckMediator : ViewMediator
    {
        public new const string NAME = "UI_Frm_ScreenDownCheckMediator";
        private readonly UI_Frm_ScreenDownCheckView _view;
        /// <summary>
        /// Background position saved when a drag starts; every drag step puts the background back
        /// here, so it stays where it was while drag positions are still sent out.
        /// </summary>
        private Vector3 _oriPos; //拖拽时
        /// <summary>
        /// Read once in OnRegistered; every TV-only branch in this class checks this flag.
        /// </summary>
        private bool _isTV;
        /// <summary>
        /// Set only after the add-button notification has been sent, so OnRemoved sends the
        /// matching remove notification only when there is something to remove.
        /// </summary>
        private bool _isBindTVButton;

        public UI_Frm_ScreenDownCheckMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_ScreenDownCheckView;
        }

        protected override void OnRegistered()
        {
            // The first sibling is drawn first, so this full-screen catcher sits behind the
            // windows that share its parent instead of covering them.
            _view.transform.SetAsFirstSibling();
            _isTV = ChineseCharacterUtility.IsTV();
        }

        /// <summary>
        /// On TV, the background also becomes a button and the default item of the default
        /// manifest, and the cursor is hidden, so remote focus lands on the background.
        /// </summary>
        private void RegisterDownEvent()
        {
            _view.Bg.OnDown(OnDownBg);
            if (_isTV)
            {
                _isBindTVButton = true;
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button",
                    new object[] { TVRemoteProxy.DefaultManifestName, _view.Bg });
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item",
                    new object[] { TVRemoteProxy.DefaultManifestName, _view.Bg });
                RemoteControlManager.IsShowCursor = false;
            }
        }

        private void RegisterUpEvent()
        {
            _view.Bg.OnUp(OnUpBg);
        }

        /// <summary>
        /// The drag-start callback is the DragEvent2D overload of OnDownBg, which saves the
        /// position that OnDragBg restores.
        /// </summary>
        private void RegisterDragEvent()
        {
            AddWidget<DragEvent2DWidget>(_view.Bg.transform).SetDrag(AppCore.UI.uiCanvas, OnDownBg, OnDragBg,
                OnEndDragBg);
        }

        /// <summary>
        /// Runs the TV cleanup even when the Enter bindings were never made; the unbind methods
        /// repeat the _isTV check.
        /// </summary>
        protected override void OnRemoved()
        {
            if (_isTV)
            {
                if (_isBindTVButton)
                {
                    _isBindTVButton = false;
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", new object[] { TVRemoteProxy.DefaultManifestName, _view.Bg });
                }
                UnBindPressEnterButton();
                UnBindReleaseEnterButton();
            }
        }

        /// <summary>
        /// Each notice here only sets up a binding; the matching "triggered" notices are sent later
        /// from the input handlers.
        /// </summary>
        public override List<string> ListenNotices()
        {
            var name = new List<string>();
            name.Add("screendowncmds_register_down_screen_event");
            name.Add("screendowncmds_register_up_screen_event");
            name.Add("screendowncmds_register_drag_screen_event_2d");
            name.Add("screendowncmds_register_down_screen_event_tv_enter");
            name.Add("screendowncmds_register_up_screen_event_tv_enter");
            return name;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "screendowncmds_register_down_screen_event":
                    RegisterDownEvent();
                    break;
                case "screendowncmds_register_up_screen_event":
                    RegisterUpEvent();
                    break;
                case "screendowncmds_register_drag_screen_event_2d":
                    RegisterDragEvent();
                    break;
                case "screendowncmds_register_down_screen_event_tv_enter":
                    BindPressEnterButton();
                    break;
                case "screendowncmds_register_up_screen_event_tv_enter":
                    BindReleaseEnterButton();
                    break;
            }
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
        }

        private void OnDownBg(DownEvent downEvent)
        {
            // Forwards the press position, such as (540, 960) in screen pixels, to whoever listens
            // for the down notice.
            SendNotification("screendowncmds_down_screen_event_triggered", downEvent.PointerEventData.position);
        }

        private void OnUpBg(UpEvent upEvent)
        {
            SendNotification("screendowncmds_up_screen_event_triggered", upEvent.PointerEventData.position);
        }

        private void OnDownBg(DragEvent2D downEvent)
        {
            _oriPos = _view.Bg.transform.position;
            SendNotification("screendowncmds_down_screen_event_2d_triggered", downEvent.PointerEventData.position);
        }

        private void OnDragBg(DragEvent2D dragEvent)
        {
            // Resets the background to the position saved when the drag began, so dragging never
            // moves it.
            _view.Bg.transform.position = _oriPos;
            SendNotification("screendowncmds_drag_screen_event_2d_triggered", dragEvent.PointerEventData.position);
        }

        private void OnEndDragBg(DragEvent2D endDragEvent)
        {
            SendNotification("screendowncmds_enddrag_screen_event_2d_triggered", endDragEvent.PointerEventData.position);
        }


#region TVEvent

        private void BindPressEnterButton()
        {
            if (_isTV)
            {
                RemoteControlManager.Caster.Add("HandlePress", OnPressEnter);
            }
        }

        /// <summary>
        /// Reacts only while the default manifest is current, so Enter presses that belong to
        /// another remote-control layout are ignored.
        /// </summary>
        private void OnPressEnter(object buttonObject)
        {
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
                return;

            // The caster passes the button as an object, so it is cast back to RemoteControlButton
            // before the comparison.
            if ((RemoteControlButton)buttonObject == RemoteControlButton.Enter)
            {
                // A remote has no pointer, so the mouse position is used instead; casting it to
                // Vector2 drops z to match the type of the tap notices.
                SendNotification("screendowncmds_down_screen_event_triggered", (Vector2)Input.mousePosition);
            }
        }

        public void UnBindPressEnterButton()
        {
            if (_isTV)
            {
                RemoteControlManager.Caster.Remove("HandlePress", OnPressEnter);
            }
        }

        private void BindReleaseEnterButton()
        {
            if (_isTV)
            {
                RemoteControlManager.Caster.Add("HandleRelease", OnReleaseEnter);
            }
        }

        private void OnReleaseEnter(object buttonObject)
        {
            // Uses the same manifest check as OnPressEnter, so a release is only forwarded under
            // the default manifest.
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
                return;

            if ((RemoteControlButton)buttonObject == RemoteControlButton.Enter)
            {
                SendNotification("screendowncmds_up_screen_event_triggered", (Vector2)Input.mousePosition);
            }
        }

        public void UnBindReleaseEnterButton()
        {
            if (_isTV)
            {
                RemoteControlManager.Caster.Remove("HandleRelease", OnReleaseEnter);
            }
        }

#endregion
    }
}
