/*
 * Renders the child camera into a render texture that is loaded asynchronously. InitFinder finds
 * the camera and disables it. Initialize starts the load. The texture is assigned and the camera
 * enabled only when the load succeeds and the widget is still alive. OnDispose turns the camera
 * off and clears its target.
 */
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    /// <summary>
    /// 3D物体投影相机
    /// </summary>
    public class CameraShadowWidget : BaseWidgetWithSObject
    {
        /// <summary>
        /// 投影相机
        /// </summary>
        private Camera _shadowCamera;

        protected CameraShadowWidget(Transform trans) : base(trans)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _shadowCamera = transform.GetComponentInChildren<Camera>();
            _shadowCamera.enabled = false;
        }

        protected override void Initialize()
        {
            base.Initialize();
            if (null != _shadowCamera)
            {
                SetShadowRT();
            }
        }

        private async void SetShadowRT()
        {
            // The token is taken before the await so the load belongs to this widget's lifetime.
            var token = Token;
            var res = await AppCore.Res.LoadAsync<RenderTexture>("_segment#characterlearningmanager/texture/shadowrt.rendertexture", token);
            
            // The widget may be disposed during the await. Touching the camera then would switch
            // it back on after OnDispose turned it off.
            if (IsDisposed ||
                !res.IsLoaded)
            {
                return;
            }

            _shadowCamera.targetTexture = res.Result;
            _shadowCamera.enabled = true;
        }

        protected override void OnDispose()
        {
            if (null != _shadowCamera)
            {
                _shadowCamera.enabled = false;
                _shadowCamera.targetTexture = null;
            }

            base.OnDispose();
        }
    }
}
