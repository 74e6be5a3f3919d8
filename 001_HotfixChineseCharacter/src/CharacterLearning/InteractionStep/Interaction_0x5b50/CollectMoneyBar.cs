/*
 * Drives a progress-bar widget. It scales the bar root in and out, and fills one segment image of
 * the bar from empty to full while an arrival effect plays. It also reports the marker image's
 * screen position, and, while autoSetPosition is set, repositions the bar every frame by screen
 * aspect ratio. InitFinder looks up every transform the other methods use, so it has to have run
 * before Initialize and before any other method is called.
 */
using DG.Tweening;
using UnityEngine.UI;
using XPI;
using Object = UnityEngine.Object;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5b50
{
    public class CollectMoneyBar : BaseWidgetWithSObject
    {
        public Transform FireBarTrans { get; private set; }

        public RectTransform BarRectTrans { get; private set; }

        public RectTransform MartTrans { get; private set; }

        public GameObject ArrivedSlideEF { get; private set; }

        /// <summary>
        /// While true, Update overwrites the bar's anchoredPosition on every frame, so any position
        /// set elsewhere is lost.
        /// </summary>
        public bool autoSetPosition = false;

        /// <summary>
        /// A RectTransform view of FireBarTrans, cached so Update can set anchoredPosition without
        /// casting every frame.
        /// </summary>
        private RectTransform _barRectTran;

        protected override void Initialize()
        {
            _barRectTran = FireBarTrans as RectTransform;
            ArrivedSlideEF.SetActive(false);
            // Hooks Update to the object's per-frame update event. Without this hook the
            // aspect-ratio layout would never run.
            gameObject.HandleUpdateEvent(Update);
        }

        /// <summary>
        /// FireBar的放大缩小
        /// </summary>
        /// <param name="callback"></param>
        public void Show(TweenCallback callback = null)
        {
            // Scales the root to 1 over 0.3s. SetLink binds the tween to the object's lifetime,
            // and the callback runs only when the scale finishes.
            FireBarTrans.DOScale(1f, 0.3f).SetLink(FireBarTrans.gameObject).OnComplete(() => { callback?.Invoke(); });
        }

        public void Hide()
        {
            // This is the reverse of Show, but it takes no completion callback.
            FireBarTrans.DOScale(0, 0.3f).SetLink(FireBarTrans.gameObject);
        }

        public void UpToPercent(int index, float duration = 0.4f, System.Action callback = null)
        {
            // Switching the effect off before switching it on re-activates it even when an earlier
            // fill left it active.
            ArrivedSlideEF.SetActive(false);
            ArrivedSlideEF.SetActive(true);

            // The segment is picked by index among the bar's children, and its first child must
            // carry the Image whose fillAmount is animated.
            var yellowImg = (BarRectTrans.GetChild(index).GetChild(0)).GetComponent<Image>();
            yellowImg.fillAmount = 0f;
            DOVirtual.Float(0, 1, duration, (x) => { yellowImg.fillAmount = x; })
                .OnComplete(() =>
                {
                    // The callback runs before the effect is hidden, so it still sees the effect
                    // active.
                    callback?.Invoke();
                    ArrivedSlideEF.SetActive(false);
                });
        }

        /// <summary>
        /// 获取当前金钱的像素坐标
        /// </summary>
        /// <returns></returns>
        public Vector2 GetBarPos()
        {
            // Converts the marker's world position to screen pixels through the UI camera.
            return AppCore.UI.uiCamera.WorldToScreenPoint(MartTrans.position);
        }

        private void Update()
        {
            if (autoSetPosition == true)
            {
                // As further examples, a 2560×1080 screen (2.37) takes -578, and a 1680×1050
                // screen (1.6, less 0.05 is 1.55) takes the 16:10 slot at -410.
                float scale = (float)Screen.width / (float)Screen.height;
                // A 1024×768 screen has a ratio of 1.333, which uses the 4:3 slot. A 1920×1080
                // screen has a ratio of 1.778, and 1.778 - 0.05 < 1.778, so it uses the 16:9
                // default of -500.
                if (scale - 0.05f <= 4.0f / 3.0f)
                {
                    //锚点 4:3
                    _barRectTran.anchoredPosition = new Vector2(-405f, 25f);
                }
                else if (scale - 0.05f > 4.0f / 3.0f && scale - 0.05f < 16.0f / 10.0f)
                {
                    //锚点 16:10
                    _barRectTran.anchoredPosition = new Vector2(-410f, 25f);
                }
                else if (scale - 0.05f >= 16.0f / 9.0f)
                {
                    //锚点 21:9 
                    _barRectTran.anchoredPosition = new Vector2(-578f, 25f);
                }
                else
                {
                    //16：9 默认 -500
                    _barRectTran.anchoredPosition = new Vector2(-500f, 25f);
                }

            }
        }

        protected CollectMoneyBar(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// The root itself is the part that is scaled. The segments, the marker and the effect are
        /// found under fixed child paths, and each lookup must succeed.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            FireBarTrans = transform;
            BarRectTrans = BaseView.FindObject("底框/条", transform).GetComponent<RectTransform>();
            MartTrans = BaseView.FindObject("底框/Image", transform).GetComponent<RectTransform>();
            ArrivedSlideEF = BaseView.FindObject("底框/Image/箭头匹配特效", transform);
        }
    }
}
