/*
 * On TV builds, hands this window's cursor image to the remote-control system and tilts it while
 * the OK button is held down. OnRegistered passes the cursor to RemoteControlManager and
 * subscribes press and release handlers on its Caster. OnPrepareDispose unsubscribes the same
 * handlers. Both steps check ChineseCharacterUtility.IsTV(), so the handlers are added and removed
 * under the same condition. No notices are listened for, so all behaviour comes from the
 * remote-control events.
 */
using System.Collections.Generic;
using Babybus.Evo.RemoteControl;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_TVCursorMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_TVCursorMediator";
		
        private readonly UI_Wnd_TVCursorView _view;
		
        public UI_Wnd_TVCursorMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // The as-cast gives null if the component is some other type, and every later use of
            // _view would then fail.
            _view = viewComponent as UI_Wnd_TVCursorView;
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
        }

        public override void OnInitWidget()
        {
        }
        protected override void OnRegistered()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                // The cursor object must carry a RectTransform, which is positioned within the
                // app's UI canvas.
                RemoteControlManager.SetCursor(AppCore.UI.UICanvas,_view.CursorObject.GetComponent<RectTransform>());
                // The removal in OnPrepareDispose uses the same method groups, so these
                // subscriptions are undone there.
                RemoteControlManager.Caster.Add("HandlePress",OnPressButton);
                RemoteControlManager.Caster.Add("HandleRelease",OnReleaseButton);
            }
        }

        public override void OnPrepareDispose()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                RemoteControlManager.Caster.Remove("HandlePress",OnPressButton);
                RemoteControlManager.Caster.Remove("HandleRelease",OnReleaseButton);
            }
        }

        protected override void OnRemoved()
        {

        }

        private void OnPressButton(object buttonObject)
        {
            // The payload is unboxed straight to RemoteControlButton, so the Caster must pass that
            // enum type for this cast to succeed.
            if ((RemoteControlButton)buttonObject == RemoteControlButton.OK)
            {
                // Pressing OK tilts the cursor 14 degrees about z as press feedback; the release
                // handler sets the angles back to zero.
                _view.CursorObject.transform.localEulerAngles = new Vector3(0, 0, 14);
            }
        }
        private void OnReleaseButton(object buttonObject)
        {
            if ((RemoteControlButton)buttonObject == RemoteControlButton.OK)
            {
                _view.CursorObject.transform.localEulerAngles = Vector3.zero;
            }
        }
    }
}
