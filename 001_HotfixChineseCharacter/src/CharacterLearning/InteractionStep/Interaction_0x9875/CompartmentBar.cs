/*
 * Drives a UI bar split into compartments. It grows in and out by scale and fills one
 * compartment's image from empty to full on request. Each frame it snaps its anchored position to
 * one of four preset spots, chosen by the screen's aspect ratio. InitFinder must have set BarTrans
 * before Awake uses it. FindOutside must supply the UI camera before GetBarPos can turn the
 * marker's position into screen coordinates.
 */
using UnityEngine;
using UnityEngine.UI;
using App.Main;
using Hotfix;
using DG.Tweening;
using UnityEngine.EventSystems;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9875
{
    public class CompartmentBar : BaseWidgetWithSObject
    {
        #region 属性对象

        public Transform BarTrans { get; private set; }

        public RectTransform FillTrans { get; private set; }

        public RectTransform MartTrans { get; private set; }

        public Camera UICamera { get; private set; }

        public GameObject ArrivedSlideEF { get; private set; }

        #endregion

        /// <summary>
        /// Uniform scale that Show tweens to. Awake sets the bar to zero scale, so it stays
        /// invisible until Show runs.
        /// </summary>
        public float barScale = 0.7f;

        private RectTransform _barRectTran;

        private ParticleSystem _asEF;

        public bool autoSetPosition = true;

        [Header("屏幕比例对应的位置：小于等于4：3、 大于4：3小于16：10、 大于等于16：9、 其余尺寸：2152X1536 =1.4")]
        public Vector2[] screenRate = {new Vector2(-405,25),new Vector2(-410,25),new Vector2(-578,25),new Vector2(-500,25) };
        protected CompartmentBar(Transform transform) : base(transform)
        {
        }
        private void Awake() {
            _barRectTran = BarTrans as RectTransform;
            BarTrans.localScale = Vector3.zero;
            if(ArrivedSlideEF)
            {
                _asEF = ArrivedSlideEF.GetComponent<ParticleSystem>();
                // The arrival effect stays inactive until the first UpToPercent call turns it on.
                ArrivedSlideEF.SetActive(false);
            }
        }
        protected override void InitFinder()
        {
            base.InitFinder();

            BarTrans = transform;
            FillTrans = FindObject("底框/条",transform).GetComponent<RectTransform>();
            MartTrans = FindObject("底框/Image",transform).GetComponent<RectTransform>();
            ArrivedSlideEF = FindObject("底框/Image/箭头匹配特效",transform);
        }
        public void FindOutside(Transform outParent)
        {
            UICamera = FindObject("UICamera", outParent).GetComponent<Camera>();
        }
        public void Show(TweenCallback callback = null)
        {
            // SetLink kills the tween with the bar's GameObject, so the callback does not run if
            // the bar is destroyed mid-tween.
            BarTrans.DOScale(barScale,0.3f).SetLink(BarTrans.gameObject).OnComplete(()=>{
                callback?.Invoke();
            });
        }
        public void Hide()
        {
            BarTrans.DOScale(0f,0.3f).SetLink(BarTrans.gameObject);
        }

        public void UpToPercent(int index,float duration = 0.4f,System.Action callback = null,string audioKey = "")
        {
            if(ArrivedSlideEF)
            {
                ArrivedSlideEF.SetActive(true);
                // Stop then Play restarts the particles from the beginning, even while an earlier
                // fill is still animating.
                _asEF.Stop();
                _asEF.Play();
            }
            // index selects a child of the fill row, and that child's first child holds the
            // animated Image, so index must be below FillTrans's child count.
            Image yellowImg = ((RectTransform)FillTrans.GetChild(index).GetChild(0)).GetComponent<Image>();
            yellowImg.fillAmount = 0f;
            // Fill is reset to 0 and driven to 1 over duration. On completion the callback runs
            // first, then the particles are stopped.
            DOVirtual.Float(0f,1f,duration,(float x)=>{
                yellowImg.fillAmount = x;
            }).OnComplete(() =>{
                callback?.Invoke();
                if(ArrivedSlideEF)
                {
                    _asEF.Stop();
                }
            });
        }
        public Vector2 GetBarPos()
        {
            // Projects the marker's world position through UICamera, which is null until
            // FindOutside has run.
            return UICamera.WorldToScreenPoint((MartTrans as RectTransform).position);
        }

        private void Update()
        {   
            if(autoSetPosition)
            {
                // Example: 1920x1080 gives 1.778, and adding the 0.05 tolerance reaches 16:9, so
                // screenRate[2] is used. 2560x1600 gives 1.6, which fails the strict 16:10 bound
                // and the 16:9 check, so it falls through to screenRate[3].
                float screenRatio = ((float)Screen.width)/((float)Screen.height);
                // Each bound is widened by 0.05, so ratios slightly off the nominal values still
                // match the nearer preset.
                if(screenRatio -0.05f <=4/3f)
                {//小四
                    _barRectTran.anchoredPosition = screenRate[0];
                }
                else if (screenRatio-0.05f >4/3f && screenRatio+0.05f< 16f/10f)
                {//小十六
                    _barRectTran.anchoredPosition = screenRate[1];
                }
                else if (screenRatio +0.05f >=16f/9f)
                {//十六
                    _barRectTran.anchoredPosition = screenRate[2];
                }else 
                {
                    _barRectTran.anchoredPosition = screenRate[3];
                }
            }

        }
    }
}
