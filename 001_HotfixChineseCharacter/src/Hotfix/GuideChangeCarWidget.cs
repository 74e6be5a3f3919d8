/*
 * Drives the scripted car-change scene. InitFinder finds a Cinemachine follow camera, a guide
 * character with its animator, a projector prop and several effect objects by name, and records
 * the guide's starting local pose. Initialize stores the transposer's follow offset as the rest
 * value and sets a fixed closer offset; PlayZoom and PlayZoomBack tween between the two through
 * one shared tween field. Callers step through the scene with the Play, TakeOut, FlyToPoint and
 * effect methods. Reset and ResetGuide return the camera, guide and effects to the recorded state,
 * and Reset hides the mask that ShowGuider showed.
 */
using Cinemachine;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.VehicleWorld {
    public class GuideChangeCarWidget : BaseWidget {

        public const string AB = "vehicleworld/prefab/map/guidechangecar.prefab";

        public CinemachineVirtualCamera vCam;
        public Transform guider;
        public Animator guiderAnim;

        public Animator projectorAnim;
        public GameObject projectorRotateEffect;
        public GameObject changeCarEffect;
        public GameObject flyEffect;

        Vector3 _oriGuiderPos;
        Vector3 _oriGuiderRot;

        Vector3 _oriFollowOffset;
        Vector3 _zoomFollowOffset;

        CinemachineTransposer _vCamT;

        Tween _zoomTween;


        protected override void Initialize() {
            base.Initialize();
            _vCamT = vCam.GetCinemachineComponent<CinemachineTransposer>();
            // The field of view is taken from the GameProxy, so this camera matches the value held
            // there.
            vCam.GetComponent<CinemachineVirtualCamera>().m_Lens.FieldOfView = AppCore.Facade.GetProxy<GameProxy>("GameProxy").FieldOfView;
            // The offset is read here, before any tween moves it, so PlayZoomBack and Reset return
            // to the prefab's own value.
            _oriFollowOffset = _vCamT.m_FollowOffset;
            _zoomFollowOffset.x = 0.03f;
            _zoomFollowOffset.y = 3.0f;
            _zoomFollowOffset.z = -6.1f;
        }

        public void SetCarmeraTarget(Transform t) {
            vCam.Follow = t;
        }

        public void EnableCam() {
            vCam.enabled = true;
        }

        public void DisableCam() {
            vCam.enabled = false;
        }

        public void ShowGuider() {
            PlayIdle();
            AppCore.Facade.SendNotification("mapcmds_show_mask");
            guider.gameObject.SetActive(true);
            Audio.Sound.Play("vehicleworld/audio/sound/charactersound/sfxs6999023.ogg", false);
        }

        public void PlayLand() {
            guiderAnim.SetTrigger("Land");
        }

        public void PlayCoolTalk() {
            guiderAnim.SetTrigger("CoolTalk");
        }

        public void PlayTalk() {
            guiderAnim.SetTrigger("Talk");
        }
        public void PlayIdle() {
            guiderAnim.SetTrigger("Idle");
        }

        public void PlayRight() {
            guiderAnim.SetTrigger("Right");
        }
        public void PlayWrong() {
            guiderAnim.SetTrigger("Wrong");
        }

        public void TakeOut() {
            projectorRotateEffect.SetActive(false);

            projectorAnim.gameObject.SetActive(true);
            guiderAnim.SetTrigger("TakeOut");
            projectorAnim.SetTrigger("Open");
            // The rotating projector effect comes back on 0.8 s later. Because the call is
            // targeted at guider, guider.DOKill in ResetGuide cancels it if the scene is reset
            // first. Passing false means the delay follows the time scale.
            DOVirtual.DelayedCall(.8f,()=>{
                projectorRotateEffect.SetActive(true);
            },false).SetTarget(guider);

            Audio.Sound.Play("vehicleworld/audio/sound/charactersound/sfxs6999024.ogg", false);
        }

        public void PlayChange() {
            guiderAnim.SetTrigger("PlayChange");
            projectorAnim.SetTrigger("Fly");

        }

        public void PlayZoom() {
            
            projectorAnim.gameObject.SetActive(false);
            // Any running zoom is killed before a new one starts, so two tweens never write the
            // follow offset at once. The new 0.35 s tween reads the current offset, so an
            // interrupted zoom continues from where it stopped.
            if (null != _zoomTween) {
                _zoomTween.Kill();
                _zoomTween = null;
            }
            _zoomTween = DOTween.To(() => _vCamT.m_FollowOffset
            , x => _vCamT.m_FollowOffset = x, _zoomFollowOffset, 0.35f
            );
        }

        public void PlayZoomBack() {
            if (null != _zoomTween) {
                _zoomTween.Kill();
                _zoomTween = null;
            }
            _zoomTween = DOTween.To(() => _vCamT.m_FollowOffset
            , x => _vCamT.m_FollowOffset = x, _oriFollowOffset, 0.35f
            );
        }

        public void PlayFly() {
            guiderAnim.SetTrigger("Fly");
        }

        public void SetInUI(Vector3 p) {
            guider.position = p;

            guider.ChangeLayer(8);
        }

        public void FlyToPoint(Vector3 p, float d) {
            Vector3[] _path = new Vector3[3];
            _path[0] = guider.position;
            _path[2] = p;
            // The middle path point sits 55% of the way to the target and 1.3 units higher, which
            // makes an arc. For example, from (0,0,0) to (10,0,0) it is (5.5,1.3,0).
            _path[1] = _path[0] + (_path[2] - _path[0]) * 0.55f + Vector3.up * 1.3f;
            AnimationCurve _ac = AppCore.ComplexData.GetCurve(Constants.CurveName.PathCurve.ToString());
            // The path and the scale run together for d seconds. The path is eased by a shared
            // curve and the scale grows linearly to 1.4. Targeting guider lets ResetGuide's DOKill
            // stop both.
            DOTween.Sequence().Append(guider.DOPath(_path, d, PathType.CatmullRom, PathMode.Full3D, 15).SetEase(_ac))
                .Insert(0, guider.DOScale(1.4f, d).SetEase(Ease.Linear))
                .SetTarget(guider);

            flyEffect.SetActive(false);
            // The trail effect is loaded from its EffectHolder address only while the holder has
            // no child, so later flights reuse the instance loaded the first time.
            if (flyEffect.transform.childCount <= 0) {
                App.Main.EffectManager.Load(flyEffect.GetComponent<App.Main.EffectHolder>().Address, flyEffect.transform).ChangeLayer(8);
            }

            flyEffect.transform.ChangeLayer(8);
            flyEffect.SetActive(true);
        }

        public void HideGuider() {
            guider.DOScale(0, 0.5f).SetEase(Ease.InBack);
        }

        public void ShowChangeCarEffect() {
            changeCarEffect.SetActive(false);
            if (changeCarEffect.transform.childCount == 0) {
                App.Main.EffectManager.Load(changeCarEffect.GetComponent<App.Main.EffectHolder>().Address, changeCarEffect.transform).ChangeLayer(8);
            }
            changeCarEffect.transform.GetChild(0).gameObject.SetActive(true);
            changeCarEffect.SetActive(true);
        }

        /// <summary>
        /// Order matters here. The trail is parented under guider and its local transform reset
        /// before ResetGuide runs. The zoom tween is killed before the offset is restored, or a
        /// live tween would overwrite the restored value on its next update.
        /// </summary>
        public void Reset() {
            DisableCam();
            flyEffect.SetActive(false);

            flyEffect.transform.SetParent(guider);
            flyEffect.transform.Reset();
            ResetGuide();
            if (null != _zoomTween) {
                _zoomTween.Kill();
                _zoomTween = null;
            }
            _vCamT.m_FollowOffset = _oriFollowOffset;

            AppCore.Facade.SendNotification("mapcmds_hide_mask");
        }

        public void ResetGuide() {
            // Killing guider's tweens first stops any flight, scale-out or delayed projector call
            // from changing the pose after it is restored below.
            guider.DOKill();
            projectorRotateEffect.SetActive(false);
            guider.gameObject.SetActive(false);
            guider.ChangeLayer(8);

            guider.localPosition = _oriGuiderPos;
            guider.localEulerAngles = _oriGuiderRot;
            guider.localScale = Vector3.one;

            projectorAnim.gameObject.SetActive(false);

            changeCarEffect.SetActive(false);
        }



        protected override void OnDispose() {
            base.OnDispose();
            if (null != _zoomTween) {
                _zoomTween.Kill();
                _zoomTween = null;
            }
        }

        protected GuideChangeCarWidget(Transform transform) : base(transform) {
        }

        protected override void InitFinder() {
            base.InitFinder();
            var t = transform.GetChild(0);
            vCam = t.GetComponent<CinemachineVirtualCamera>();
            guider = BaseView.FindObject("宝莎拉蒂@尖尖_NOani_0", t).transform;
            projectorRotateEffect = BaseView.FindObject("投影仪旋转", guider);
            guiderAnim = guider.GetComponent<Animator>();

            projectorAnim = BaseView.FindObject("宝莎拉蒂@投影仪_NOani_0", t).GetComponent<Animator>();

            changeCarEffect = BaseView.FindObject("汽车切换特效", t);

            flyEffect = BaseView.FindObject("尖尖拖尾", guider);

            // Captured here, before any tween moves the guide, as the pose that ResetGuide
            // restores.
            _oriGuiderPos = guider.localPosition;
            _oriGuiderRot = guider.localEulerAngles;
        }
    }
}
