/*
 * Turns permission request notices into native permission requests and reports the outcome as a
 * REQUEST_PERMISSION_RESULT notice, sending analytics events along the way. _permission holds the
 * permission most recently requested, and every result and analytics method compares against it,
 * so only one request is tracked at a time. A request goes through RequestPermission to
 * NativeProtocolProxy. The native reply arrives in RequestPermissionsCallback, which is registered
 * in OnRegistered and unregistered in OnRemoved, and is passed to RequestPermissionResult. There,
 * a denial with _isPop set may report straight away, ask to open settings or show a message tip.
 * After a jump to settings, _isCheckingPermission makes the next resume recheck the permission and
 * report the result.
 */
using Babybus.Uno;
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using XPI;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 权限基座
    /// </summary>
    public class PermissionCheckBlock : BlockMediator
    {
        public new const string NAME = "PermissionCheckBlock";

        /// <summary>
        /// This proxy and the two below are fetched in OnRegistered. PermissionProxy is registered
        /// by this block's RegisterProxies.
        /// </summary>
        private NativeProtocolProxy _protocolProxy;

        private PermissionProxy _permissionProxy;

        private SharjahEventProxy _sharjahEventProxy;

        /// <summary>
        /// A new request overwrites this value, so a reply to an earlier request is judged against
        /// the latest one.
        /// </summary>
        private string _permission;

        /// <summary>
        /// 是否弹框
        /// </summary>
        private bool _isPop;

        /// <summary>
        /// 是否自动打开权限页面
        /// </summary>
        private bool _isAutoOpenPermissionPage;

        /// <summary>
        /// 是否正在检测权限
        /// </summary>
        private bool _isCheckingPermission;

        public PermissionCheckBlock() : base(NAME) { }

        public override List<IProxy> RegisterProxies()
        {
            List<IProxy> list = new List<IProxy>
            {
                new PermissionProxy(),
            };

            return list;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            return new List<string>()
            {
                AppCmd.REQUEST_PERMISSION,
                AppCmd.REQUEST_PERMISSION_UNCHECK,
                AppCmd.APPLICATION_PAUSE,
                PermissionCheckCmds.OPEN_PERMISSION_SET,
                PermissionCheckCmds.CANCEL_PERMISSION_SET,
                PermissionCheckCmds.SKIP_PERMISSION
            };
        }

        /// <summary>
        /// REQUEST_PERMISSION arguments are, in order: the permission, an optional prompt-on-denial
        /// flag (default true), an optional auto-open-settings flag (default false) and an optional
        /// native callback name. For example, {camera, false} checks the existing grant and reports
        /// a denial without any prompt.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case AppCmd.APPLICATION_PAUSE:
                    OnApplicationPause((bool)args[0]);
                    break;
                case PermissionCheckCmds.CANCEL_PERMISSION_SET:
                    // A cancel notice without arguments keeps the previously stored permission.
                    if (args.Length > 0)
                    {
                        _permission = args[0].ToString();
                    }
                    XPI.Log.Info("权限取消设置===========" + _permission);
                    // Clears the settings flag so a later resume does not recheck. It then records
                    // the product prompt as declined and reports a denial through
                    // RequestPermissionResult.
                    _isCheckingPermission = false;
                    SendAppRequestResult(false, false);
                    RequestPermissionResult(false);
                    break;
                case PermissionCheckCmds.OPEN_PERMISSION_SET:
                    // Set before jumping, so the OnApplicationPause(false) that comes when the app
                    // returns rechecks the permission.
                    _isCheckingPermission = true;
                    _protocolProxy.JumpToPermissionPage();
                    break;
                case AppCmd.REQUEST_PERMISSION_UNCHECK:
                    // The unchecked variant always asks the native layer, even if the permission
                    // is already granted, and reports a denial without prompting.
                    _permission = args[0].ToString();
                    _isPop = false;
                    _isAutoOpenPermissionPage = false;
                    RequestPermission(_permission, false);
                    break;
                case AppCmd.REQUEST_PERMISSION:
                    _permission = args[0].ToString();
                    _isPop = true;
                    _isAutoOpenPermissionPage = false;
                    if (args.Length > 1)
                        _isPop = (bool)args[1];
                    if (args.Length > 2)
                        _isAutoOpenPermissionPage = (bool)args[2];
                    if (args.Length > 3)
                        RequestPermission(_permission, true, (string)args[3]);
                    else
                        RequestPermission(_permission, true);
                    break;
                case PermissionCheckCmds.SKIP_PERMISSION:
                    SkipPermissionCheck();
                    break;
                default:
                    break;
            }
        }

        protected override void OnRegistered()
        {
            _protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>(NativeProtocolProxy.NAME);
            _permissionProxy = AppCore.Facade.GetProxy<PermissionProxy>(PermissionProxy.NAME);
            _sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME);

            Babybus.Evo.Product.NativeCallbackInterface.RegisterHandler(NativeProtocolProxy.REQUEST_PERMISSIONS_CALLBACK, RequestPermissionsCallback);
        }

        protected override void OnRemoved()
        {
            Babybus.Evo.Product.NativeCallbackInterface.UnRegisterHandler(NativeProtocolProxy.REQUEST_PERMISSIONS_CALLBACK, RequestPermissionsCallback);
        }

        /// <summary>
        /// 提权限
        /// </summary>
        /// <param name="perrmission">权限</param>
        private void RequestPermission(string perrmission, bool needCheck, string callbackName = null)
        {
            // Clears any pending settings recheck, so a resume does not report on an earlier
            // request.
            _isCheckingPermission = false;

            // When a check is asked for and the permission is already held, the result is reported
            // as granted and nothing is sent to the native layer.
            if (needCheck && CheckHasPermission(perrmission))
            {
                RequestPermissionResult(true);
                return;
            }
            // A storage read or write request asks for read, write and media images together, in
            // that order; RequestPermissionsCallback's grantResults indexing relies on that order.
            // The callback name is not passed in this branch.
            if (perrmission == _permissionProxy.readExternalPermission || perrmission == _permissionProxy.writeExternalPermission)
            {
                _protocolProxy.RequestPermissions(new string[] { _permissionProxy.readExternalPermission,
                    _permissionProxy.writeExternalPermission, _permissionProxy.readMediaImages });

                _sharjahEventProxy.SendPermissionAppears(SharjahEventProxy.PermissionType.存储权限,
                    SharjahEventProxy.WindowStyle.系统自带);
            }
            else
            {
                _protocolProxy.RequestPermissions(new string[] { perrmission }, callbackName);
                // Any permission other than the microphone is logged as camera.
                var type = perrmission == _permissionProxy.microphonePermission ?
                    SharjahEventProxy.PermissionType.录音权限 : SharjahEventProxy.PermissionType.相机权限;
                _sharjahEventProxy.SendPermissionAppears(type, SharjahEventProxy.WindowStyle.系统自带);
            }
        }

        /// <summary>
        /// 权限请求回调
        /// </summary>
        private void RequestPermissionsCallback(BBJsonObject jsonObject)
        {
            // A reply that is not a dictionary is parsed again from its string form. A reply that
            // is still unusable, or has no "result" key, counts as denied.
            XPI.Log.Info("REQUEST_PERMISSIONS_CALLBACK: " + (jsonObject != null ? jsonObject.AsString() : ""));
            if (jsonObject != null && !jsonObject.IsDictionary)
            {
                jsonObject = Babybus.Uno.BBJson.Deserialize(jsonObject.AsString());
            }

            if (jsonObject == null || !jsonObject.IsDictionary)
            {
                SendRequestResult(false);
                RequestPermissionResult(false);
                return;
            }

            IDictionary<string, BBJsonObject> dic = jsonObject.AsDictionary();
            if (dic == null || !dic.ContainsKey("result"))
            {
                SendRequestResult(false);
                RequestPermissionResult(false);
                return;
            }

            if (dic["result"].AsBool())
            {
                SendRequestResult(true);
                RequestPermissionResult(true);
                return;
            }

            // For storage, a false "result" is checked again entry by entry. Only a three-entry
            // grantResults is read, and a 0 at index 1 (write) or index 2 (media images) counts as
            // granted. For example, [-1, -1, 0] gives true and [0, -1, -1] gives false.
            if (_permission == _permissionProxy.readExternalPermission || _permission == _permissionProxy.writeExternalPermission)
            {
                BBJsonObject[] arrays = dic["grantResults"].AsArray();
                if (arrays.Length == 3)
                {
                    bool isSuccess = arrays[2].AsInt() == 0 || arrays[1].AsInt() == 0;
                    SendRequestResult(isSuccess);
                    RequestPermissionResult(isSuccess);
                    return;
                }
                SendRequestResult(false);
                RequestPermissionResult(false);
                return;
            }

            // For every other permission, a false "result" is a denial.
            SendRequestResult(false);
            RequestPermissionResult(false);
        }

        /// <summary>
        /// 权限请求结果
        /// </summary>
        private void RequestPermissionResult(bool isAgree)
        {
            // A grant, or a denial with _isPop clear, is reported directly. _isPop is cleared
            // before prompting, so a second denial in the same request, such as after returning
            // from settings, reports false straight away.
            if (!isAgree)
            {
                if (_isPop)
                {
                    _isPop = false;
                    SendAppRequest();
                    var keyProxy = AppCore.Facade.GetProxy<StroageKeyProxy>(StroageKeyProxy.NAME);
                    if (_permission == _permissionProxy.microphonePermission)
                    {
                        // The first microphone denial on Android saves the flag and reports false
                        // without opening settings. On other platforms the flag is not saved, and
                        // the code goes straight to the settings decision.
                        if (!keyProxy.GetHasFirstRecordForbidden())
                        {
                            if (XPI.Sys.Info.IsAndroidPlatform)
                            {
                                keyProxy.SaveHasFirstRecordForbidden();
                                SendNotification(AppCmd.REQUEST_PERMISSION_RESULT, false);
                                return;
                            }
                        }
                        XPI.Log.Info($"录音权限请求是否跳转到设置页======{_isAutoOpenPermissionPage}");
                        if (_isAutoOpenPermissionPage)
                            SendNotification(PermissionCheckCmds.OPEN_PERMISSION_SET);
                        else //Android 可直接再次请求权限
                            SendNotification(AppCmd.REQUEST_PERMISSION_RESULT, false);
                    }
                    else if (_permission == _permissionProxy.cameraPermission)
                    {
                        // The first camera denial on any platform saves the flag and reports
                        // false. Later denials open settings only when auto-open was asked for.
                        if (!keyProxy.GetHasFirstCameraForbidden())
                        {
                            keyProxy.SaveHasFirstCameraForbidden();
                            SendNotification(AppCmd.REQUEST_PERMISSION_RESULT, false);
                            return;
                        }
                        if (_isAutoOpenPermissionPage)
                            SendNotification(PermissionCheckCmds.OPEN_PERMISSION_SET);
                        else
                            SendNotification(AppCmd.REQUEST_PERMISSION_RESULT, false);
                    }
                    else
                    {
                        //弹窗
                        AppCore.Facade.SendNotification(AppCmd.SHOW_MESSAGE_TIP, "permissioncheckcmds_open_permission_set", GetTipMessage(), "audioplaymanagercmds_cancel_permission_set");
                    }
                    return;
                }
            }
            SendNotification(AppCmd.REQUEST_PERMISSION_RESULT, isAgree);
        }

        /// <summary>
        /// Unknown permissions fall back to a fixed string instead of the text lookups.
        /// </summary>
        private string GetTipMessage()
        {
            string tip;
            if (_permission == _permissionProxy.microphonePermission)
            {
                tip = AppCore.GetText("100007");
            }
            else if (_permission == _permissionProxy.cameraPermission)
            {
                tip = AppCore.GetText("100008");
            }
            else if (_permission == _permissionProxy.readExternalPermission || _permission == _permissionProxy.writeExternalPermission)
            {
                tip = AppCore.GetText("100009");
            }
            else
            {
                tip = "没有权限，快去开启吧！";
            }
            return tip;
        }

        /// <summary>
        /// 切换前后台
        /// </summary>
        private void OnApplicationPause(bool isPause)
        {
            // Only a resume that follows a jump to settings rechecks. The flag is cleared first,
            // so a later resume does not report again.
            if (!isPause && _isCheckingPermission)
            {
                _isCheckingPermission = false;
                bool isSuccess = CheckHasPermission(_permission);

                SendAppRequestResult(true, isSuccess);
                RequestPermissionResult(isSuccess);
            }
        }

        /// <summary>
        /// 检查权限
        /// </summary>
        private bool CheckHasPermission(string permission)
        {
            // Storage counts as granted with either write or media images; read is not checked
            // here.
            if (permission == _permissionProxy.readExternalPermission || permission == _permissionProxy.writeExternalPermission)
            {
                bool hasWritePermission = _protocolProxy.HasPermission(_permissionProxy.writeExternalPermission);
                bool hasReadMediaImages = _protocolProxy.HasPermission(_permissionProxy.readMediaImages);
                bool hasPermission = hasWritePermission || hasReadMediaImages;
                return hasPermission;
            }
            else
            {
                return _protocolProxy.HasPermission(permission);
            }
        }

        /// <summary>
        /// Only hides the message tip if it is showing. No result notice is sent.
        /// </summary>
        private void SkipPermissionCheck()
        {
            if (AppCore.UI.IsShowing(Main.UIs.WndMessageTip))
            {
                AppCore.UI.Hide(Main.UIs.WndMessageTip);
            }
        }

        /// <summary>
        /// 产品弹窗权限请求埋点
        /// </summary>
        private void SendAppRequest()
        {
            // Any permission other than the microphone, including the camera, is logged as
            // storage.
            if (_permission == _permissionProxy.microphonePermission)
            {
                _sharjahEventProxy.SendPermissionAppears(SharjahEventProxy.PermissionType.录音权限,
                    SharjahEventProxy.WindowStyle.产品设计);
            }
            else
            {
                _sharjahEventProxy.SendPermissionAppears(SharjahEventProxy.PermissionType.存储权限,
                    SharjahEventProxy.WindowStyle.产品设计);
            }
        }

        /// <summary>
        /// 产品弹窗权限请求结果埋点
        /// </summary>
        private void SendAppRequestResult(bool isCertain, bool isSuccess)
        {
            if (_permission == _permissionProxy.microphonePermission)
            {
                _sharjahEventProxy.SendPermissionResults(SharjahEventProxy.PermissionType.录音权限,
                    SharjahEventProxy.WindowStyle.产品设计, isCertain, isSuccess);
            }
            else
            {
                _sharjahEventProxy.SendPermissionResults(SharjahEventProxy.PermissionType.存储权限,
                    SharjahEventProxy.WindowStyle.产品设计, isCertain, isSuccess);
            }
        }

        /// <summary>
        /// 系统弹窗权限请求结果埋点
        /// </summary>
        private void SendRequestResult(bool isSuccess)
        {
            // The same flag is passed as both the certain and the success values, so a
            // system-prompt denial counts as not confirmed.
            if (_permission == _permissionProxy.microphonePermission)
            {
                _sharjahEventProxy.SendPermissionResults(SharjahEventProxy.PermissionType.录音权限,
                    SharjahEventProxy.WindowStyle.系统自带, isSuccess, isSuccess);
            }
            else
            {
                _sharjahEventProxy.SendPermissionResults(SharjahEventProxy.PermissionType.存储权限,
                    SharjahEventProxy.WindowStyle.系统自带, isSuccess, isSuccess);
            }
        }
    }
}
