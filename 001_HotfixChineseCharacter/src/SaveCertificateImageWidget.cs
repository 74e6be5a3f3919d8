/*
 * Renders a certificate offscreen to a PNG file. The widget's own camera draws a sprite plus award
 * text into a temporary RenderTexture, and the pixels are written under the app's persistent data
 * folder. InitCertificate runs the steps in order: Init sizes the camera to the sprite, InitInfo
 * fills in the name, info and date from the AwardInfo held by AwardEncouragementProxy, and
 * GetPicturePath renders and saves. The resulting path is cached in picturePath, so later calls
 * return it without rendering again, and _isGettingPicture blocks a second render while one is
 * waiting for its frames.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TMPro;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter
{
    public class SaveCertificateImageWidget : BaseWidget
    {
        /// <summary>
        /// Pixel width and height of the sprite's texture, set by Init and doubled for the
        /// RenderTexture size.
        /// </summary>
        protected Vector2 _picSize;
        /// <summary>
        /// True from the start of a render until its file is saved; while it is set, Init does
        /// nothing and GetPicturePath returns null.
        /// </summary>
        protected bool _isGettingPicture = false;
        /// <summary>
        /// Kept after a render and released either before the next render or in OnDispose.
        /// </summary>
        private RenderTexture _rt;
        /// <summary>
        /// Read by SaveButtonWidget to decide whether this instance can be reused for a new sprite.
        /// </summary>
        public string spriteName = null;
        public string picturePath = null;
        public const string AB = "awardencouragement.seg/prefab/savecertificateimage.prefab";

        protected override void Initialize()
        {
            base.Initialize();
            this.transform.position = Vector3.one * -1000;
        }
        public async Task<string> InitCertificate(Sprite sprite)
        {
            spriteName = sprite.name;
            // A cached path skips Init, InitInfo and rendering entirely, even if AwardInfo has
            // changed since.
            if (StringExtention.IsNullOrEmpty(picturePath))
            {
                Init(sprite);
                // If InitInfo fails, nothing is rendered and the still-empty picturePath is
                // returned.
                if (InitInfo())
                {

                    // result is the cancellation flag, not success; a null path from a render
                    // already in progress falls through to return the still-empty picturePath.
                    var (result, path) = await GetPicturePath().SuppressCancellationThrow();
                    if (!result)
                    {
                        if (!StringExtention.IsNullOrEmpty(path))
                        {//这个路径需要先保存一下，才能保存到图片库中。
                            return picturePath = path;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            return picturePath;
        }
        public void Init(Sprite sprite)
        {
            if (_isGettingPicture)//正在获取图片
            {
                return;
            }
            // A null sprite keeps whatever sprite the renderer already has, and the sizing below
            // then uses that one.
            if (null != sprite)
            {
                Pic_SpriteRenderer.sprite = sprite;
            }
            _picSize.x = Pic_SpriteRenderer.sprite.texture.width;
            _picSize.y = Pic_SpriteRenderer.sprite.texture.height;
            // Orthographic size is half the view height in world units, so the texture's full
            // height fills the frame: a 1000-pixel-high texture at 100 pixels per unit gives size
            // 5, a 10-unit-high view.
            Camera_Camera.orthographicSize = _picSize.y / Pic_SpriteRenderer.sprite.pixelsPerUnit * 0.5f;
            Pic.SetActive(false);
        }

        public async UniTask<string> GetPicturePath()
        {
            if (_isGettingPicture)//正在获取图片
            {
                return null;
            }
            _isGettingPicture = true;
            Pic.SetActive(true);
            // Renders at twice the texture size, so an 800x600 texture is captured at 1600x1200
            // with a 24-bit depth buffer.
            var width = (int)(_picSize.x * 2);
            var height = (int)(_picSize.y * 2);
            if (_rt != null)
                RenderTexture.ReleaseTemporary(_rt);
            _rt = RenderTexture.GetTemporary(width, height, 24, RenderTextureFormat.ARGB32);
            _rt.name = "share rt";
            Camera_Camera.targetTexture = _rt;
            Camera_Camera.enabled = true;

            // Waits about two frames so the enabled camera has drawn into _rt before it is read:
            // at a deltaTime of 0.0167 s this is 16 ms times 2, or 32 ms. Cancellation is
            // swallowed, and the disposed check decides whether to continue.
            await UniTask.Delay((int)(Time.deltaTime * 1000) * 2).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return null;
            }
            var path = SaveTexture(_rt);
            Camera_Camera.enabled = false;
            Camera_Camera.targetTexture = null;
            _isGettingPicture = false;
            // Hides the whole widget after the capture; a later InitCertificate call still returns
            // the cached path.
            this.gameObject.SetActive(false);
            return path;
        }

        public string SaveTexture(RenderTexture rt)
        {

            Texture2D tex2d = GetRenderTexturePixels(rt);
            byte[] bytes = tex2d.EncodeToPNG();
            string path = Application.persistentDataPath + "/CertificateImage";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            // If GetCurrentDateTimeInt yields a value already used, the older file of that name is
            // deleted and replaced.
            var imagename = string.Format("CertificateImage{0}.png", ChineseCharacterUtility.GetCurrentDateTimeInt());

            string fileName = path + "/" + imagename;
            if (File.Exists(fileName))
                File.Delete(fileName);
            File.WriteAllBytes(fileName, bytes);
            GameObject.Destroy(tex2d);
            return fileName;
        }
        private Texture2D GetRenderTexturePixels(RenderTexture rt)
        {
            // ReadPixels copies from whichever RenderTexture is active, so rt is made active first
            // and the active target is reset to null afterwards.
            RenderTexture.active = rt;
            var t2d = new Texture2D(rt.width, rt.height, TextureFormat.ARGB32, false);
            t2d.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
            t2d.Apply();
            RenderTexture.active = null;
            return t2d;
        }

        public bool InitInfo()
        {
            // Without the proxy an error is logged, and the false result stops InitCertificate
            // from rendering.
            AwardEncouragementProxy proxy = AppCore.Facade.GetProxy<AwardEncouragementProxy>(AwardEncouragementProxy.NAME);
            if (proxy == null)
            {
                XPI.Log.Error("找不到奖状proxy");
                return false;
            }
            AwardInfo awardInfo = proxy.AwardInfo;
            Transform useTransform = null;
            // type 0 selects the Type0 layout and any other value selects Type1; the unused layout
            // is hidden.
            if (awardInfo.type == 0)
            {
                Type0.SetActive(true);
                Type1.SetActive(false);
                useTransform = Type0.transform;

            }
            else
            {
                Type1.SetActive(true);
                Type0.SetActive(false);
                useTransform = Type1.transform;
            }

            if (!StringExtention.IsNullOrEmpty(awardInfo.babyName))
            {
                // The offset below uses the length of the real name even when the nickname setting
                // replaces the shown text with 宝宝.
                var strNum = awardInfo.babyName.Length;
                GameObject name = useTransform.Find("nameText").gameObject;
                StorageBabyInfoProxy storageBabyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");
                string babyName = awardInfo.babyName;
                if (storageBabyInfoProxy.NickNameStatus == true)
                {
                    babyName = "宝宝";
                }
                name.GetComponent<TextMeshPro>().text = babyName;
                RectTransform nameTextInfo = useTransform.Find("nameTextInfo").GetComponent<RectTransform>();
                Vector2 vec = nameTextInfo.anchoredPosition;
                // Names of up to four characters shift left by 0.3 per missing character: a
                // two-character name in layout 0 gets x = -0.228 - 2 * 0.3 = -0.828. Longer names
                // use a fixed x per layout.
                if (strNum <= 4)
                {
                    if (awardInfo.type == 0)
                    {
                        vec.x = -0.228f - ((4 - strNum) * 0.3f);
                    }
                    else
                    {
                        vec.x = 0.02f - ((4 - strNum) * 0.3f);
                    }
                }
                else if (strNum > 4)
                {
                    if (awardInfo.type == 0)
                    {
                        vec.x = 0.07200001f;
                    }
                    else
                    {
                        vec.x = 0.32000002f;
                    }
                }
                nameTextInfo.anchoredPosition = vec;
                name.SetActive(true);
                nameTextInfo.gameObject.SetActive(true);
            }

            if (!StringExtention.IsNullOrEmpty(awardInfo.info))
            {
                // Only integer size tags are rewritten, so <size=40> becomes <size=2.5>, while a
                // tag such as <size=3.5> is left unchanged.
                string pattern = @"<size=\d+>";
                string replacement = "<size=2.5>";
                GameObject info = useTransform.Find("InfoText").gameObject;
                info.GetComponent<TextMeshPro>().text = Regex.Replace(awardInfo.info, pattern, replacement);
            }

            // An empty date hides the whole Signature, including the DateText beneath it.
            if (StringExtention.IsNullOrEmpty(awardInfo.date))
            {
                Signature.SetActive(false);
            }
            else
            {
                DateText_TextMeshPro.text = awardInfo.date;
                Transform signatureTransform = Signature.transform;
                var vec3 = signatureTransform.localPosition;
                if (awardInfo.type == 0)//横向
                {
                    vec3.y = -1.57f;
                }
                else//纵向
                {
                    vec3.y = -1.37f;
                }
                signatureTransform.localPosition = vec3;
            }

            return true;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // The RenderTexture came from GetTemporary, so it goes back to the pool with
            // ReleaseTemporary.
            if (null != _rt)
            {
                RenderTexture.ReleaseTemporary(_rt);
            }

            if (null != gameObject)
            {
                gameObject.SetActive(false);
                GameObject.Destroy(gameObject);
            }
        }
        public GameObject Camera { get; private set; }
        public Camera Camera_Camera { get; private set; }
        public GameObject Pic { get; private set; }
        public SpriteRenderer Pic_SpriteRenderer { get; private set; }
        public GameObject Type0 { get; private set; }
        public GameObject Type1 { get; private set; }
        public GameObject Signature { get; private set; }
        public GameObject DateText { get; private set; }
        public TextMeshPro DateText_TextMeshPro { get; private set; }
        public SaveCertificateImageWidget(Transform transform) : base(transform) { }
        protected SaveCertificateImageWidget(Transform transform, object parent) : base(transform, parent) { }
        /// <summary>
        /// Each path is resolved under this widget's transform, and components are read from the
        /// found objects without checks, so the prefab must contain Camera, Pic, Type0, Type1 and
        /// Signature/DateText.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Camera = FindObject("Camera", transform);
            Camera_Camera = Camera.GetComponent<Camera>();
            Pic = FindObject("Pic", transform);
            Pic_SpriteRenderer = Pic.GetComponent<SpriteRenderer>();
            Type0 = FindObject("Type0", transform);
            Type1 = FindObject("Type1", transform);
            Signature = FindObject("Signature", transform);
            DateText = FindObject("Signature/DateText", transform);
            DateText_TextMeshPro = DateText.GetComponent<TextMeshPro>();
        }
    }
}
