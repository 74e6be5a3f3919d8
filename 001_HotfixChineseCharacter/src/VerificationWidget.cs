/*
 * Hosts a parent verification step. It builds one child verification widget according to the
 * stored verify type and relays that child's outcome to callbacks set by the caller. Initialize
 * fetches the storage proxy and builds the child. ShowVerification rebuilds the child in place
 * when the stored type has changed, and then shows it. A pass runs the caller's pass callback and
 * then asks the native protocol proxy to update the unlock state; a close runs the caller's close
 * callback.
 */
using System;
using App.Main;
using XPI;

namespace Hotfix.ChineseCharacter {
    public class VerificationWidget : BaseWidget {
        /// <summary>
        /// The active child; ShowVerification replaces it rather than reusing it when the verify
        /// type changes.
        /// </summary>
        private VerificationTypeWidget _verificationTypeWidget;
        private StorageBabyInfoProxy _infoProxy;
        /// <summary>
        /// Returns -1 until a child has been built; otherwise returns the child's own state type,
        /// which ShowVerification compares against the proxy's VerifyType.
        /// </summary>
        public int VerificationStateType {
            get {
                if (_verificationTypeWidget == null) {
                    return -1;
                }
                return _verificationTypeWidget.VerificationStateType;
            }
        }

        private System.Action _passCallback;
        private System.Action _closeCallback;

        protected VerificationWidget(UnityEngine.Transform trans) : base(trans) {
        }

        protected override void Initialize() {
            base.Initialize();
            // The proxy must be fetched before InitVerification, which reads VerifyType and
            // VerifyPassword from it.
            _infoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");

            InitVerification(transform);
        }

        private void InitVerification(UnityEngine.Transform verificationTrans) {
            // Types 3 and 5 both depend on the parent center segment, and fall back to the number
            // widget when the segment check reports that it needs updating; any other type goes
            // straight to the number widget.
            if (_infoProxy.VerifyType == 3) {
                // 图片验证
                if (AppCore.Facade.GetProxy<Download.SegmentDownloadProxy>("SegmentDownloadProxy").CheckNeedUpdateSegment("parentcenter", false)) {
                    Log.Error("不存在家长中心片段, 使用数字验证");
                    _verificationTypeWidget = AddWidget<VerificationNumberWidget>(verificationTrans);
                }
                else {
                    _verificationTypeWidget = AddWidget<VerificationPictureWidget>(verificationTrans);
                }
            }
            else if (_infoProxy.VerifyType == 5) {
                // 密码验证
                if (AppCore.Facade.GetProxy<Download.SegmentDownloadProxy>("SegmentDownloadProxy").CheckNeedUpdateSegment("parentcenter", false)) {
                    Log.Error("不存在家长中心片段, 使用数字验证");
                    _verificationTypeWidget = AddWidget<VerificationNumberWidget>(verificationTrans);
                }
                else if (_infoProxy.VerifyPassword.IsNullOrEmpty()) {
                    Log.Error("未设置验证密码, 使用数字验证");
                    _verificationTypeWidget = AddWidget<VerificationNumberWidget>(verificationTrans);
                }
                else {
                    _verificationTypeWidget = AddWidget<VerificationPasswordWidget>(verificationTrans);
                }
            }
            else {
                // 数字验证
                _verificationTypeWidget = AddWidget<VerificationNumberWidget>(verificationTrans);
            }
            // Wiring happens here rather than in Initialize, so a child rebuilt by
            // ShowVerification reports to the same handlers.
            _verificationTypeWidget.SetPassCallback(PassVerification);
            _verificationTypeWidget.SetCloseCallback(ClickClose);
        }

        public void SetPassCallback(System.Action callback) {
            _passCallback = callback;
        }

        public void SetCloseCallback(System.Action callback) {
            _closeCallback = callback;
        }

        public void ShowVerification(int sourceType) {
            if (_verificationTypeWidget == null) {
                Log.Error("验证未初始化");
                return;
            } 

            // Example: the child was built for type 5 and the stored type is now 3, so the old
            // child is hidden and disposed and a new one is created on the same transform before
            // being shown.
            if (_verificationTypeWidget.VerificationStateType != _infoProxy.VerifyType) {
                var trans = _verificationTypeWidget.transform;
                _verificationTypeWidget.HidePanel();
                _verificationTypeWidget.Dispose(false);
                InitVerification(trans);
            }
            
            _verificationTypeWidget.ShowVerification(sourceType);
        }
        
        private void PassVerification() {
            // SetPassCallback must be called before the child can report a pass, because the
            // callback is invoked directly; the unlock update runs after the caller's handling.
            _passCallback();
            AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy").UpdateUnlock();
        }
        
        public void StopVerification() {
            if (_verificationTypeWidget == null) {
                Log.Error("验证未初始化");
                return;
            } 
            _verificationTypeWidget.StopVerification();
        }

        private void ClickClose() {
            // SetCloseCallback must be called before the child can report a close, for the same
            // reason.
            _closeCallback();
        }
    }
}
