/*
 * Drives the save-certificate button. A click checks free disk space and the platform's photo or
 * storage permission. It then either sends the download-certificate notification or opens a
 * settings prompt. InitImageDate renders a certificate sprite into a PNG through a child
 * SaveCertificateImageWidget, which is loaded once and reused while the sprite name stays the
 * same, and passes the file path to the native album-save protocol. Initialize registers a handler
 * for SAVE_ALBUM_CALLBACK whose status codes become log lines and, for some failures, toasts;
 * OnDispose removes the click listener and that handler again.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using static XPI.Res;
using System;
using Babybus.Evo.Product;
using Babybus.Uno;
using System.Collections.Generic;
using UnityEngine.UI;
using static XPI.Sys;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Hotfix.ChineseCharacter
{
    public class SaveButtonWidget : BaseWidget
    {
        private bool _isNotClick = false;
        private SaveCertificateImageWidget _imageWidget = null;
        private GameObject _saveCertificateImageObj = null;
        private string _picturePath;
        public const string AB = "awardencouragement.seg/prefab/savebutton.prefab";
        protected override void Initialize()
        {
            base.Initialize();
            Self_Button.onClick.AddListener(ButtonClicked);
            // Registered per widget instance and unregistered in OnDispose, so this handler only
            // receives album-save status codes while the widget is alive.
            NativeCallbackInterface.RegisterHandler("SAVE_ALBUM_CALLBACK", SaveAlbumCallback);
        }
        private void ButtonClicked()
        {
            if (_isNotClick)
            {
                return;
            }
            RequestPermission();
        }
        private void RequestPermission()
        {
            // 先验证存储空间是否充足
            if (XPI.Sys.Info.FreeDiskSpace <= 50)
            {
                AppCore.Facade.SendNotification("appcmd_show_simple_tip", SimpleTipType.设备空间不足);
                return;
            }
            var permissionProxy = AppCore.Facade.GetProxy<PermissionProxy>("PermissionProxy");
            // Without the permission proxy the click does nothing and shows no tip.
            if (permissionProxy == null)
            {
                return;
            }
            NativeProtocolProxy nativeProtocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
            bool hasPermission = false;
            if (XPI.Sys.Info.IsIOSPlatform)
            {   // iOS平台 需要判断相册读写权限
                hasPermission = nativeProtocolProxy.HasPermission(permissionProxy.photolibaryPermission);
            }
            else
            {   // android平台 需要判断存储读写权限或读媒体图片权限
                // On Android either the external-storage write permission or the media-image read
                // permission is enough.
                hasPermission = nativeProtocolProxy.HasPermission(permissionProxy.writeExternalPermission) || nativeProtocolProxy.HasPermission(permissionProxy.readMediaImages);
            }
            if (hasPermission)
            {
                // With permission the button saves nothing itself; it sends the download
                // notification and returns.
                AppCore.Facade.SendNotification("awardwallcmds_download_certificate_image");
                return;

            }
            // 调用存储权限设置弹窗
            AppCore.UI.Show(Hotfix.ChineseCharacter.Main.UIs.WndSettingView, "保存奖状，需要<color=#EF9714>存储权限</color>哦。快去开启吧！", "awardwallcmds_open_system_setting_view", "awardwallcmds_cancel_system_setting_view", false, "开启", 50);
        }
        /// <summary>
        /// The loaded renderer is reused only when it was built for a sprite with the same name;
        /// otherwise its GameObject is destroyed and a fresh prefab instance is loaded. The
        /// renderer caches its PNG path, so for an unchanged sprite name the earlier file is handed
        /// to the album again without re-rendering.
        /// </summary>
        public async UniTaskVoid InitImageDate(Sprite certificateSprite)
        {
            if (_imageWidget != null && certificateSprite.name != _imageWidget.spriteName)
            {
                GameObject.Destroy(_imageWidget.gameObject);
                _imageWidget = null;
            }

            bool res = false;
            if (_imageWidget == null)
            {
                // res holds whether the load was cancelled; when the renderer is reused it stays
                // false and rendering goes ahead directly.
                res = await LoadImageGo().SuppressCancellationThrow();
            }
            if (!res && IsDisposed == false)
            {
                // A failed or skipped load leaves _imageWidget null, and the method ends quietly
                // with nothing saved.
                if (_imageWidget != null)
                {
                    // AsUniTask bridges the Task returned by InitCertificate; a cancellation comes
                    // back as IsCanceled instead of an exception, and Result can be null when no
                    // file was produced.
                    var certificateResult = await _imageWidget.InitCertificate(certificateSprite).AsUniTask(true).SuppressCancellationThrow();
                    res = certificateResult.IsCanceled;
                    _picturePath = certificateResult.Result;
                    if (!res)
                    {
                        if (IsDisposed == false)
                        {
                            XPI.Log.Info("保存奖状图片路径=====" + _picturePath, Color.cyan);
                            SaveImageToAlbum(_picturePath);

                        }

                    }
                }

            }

        }
        private async UniTask LoadImageGo()
        {
            IRes<GameObject> result = null;
            var processed = await AppCore.Res.LoadAsync<GameObject>(SaveCertificateImageWidget.AB, Token).AsUniTask(true).SuppressCancellationThrow();
            result = processed.Result;
            // The implicit bool of the loaded UnityEngine.Object rejects a missing or destroyed
            // asset, and the disposed check keeps a late load from attaching to a dead widget.
            if (!IsDisposed && !processed.IsCanceled && result?.Result)
            {
                var saveCertificateImageObj = GameObject.Instantiate(result.Result);
                _imageWidget = AddWidget<SaveCertificateImageWidget>(saveCertificateImageObj.transform);
            }
        }
        private void SaveAlbumCallback(BBJsonObject obj)
        {
            // Only codes 2, 3 and 6 show a toast; 1, 4 and 5 are only logged, and any other code
            // is ignored.
            switch (obj.AsInt())
            {
                case 1://表示成功；
                    XPI.Log.Info("回调: 1表示成功");
                    break;
                case 2://表示未知错误；
                    XPI.Log.Info("回调: 2:表示未知错误；");
                    AppCore.Facade.SendNotification("appcmd_skip_show_toast", "奖状下载失败");
                    break;
                case 3://表示无存储权限；
                    XPI.Log.Info("回调: 3表示无存储权限；");
                    AppCore.Facade.SendNotification("appcmd_skip_show_toast", "保存相册权限未开启，无法保存奖状");
                    break;
                case 4://表示文件未找到；
                    XPI.Log.Info("回调: 4表示文件未找到");
                    break;
                case 5://表示文件错误(不是以.png结尾)；
                    XPI.Log.Info("回调: 5表示文件错误(不是以.png结尾)；");
                    break;
                case 6://表示SD卡已满；
                    XPI.Log.Info("回调: 6表示SD卡已满");
                    AppCore.Facade.SendNotification("appcmd_skip_show_toast", "内存已满，下载失败");
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Returns nothing, so whether the save succeeded is not visible from this call.
        /// </summary>
        public static void SaveImageToAlbum(string filePath)
        {
            Dictionary<string, object> openArgs = new Dictionary<string, object>();
            openArgs["filePath"] = filePath;
            OpenProtocol.Invoke("util/saveImageToAlbum", openArgs);
        }
        protected override void OnDispose()
        {
            base.OnDispose();
            // RemoveAllListeners drops every listener on this Button, not only ButtonClicked.
            Self_Button.onClick.RemoveAllListeners();
            NativeCallbackInterface.UnRegisterHandler("SAVE_ALBUM_CALLBACK", SaveAlbumCallback);
        }
        public Button Self_Button { get; private set; }
        public SaveButtonWidget(Transform transform) : base(transform) { }
        protected SaveButtonWidget(Transform transform, object parent) : base(transform, parent) { }
        protected override void InitFinder()
        {
            base.InitFinder();
            // The Button is taken from this widget's own transform, so the prefab root must carry
            // one; Initialize and OnDispose both use it.
            Self_Button = transform.GetComponent<Button>();
        }
    }
}
