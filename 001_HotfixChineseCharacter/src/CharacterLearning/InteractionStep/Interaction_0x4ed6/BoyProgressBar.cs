/*
 * Runs a progress-bar widget. The bar scales in and out, fills toward a portrait index with a
 * particle flash and a sound, and moves itself every frame to suit the screen's aspect ratio.
 * InitFinder finds the child objects, Awake then caches the RectTransform and the particle system
 * from them, and FindOutside supplies the camera that GetBarPos needs. These must run before the
 * methods that read their results. UpToPercent uses the same index for headPortraitList and for
 * the children of MartTrans, so the two must be in the same order.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using App.Main;
using UnityEngine.UI;
using Babybus.Evo.RemoteControl;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4ed6
{
    public class BoyProgressBar : BaseWidgetWithSObject
    {
        public Transform FireBarTrans { get; private set; }
        public RectTransform MartTrans { get; private set; }
        public RectTransform FullTrans { get; private set; }
        public Camera UICamera { get; private set; }

        public GameObject ArrivedSlideEF { get; private set; }
        ParticleSystem _asEF;
        RectTransform _barRectTran;
        /// <summary>
        /// While true, Update overwrites the bar's anchoredPosition every frame, so any position
        /// set elsewhere is lost.
        /// </summary>
        public bool autoSetPosition = true;

        public List<GameObject> headPortraitList = new List<GameObject>();

        protected BoyProgressBar(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            FireBarTrans = transform;
            MartTrans = BaseView.FindObject("男孩头像", transform).GetComponent<RectTransform>();
            FullTrans = BaseView.FindObject("进度条头像低框/进度条底/满格进度条", transform).GetComponent<RectTransform>();
            ArrivedSlideEF = BaseView.FindObject("UI栏点亮特效", transform);
        }

        void Awake()
        {
            _barRectTran = FireBarTrans as RectTransform;
            _asEF = ArrivedSlideEF.GetComponent<ParticleSystem>();
            // The effect stays inactive until the first UpToPercent call turns it on.
            ArrivedSlideEF.SetActive(false);
        }

        /// <summary>
        /// 控件显示
        /// </summary>
        public void Show(TweenCallback callback = null)
        {
            FireBarTrans.DOScale(1.5f, 0.3f).SetLink(FireBarTrans.gameObject).OnComplete(() => { callback?.Invoke(); });
        }

        /// <summary>
        /// 控件消失
        /// </summary>
        public void Hide()
        {
            FireBarTrans.DOScale(0, 0.3f).SetLink(FireBarTrans.gameObject);
        }

        /// <summary>
        /// 进度条前进
        /// </summary>
        /// <param name="index">头像的索引</param>
        /// <param name="duration">进度条前进的时间</param>
        /// <param name="callback">动画结束执行的行为(UI修改的时候可以影响位置)</param>
        public void UpToPercent(int index, float duration = 0.4f, Action callback = null)
        {
            ArrivedSlideEF.SetActive(true);
            // The index must be valid both for headPortraitList and for the children of MartTrans.
            ArrivedSlideEF.transform.position = headPortraitList[index].transform.position;
            // Calling Stop before Play restarts the burst even if the previous one is still
            // running.
            _asEF.Stop();
            Audio.Sound.Play("z_0x4ed6.seg/audio/sound/sfxcgxzta13506.ogg");
            _asEF.Play();
            // The portrait's own image is turned off and its first child is shown instead, which
            // marks that slot as reached.
            var portrait = MartTrans.GetChild(index).GetComponent<Image>();
            portrait.transform.GetChild(0).gameObject.SetActive(true);
            portrait.enabled = false;
            // The fill's Y scale is tweened to the index itself, while X and Z stay at 1. For
            // example, index 2 gives a Y scale of 2.
            FullTrans.DOScale(new Vector3(1, index, 1), duration).SetLink(FullTrans.gameObject).OnComplete(() =>
            {
                callback?.Invoke();
                if (_asEF == null)
                    XPI.Log.Info($"_asEf is null");
                _asEF.Stop();
            });
        }

        /// <summary>
        /// 获取进度条头像坐标
        /// </summary>
        public Vector2 GetBarPos()
        {
            // Converts the portrait's world position to screen pixels. UICamera is null until
            // FindOutside has run.
            return UICamera.WorldToScreenPoint(MartTrans.position);
        }

        void Update()
        {
            if (autoSetPosition)
            {
                // 适配逻辑，需求更新，目前4比3 和 16比9调整位置
                var screenRatio = (float)Screen.width / Screen.height;
                // Ratios up to 4/3 + 0.05 (about 1.383) use x = -130, and so does the middle band.
                // Only ratios of about 1.728 (16/9 - 0.05) or wider use -150. For example,
                // 1024x768 gives 1.333 and -130, 2560x1600 gives 1.6 and -130, and 1920x1080 gives
                // 1.778 and -150.
                if (screenRatio - 0.05f <= 4f / 3)
                {
                    _barRectTran.anchoredPosition = new Vector2(-130, 25);
                }
                else if (screenRatio + 0.05f >= 16f / 9)
                {
                    _barRectTran.anchoredPosition = new Vector2(-150, 25);
                }
                else
                {
                    _barRectTran.anchoredPosition = new Vector2(-130, 25);
                }
            }
        }

        public void FindOutside(Transform outParent)
        {
            UICamera = BaseView.FindObject("UICamera", outParent).GetComponent<Camera>();
        }
    }
}
