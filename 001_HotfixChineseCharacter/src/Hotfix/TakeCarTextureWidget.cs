/*
 * Renders an object into a PNG file with a dedicated camera. TakePicture moves the target under
 * the anchor child, resets it and puts it on this widget's layer. It then points the camera at a
 * square RenderTexture whose size comes from GlobalConfigProxy.CarTexSize. After 100 ms it reads
 * the pixels and saves them, and after a further 200 ms it turns the camera off. IsDisposed is
 * checked after each wait.
 */
using System.Threading.Tasks;
using static Hotfix.AppCore;
using UnityEngine;

namespace Hotfix
{
    public class TakeCarTextureWidget : BaseWidget
    {
        public const string AB = "vehicleworld/prefab/takecartexture.prefab";
        /// <summary>
        /// 专门截图用的相机
        /// </summary>
        public Camera cam;

        /// <summary>
        /// 用于截取的物体挂载在此下面
        /// </summary>
        public Transform targetPoint;

        protected TakeCarTextureWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Relies on the child order: the capture camera is child 0 and the anchor is child 1.
            cam = transform.GetChild(0).GetComponent<Camera>();
            targetPoint = transform.GetChild(1);
        }

        public async Task TakePicture(Transform target, string savePath, string name)
        {
            // The target is left under `targetPoint` afterwards, and the caller decides what
            // happens to it.
            target.SetParent(targetPoint);
            target.Reset();
            target.ChangeLayer(gameObject.layer);
            var globalConfigProxy = Facade.GetProxy<GlobalConfigProxy>("GlobalConfigProxy");
            // A 24-bit depth buffer lets the target's own surfaces hide each other correctly in
            // the render.
            var rt = new RenderTexture(globalConfigProxy.CarTexSize, globalConfigProxy.CarTexSize, 24)
            {
                autoGenerateMips = false
            }; //创建rt
            cam.targetTexture = rt;
            cam.enabled = true;
            await Task.Delay(100); //延迟让截屏的物品有时间正确显示
            
            // If the widget was disposed during the wait, the RenderTexture is destroyed and
            // nothing is saved.
            if (IsDisposed)
            {
                Object.Destroy(rt);
                return;
            }
            var pre = RenderTexture.active;
            // ReadPixels reads from the active RenderTexture, so `rt` is swapped in and the
            // previous one is restored afterwards.
            RenderTexture.active = rt;
            Texture2D t2d = new Texture2D(rt.width, rt.height, TextureFormat.ARGB32, false);
            t2d.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
            TextureSaveTool.SaveTex(t2d, savePath, name + ".png");
            Object.Destroy(t2d);
            
            RenderTexture.active = pre;
            await Task.Delay(200);
            // The camera is switched off only if it still targets this call's texture, so a later
            // overlapping call that set its own texture is left alone.
            if (!IsDisposed && cam.targetTexture == rt)
            {
                cam.targetTexture = null;
                cam.enabled = false;
            }
            Object.Destroy(rt);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            cam.enabled = false;
            cam.targetTexture = null;
            // Disposal destroys the whole capture object as well.
            Object.Destroy(gameObject);
        }
    }
}
