/*
 * Shows one book page as a texture on a RawImage, and exposes the render texture of the page's
 * UICamera child.
 */
using XPI;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.AgeReading
{
    /// <summary>
    /// 国学单页widget
    /// </summary>
    public class ArBookPageWidget : BaseWidget
    {
        #region 变量定义

        private RawImage _rawImage;

        /// <summary>
        /// Taken from the UICamera's targetTexture in InitFinder, so it is null when that camera
        /// has no target.
        /// </summary>
        public RenderTexture currentRenderTex;
        #endregion

        #region 对外接口

        public void SetPageState(Texture2D texture2D)
        {
            _rawImage.texture = texture2D;
        }

        /// <summary>
        /// Clears the displayed texture without destroying it; it does nothing when _rawImage is
        /// null.
        /// </summary>
        public void RemovePageTex()
        {
            if (_rawImage != null)
            {
                _rawImage.texture = null;
            }
        }
        #endregion

        protected ArBookPageWidget(Transform transform) : base(transform) { }


        /// <summary>
        /// ！！！自动生成！！！
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            currentRenderTex=BaseView.FindObject("UICamera", transform).GetComponent<Camera>().targetTexture;
            _rawImage=BaseView.FindObject("通用Panel/底/Mask/图片", transform).GetComponent<RawImage>();
        }
    }
}
