/*
 * Base class for the check widgets. It tracks whether a check is running and forwards pass and
 * close events to callbacks supplied by the owner. ShowVerification marks the check as running and
 * shows the panel, while PassVerification and StopVerification end it. Subclasses supply ShowPanel
 * and HidePanel.
 */
using static Hotfix.AppCore;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class VerificationTypeWidget : BaseWidget
    {
        public int VerificationStateType { get; protected set; }
        protected bool _isInVerification;
        protected bool _isWaitingResult;
        private Action _passCallback;
        private Action _closeCallback;

        protected VerificationTypeWidget(Transform trans) : base(trans)
        {
        }

        public void SetPassCallback(Action callback)
        {
            _passCallback = callback;
        }
        public void SetCloseCallback(Action callback)
        {
            _closeCallback = callback;
        }

        public virtual void ShowVerification(int sourceType)
        {
            // Starting a check also clears _isWaitingResult, so the close button works again.
            _isInVerification = true;
            _isWaitingResult = false;
            ShowPanel();
        }

        public virtual void HidePanel()
        {

        }

        public virtual void ShowPanel()
        {

        }

        protected void PassVerification()
        {
            _isInVerification = false;
            // SetPassCallback must be called before a check can pass.
            _passCallback();
        }

        public void StopVerification()
        {
            _isInVerification = false;
            HidePanel();
        }

        protected void ClickClose()
        {
            // Close clicks are ignored while _isWaitingResult is set.
            if (_isWaitingResult)
                return;
            _closeCallback();
        }
    }
}
