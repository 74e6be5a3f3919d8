/*
 * Cloud overlay that scales itself to cover the UI root on initialisation and plays its open
 * animation on request, reporting completion through a timer.
 */
using static Hotfix.AppCore;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.History
{
    public class CloudWidget : BaseWidget
    {
        protected CloudWidget(Transform transform) : base(transform)
        {
        }
        protected override void Initialize()
        {
            RectTransform ownerRect = transform.GetComponent<RectTransform>();
            RectTransform rootRect = AppCore.UI.UIRoot.GetComponent<RectTransform>();
            if (ownerRect == null || rootRect == null)
            {
                return;
            }
            Vector2 deviceAspcect = new Vector2(rootRect.rect.width, rootRect.rect.height);
            Vector2 imageSize = ownerRect.sizeDelta;
            float physicAspect = deviceAspcect.x / deviceAspcect.y;
            // Cover fit: an image wider than the screen matches height, otherwise width, so no
            // edge shows. For example, a 1920×1080 root (1.78) and a 2000×1000 image (2.0) give
            // 1080/1000 = 1.08.
            float imageScale = imageSize.x / imageSize.y > physicAspect ? deviceAspcect.y / imageSize.y : deviceAspcect.x / imageSize.x;
            ownerRect.localScale = Vector3.one * imageScale;
        }

        /// <summary>
        /// 打开云朵，并且返回打开完成回调
        /// </summary>
        /// <param name="openCallback"></param>
        public void OpenCloud(System.Action openCallback = null)
        {
            transform.GetComponent<Animator>().SetTrigger("Open");
            // The callback runs after a fixed 1 s on the scene timer, not on an animation event.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                openCallback?.Invoke();
            }, 1f);
        }
    }
}
