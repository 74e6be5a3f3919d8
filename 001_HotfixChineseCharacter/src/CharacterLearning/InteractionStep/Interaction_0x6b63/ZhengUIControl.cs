/*
 * Drives the window's camera-frame and photo animations. SetData caches the view's parts and
 * starts with the frame hidden. IsShowCameraFrame either hides the frame at once or fades and
 * scales it in. GetCameraFramePos maps a normalized offset onto the frame's raw image in world
 * space. SetPhotoImageAndFly puts a texture on the photo, hides the frame and runs a DOTween
 * sequence that moves the photo onto the progress-bar icon. It then sends notices so the bar
 * advances, and calls the caller's callback 0.4 s later.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6b63
{
    public class ZhengUIControl : BaseWidgetWithSObject
    {
        public Transform CamFrame { get; private set; }
        public Transform CamPhoto { get; private set; }
        public GameObject ShowPhotoEf { get; private set; }
        public GameObject MoveToSliderEf { get; private set; }

        public Image bMaskImage;
        public Image maskImage;
        private Image _camFrameImg;

        private Color _oriWMaskColor;
        private RawImage _rawImage;
        private RawImage _photoImage;
        private Sequence _sq;

        //计算
        private Vector3[] _corners;
        private RectTransform _rectTransform;
        private float _width;
        private float _height;

        protected ZhengUIControl(Transform transform)
            : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public ZhengUIControl SetData(UI_Wnd_0x6b63View view)
        {
            CamFrame = view.CamFrame.transform;
            CamPhoto = view.CamPhoto.transform;
            ShowPhotoEf = view.ShowPhotoEF;
            MoveToSliderEf = view.MoveToSliderEF;
            bMaskImage = view.BMaskImage_Image;
            maskImage = view.MaskImage_Image;
            // The child indices depend on the prefab order: frame child 1's first child holds the
            // RawImage, and frame child 2 holds the frame Image.
            _rawImage = CamFrame.GetChild(1).GetChild(0).GetComponent<RawImage>();
            _photoImage = CamPhoto.GetChild(0).GetChild(0).GetComponent<RawImage>();
            _camFrameImg = CamFrame.GetChild(2).GetComponent<Image>();
            // Hiding only disables the mask and does not touch its color, so the original color
            // read on the next line is still the prefab's.
            IsShowCameraFrame();
            _oriWMaskColor = maskImage.color;
            ShowPhotoEf.SetActive(false);
            MoveToSliderEf.SetActive(false);
            return this;
        }

        public void SetRawImage(RenderTexture tex)
        {
            _rawImage.texture = tex;
        }

        public Vector3 GetCameraFramePos(Vector3 viewPos)
        {
            // Measures only on the first call. Later calls reuse that width and height, so a frame
            // scaled afterwards (it tweens from 1.15 to 0.95) keeps the first size.
            if (null == _rectTransform)
            {
                _rectTransform = _rawImage.GetComponent<RectTransform>();
                _corners = new Vector3[4];
                _rectTransform.GetWorldCorners(_corners);
                // GetWorldCorners returns bottom-left, top-left, top-right, bottom-right. Corner 3
                // minus corner 0 gives the width, and corner 1 minus corner 0 gives the height.
                _width = _corners[3].x - _corners[0].x;
                _height = _corners[1].y - _corners[0].y;
            }

            // Offsets from the RawImage pivot. For example, with a width of 400, a height of 300
            // and viewPos (0.5, -0.25), the offset is (200, -75, 0).
            return _rectTransform.position + new Vector3(_width * viewPos.x, _height * viewPos.y, 0);
        }

        public void IsShowCameraFrame(bool isShow = false, TweenCallback showCallback = null)
        {
            // Hiding is instant. The frame image's alpha is reset to 0, so the next show fades in
            // from fully transparent.
            if (false == isShow)
            {
                maskImage.enabled = isShow;
                CamFrame.gameObject.SetActive(false);
                _camFrameImg.color = new Color(1, 1, 1, 0);
                return;
            }

            maskImage.enabled = isShow;
            // The mask is restored to its original color before it fades to alpha 0.5 over 0.4 s.
            // Each show therefore starts from the same look.
            maskImage.color = _oriWMaskColor;
            //遮罩透明度 
            maskImage.DOFade(0.5f, 0.4f).SetLink(maskImage.gameObject);
            CamFrame.gameObject.SetActive(true);
            CamFrame.localScale = Vector3.one * 1.15f;
            _camFrameImg.DOFade(1f, 0.4f).SetLink(_camFrameImg.gameObject);
            Audio.Sound.Play("z_0x6b63.seg/audio/sound/sfxcgxzzheng14607.ogg", false);
            // The frame shrinks from 1.15 to 0.95 over 0.4 s, and showCallback runs only when this
            // scale tween completes.
            CamFrame.DOScale(0.95f, 0.4f).SetEase(Ease.Linear).SetLink(CamFrame.gameObject)
                .OnComplete(() => { showCallback?.Invoke(); });
        }

        public void SetPhotoImageAndFly(Texture tex, int index, GameObject cameraObj, TweenCallback callback,
            TweenCallback setIdleCallBack)
        {
            _photoImage.texture = tex;
            // Moves the camera object to layer 0 before the frame is hidden and the photo flies.
            ChineseCharacterUtility.ChangeLayer(cameraObj.transform, 0);
            IsShowCameraFrame();
            CamPhotoFlyToSlider(index, callback, setIdleCallBack);
        }

        //拍照片飞向滑条动画
        private void CamPhotoFlyToSlider(int index, TweenCallback callback, TweenCallback setIdleCallBack)
        {
            bMaskImage.enabled = true; //开启遮罩
            CamPhoto.gameObject.SetActive(true);
            // DOKill on CamPhoto also kills an earlier run of this sequence, because the sequence
            // is targeted at CamPhoto at the end. The reset to zero scale, rotation and position
            // then gives each run the same start.
            CamPhoto.DOKill();
            CamPhoto.localScale = Vector3.zero;
            CamPhoto.localEulerAngles = Vector3.zero;
            CamPhoto.localPosition = Vector3.zero;
            _sq = DOTween.Sequence().SetLink(gameObject);
            Vector3 barIconScreenPos = AppCore.Facade.GetProxy<ProgressBarProxy>("ProgressBarProxy")
                .GetBarIconScreenPos();
            // Keeps the photo's screen depth but takes the icon's screen x and y. Converting back
            // through the UI camera gives a world point over the icon at the photo's depth.
            Vector3 camPhotoWorldPosToScreenPos = AppCore.UI.uiCamera.WorldToScreenPoint(CamPhoto.transform.position);
            camPhotoWorldPosToScreenPos.x = barIconScreenPos.x;
            camPhotoWorldPosToScreenPos.y = barIconScreenPos.y;
            Vector3 targetWorldPos = AppCore.UI.uiCamera.ScreenToWorldPoint(camPhotoWorldPosToScreenPos);
            // Timeline: 0.3 s grow to 0.95 with a 360° spin, effect on, 2 s hold, mask off, 0.2 s
            // shrink to 0.3, then setIdleCallBack, then a 0.4 s arc flight while shrinking to 0.1.
            // That is about 2.9 s before the progress-bar notices.
            _sq.Append(CamPhoto.DOScale(Vector3.one * 0.95f, 0.3f).SetEase(Ease.Linear).SetLink(gameObject))
                .Join(CamPhoto.DOLocalRotate(new Vector3(0, 0, 360), 0.3f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear)
                    .SetLink(gameObject))
                .AppendCallback(() => { ShowPhotoEf.SetActive(true); })
                .AppendInterval(2)
                .AppendCallback(() =>
                {
                    bMaskImage.enabled = false; //关闭遮罩
                    ShowPhotoEf.SetActive(false);
                })
                .Append(CamPhoto.DOScale(Vector3.one * 0.3f, 0.2f).SetEase(Ease.Linear).SetLink(gameObject))
                .AppendCallback(() =>
                {
                    setIdleCallBack?.Invoke();
                    MoveToSliderEf.SetActive(true);
                    //播放飞的音效
                    Audio.Sound.Play("z_0x6b63.seg/audio/sound/sfxcgxzzheng14605.ogg", false);
                })
                .Append(DoPathToTargetPos(CamPhoto.transform, targetWorldPos, 0.5f, 150f, 0.4f, null, Ease.InQuart,
                    PathType.CatmullRom)) //飞到 进度条 小图标的中心
                .Join(CamPhoto.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 0.4f).SetEase(Ease.InExpo).SetLink(gameObject))
                .AppendCallback(() =>
                {
                    AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar_reaction_effect",
                        ProgressBarReactionEffectType.通用UI拖尾反馈01); //进度条拖尾
                    //进度条往前进
                    AppCore.Facade.SendNotification("interactionstepcmds_upprecent_progress_bar");
                    // The trail effect is hidden and callback runs 0.4 s after the bar notices, on
                    // RefSObject.
                    ChineseCharacterUtility.Invoke(RefSObject, 0.4f, () =>
                    {
                        MoveToSliderEf.SetActive(false);
                        callback?.Invoke();
                    });
                })
                .SetTarget(CamPhoto);
        }

        /// <summary>
        /// Builds a three-point path whose middle point is raised above the straight line. Moving
        /// from (0,0,0) to (200,100,0) with rate 0.5 and upHeight 150 gives a middle point of
        /// (100,200,0).
        /// </summary>
        public static Tween DoPathToTargetPos(Transform tf, Vector3 endPos, float rate = 0.5f, float upHeight = 1.5f,
            float time = 0.5f, TweenCallback complete = null, Ease ease = Ease.Linear,
            PathType pathType = PathType.CatmullRom)
        {
            Vector3[] waypoints = new Vector3[3];
            waypoints[0] = tf.position;
            waypoints[2] = endPos;
            waypoints[1] = (waypoints[2] - waypoints[0]) * rate + waypoints[0] + Vector3.up * upHeight;
            return tf.DOPath(waypoints, time, pathType).SetEase(ease).OnComplete(() => { complete?.Invoke(); });
        }
    }
}
