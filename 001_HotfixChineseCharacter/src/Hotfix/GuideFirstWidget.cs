/*
 * Controls the opening guide scene. InitFinder finds a guide character, a gift box with a pop
 * effect, an anchor point for the guide and a virtual camera object by name, and Initialize hides
 * the guide and the box. Callers show both with scale-in tweens, fire animator triggers, pop the
 * box, fly the guide along a shrinking arc and toggle the camera. FlyGuiderTo returns its total
 * time so the caller can wait for it. Disposing kills tweens targeting the root transform and
 * destroys the whole object.
 */
using UnityEngine;
using DG.Tweening;
using System;

namespace Hotfix {

    public class GuideFirstWidget : BaseWidget {

        public const string AB = "vehicleworld/prefab/map/guidefirst.prefab";

        public Transform guider;
        public Transform giftBox;
        public GameObject popEffect;//礼物爆炸

        Animator _guiderAnim;
        Transform _guidePoint;

        GameObject _vcamObj;

        FlowWidget _giftBoxFlowWidget;//礼物盒亮光特效


        protected override void Initialize() {
            base.Initialize();

            guider.gameObject.SetActive(false);
            giftBox.gameObject.SetActive(false);
        }

        public void ShowGuide() {
            // From() tweens from scale zero up to the guide's current scale.
            guider.DOScale(0, 0.3f).From();
            guider.gameObject.SetActive(true);
            Audio.Sound.Play("vehicleworld/audio/sound/charactersound/sfxs6999019.ogg", false);
        }

        public void GuiderPlayTakeOut() {
            guider.DOLocalRotate(Vector3.up * 50, 0.3f);
            _guiderAnim.SetTrigger("TakeOut");
            Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903037.ogg", false);

        }

        public void ShowGiftBox() {
            // The glow widget is attached only after the pop-in finishes, and the this check skips
            // it if the widget is gone by then. Until that point _giftBoxFlowWidget stays null,
            // which PlayPopGiftBox checks for.
            giftBox.DOScale(0, 0.5f).From().SetEase(Ease.OutBack).OnComplete(() => {
                if (this != null) {
                    _giftBoxFlowWidget = AddWidget<FlowWidget>(giftBox);
                }
            });
            giftBox.gameObject.SetActive(true);
        }

        public void PlayPopGiftBox() {
            // Killing with completion snaps a running pop-in to full size and runs its callback
            // before the glow is stopped.
            giftBox.DOKill(true);
            if (_giftBoxFlowWidget != null) {
                _giftBoxFlowWidget.StopFlow();
            }
            popEffect.SetActive(true);
            Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903038.ogg", false);
        }

        public void HideGiftBox() {
            giftBox.gameObject.SetActive(false);
        }

        public void SetGuideInPosition() {
            // Reparenting and resetting the local transform snaps the guide onto the anchor. The
            // speed is set back to 1 because StopGuider sets it to zero.
            guider.SetParent(_guidePoint);
            guider.Reset();
            _guiderAnim.speed = 1.0f;
            _guiderAnim.SetTrigger("Idle");
        }

        public void GuiderPlayShow() {
            _guiderAnim.SetTrigger("Show");

        }

        public void GuiderPlayTalk() {
            _guiderAnim.SetTrigger("Talk");
        }

        public void GuiderPlayTalkCool() {
            _guiderAnim.SetTrigger("TalkCool");
        }

        public void GuiderPlayIdle() {
            _guiderAnim.SetTrigger("Idle");
        }

        public void StopGuider() {
            _guiderAnim.speed = 0;
        }

        /// <summary>
        /// The path and the scale both wait 0.3 s, so the returned time adds that delay. For
        /// example, a 1.2 s flight returns 1.5.
        /// </summary>
        public float FlyGuiderTo(Vector3 p, float d) {
            _guiderAnim.SetTrigger("Fly");
            Vector3[] _path = new Vector3[3];
            _path[0] = guider.position;
            _path[2] = p;
            // The midpoint is halfway along and one unit up, which gives a simple arc through
            // three points.
            _path[1] = _path[0] + (_path[2] - _path[0]) * 0.5f + Vector3.up * 1.0f;
            guider.position = _path[0];

            guider.DOPath(_path, d, PathType.CatmullRom, PathMode.Full3D, 10).SetDelay(0.3f).SetEase(Ease.Linear);
            guider.DOScale(0.3f, d).SetDelay(0.3f);
            return d + 0.3f;
        }
        public void HideGuider() {
            guider.DOScale(0, 0.3f);
        }

        public void ShowVCamera() {
            _vcamObj.SetActive(true);
        }

        public void HideVCamera() {
            _vcamObj.SetActive(false);
        }

        protected override void OnDispose() {
            base.OnDispose();
            transform.DOKill(false);
            UnityEngine.Object.Destroy(gameObject);
        }

        protected GuideFirstWidget(Transform transform) : base(transform) {
        }

        protected override void InitFinder() {
            base.InitFinder();
            guider = BaseView.FindObject("宝莎拉蒂@尖尖_NOani_0", transform).transform;

            giftBox = BaseView.FindObject("PropBox", transform).transform;

            _guiderAnim = guider.GetComponent<Animator>();
            _guidePoint = BaseView.FindObject("guidePoint", transform).transform;
            _vcamObj = BaseView.FindObject("CMvcam", transform);
            popEffect = BaseView.FindObject("popEffect", transform);

        }


    }
}
