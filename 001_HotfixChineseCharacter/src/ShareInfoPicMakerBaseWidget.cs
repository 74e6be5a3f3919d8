/*
 * Renders a sprite through a dedicated camera into a temporary RenderTexture, saves the result as
 * a PNG under the persistent data path, and returns the file path. InitFinder caches the camera
 * and the sprite renderer. Init sizes the capture to the sprite's texture and frames the camera.
 * GetPicturePath then renders, waits a couple of frames, reads the pixels back and writes the
 * file. Init and GetPicturePath share the _isGettingPicture flag, so neither restarts while a
 * capture is running. A subclass can fill in the scene content before the capture.
 */
using System.IO;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 分享图片工厂基类
    /// </summary>
    public class ShareInfoPicMakerBaseWidget : BaseWidget
    {
        /// <summary>
        /// 图片像素大小
        /// </summary>
        protected Vector2 _picSize;

        /// <summary>
        /// 是否获取图片中
        /// </summary>
        protected bool _isGettingPicture;
        /// <summary>
        /// Temporary RenderTexture from the last capture; OnDispose returns it to Unity's pool.
        /// </summary>
        private RenderTexture _rt;

        public GameObject Camera { get; private set; }
        public Camera Camera_Camera { get; private set; }
        public GameObject Pic { get; private set; }
        public SpriteRenderer Pic_SpriteRenderer { get; private set; }

        protected ShareInfoPicMakerBaseWidget(Transform trans) : base(trans)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Camera = BaseView.FindObject("Camera", transform);
            Camera_Camera = Camera.GetComponent<Camera>();
            Pic = BaseView.FindObject("Pic", transform);
            Pic_SpriteRenderer = Pic.GetComponent<SpriteRenderer>();
        }

        protected override void Initialize()
        {
            base.Initialize();
            transform.position = Vector3.one * -1000;
        }
        /// <summary>
        /// 初始化图片规格, 这里一定是先通过Load方法替换场景图片, 然后再初始化
        /// 否则"清晰度"这一项算不了
        /// </summary>
        public void Init(Sprite sprite)
        {
            if (_isGettingPicture) return;
            if (null != sprite)
            {
                Pic_SpriteRenderer.sprite = sprite;
            }
            // The size comes from the sprite's whole texture, so a 1080 by 1920 texture gives a
            // 1080 by 1920 capture.
            _picSize.x = Pic_SpriteRenderer.sprite.texture.width;
            _picSize.y = Pic_SpriteRenderer.sprite.texture.height;
            // Orthographic size is half the visible height in world units. A 1920-pixel-high
            // texture at 100 pixels per unit gives 9.6, so the camera frames exactly the sprite's
            // height.
            Camera_Camera.orthographicSize = _picSize.y / Pic_SpriteRenderer.sprite.pixelsPerUnit * 0.5f;
            // The sprite stays hidden until GetPicturePath turns it on for the capture.
            Pic.SetActive(false);
        }
        public async UniTask<string> GetPicturePath()
        {
            if (_isGettingPicture) return null;
            _isGettingPicture = true;
            Pic.SetActive(true);
            _rt = RenderTexture.GetTemporary((int)_picSize.x, (int)_picSize.y, 24, RenderTextureFormat.ARGB32);
            _rt.name = "share rt";
            //可能是镜头没渲染导致的问题, 只能延迟一段时间
            Camera_Camera.targetTexture = _rt;
            Camera_Camera.enabled = true;
            // Waits about two frames so the camera has rendered into the target. At 60 fps
            // deltaTime is about 0.0167, which gives 16 ms times 2 = 32 ms. Cancellation is
            // suppressed, so a widget torn down during the wait is caught by the IsDisposed check
            // below.
            await UniTask.Delay((int)(Time.deltaTime * 1000) * 2).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return null;
            }
            // Pixels are read while the camera still targets _rt. The camera is disabled and the
            // flag cleared only afterwards, and then the whole widget is hidden.
            string path = SaveTexture(_rt);
            Camera_Camera.enabled = false;
            Camera_Camera.targetTexture = null;
            _isGettingPicture = false;
            gameObject.SetActive(false);
            return path;
        }

        /// <summary>
        /// Writes to a fixed file name in a ShareTexture folder, so each capture replaces the
        /// previous file. The temporary Texture2D is destroyed once it has been encoded and
        /// written.
        /// </summary>
        public string SaveTexture(RenderTexture rt)
        {
            Texture2D tex = GetRenderTexturePixels(rt);
            var bytes = tex.EncodeToPNG();
            //先默认存在安装包内部路径下
            var dir = Application.persistentDataPath + $"/{"ShareTexture"}";
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            string fileName = "ShareTex.png";
            string path = dir + "/" + fileName;
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            File.WriteAllBytes(path, bytes);
            UnityEngine.Object.Destroy(tex);
            return path;
        }

        private Texture2D GetRenderTexturePixels(RenderTexture rt)
        {
            // ReadPixels copies from the active RenderTexture, so rt must be made active first;
            // active is cleared again afterwards.
            RenderTexture.active = rt;
            Texture2D tex = new Texture2D(rt.width, rt.height, TextureFormat.ARGB32, false);
            tex.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
            tex.Apply();
            RenderTexture.active = null;
            return tex;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Returns the temporary texture to Unity's pool before the widget's GameObject is
            // destroyed.
            if (null != _rt)
            {
                RenderTexture.ReleaseTemporary(_rt);
            }
            if (null != gameObject)
            {
                gameObject.SetActive(false);
                UnityEngine.Object.Destroy(gameObject);
            }
        }
    }
}
