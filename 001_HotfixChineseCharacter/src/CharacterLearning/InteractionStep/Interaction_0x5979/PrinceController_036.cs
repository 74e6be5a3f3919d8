/*
 * Controls the player-side prince, who throws spheres where the player taps. Init scales him in,
 * stores the click callback and starts per-frame Update and LateUpdate. Update raycasts each
 * accepted tap and passes the target to Shot, which throws the current sphere in a jump. When the
 * sphere lands, Shot clones a fresh one for the next throw. canClick gates input so only one throw
 * is in flight, and SetFinish stops input for good. InstanceNewSphere must run once before the
 * first tap, because Shot uses the clone held in _tempSphere.
 */
using App.Main;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5979
{
    public class PrinceController_036 : BaseWidgetWithSObject {
        public EffectHolder BoomEffect { get; private set; }
        public GameObject ShiningEffect { get; private set; }
        ClassState _classState;
        Transform _thisTrans;
        Transform _tempSphere;
        public EffectHolder HitEffect { get; private set; }
        public Transform Pivot { get; private set; }
        public Animator Anim { get; private set; }
        public Animator Anim_Tool { get; private set; }
        [Header("---单独她字脖子处理")]
        public float lerpValue = 1;
        public Vector3 lookAtVec = new Vector3(13, 0, 32);
        public GameObject Sphere { get; private set; }
        public Transform InstanceSphereTrans { get; private set; }
        bool _isFinish = false;
        public float sphereScale = 0.2f;
        public float animWaitTime = 0.2f;
        /// <summary>
        /// Receives whether the tap landed on a monster, at the moment of the throw.
        /// </summary>
        Action<bool> _clickCallBack;
        public bool canClick;
        public GameObject DisEffect { get; private set; }
        Camera _mainCamera;
        protected PrinceController_036(Transform transform) : base(transform) {
        }

        /// <summary>
        /// initFinishCallBack fires when the 0.3 s scale-up to 1 completes. The update hooks are
        /// added here rather than in Initialize.
        /// </summary>
        public void Init(ClassState state, Action<bool> clickCallBack, Action initFinishCallBack) {
            _classState = state;
            _thisTrans = transform;
            _thisTrans.DOScale(1, 0.3f).SetLink(gameObject).OnComplete(() => {
                initFinishCallBack?.Invoke();
            });
            _clickCallBack = clickCallBack;
            _mainCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera;
            gameObject.HandleLateUpdateEvent(LateUpdate);
            gameObject.HandleUpdateEvent(Update);
        }
        protected override void Initialize() {
            base.Initialize();
            gameObject.UnHandleLateUpdateEvent(LateUpdate);
            gameObject.UnHandleUpdateEvent(Update);
            // Queue 3001 draws the shadow after objects in the default transparent queue 3000.
            transform.Find("汉字新字教学@新王子_NOani_0/影子").GetComponent<Renderer>().material.renderQueue = 3001;
        }
        protected override void InitFinder() {
            base.InitFinder();
            BoomEffect = BaseView.FindObject("她字落地爆炸", this.transform).GetComponent<EffectHolder>();
            HitEffect = BaseView.FindObject("汉字新字教学@新王子_NOani_0/pelvis/Spine1/Spine2/Spine3/ribcage/Neck1/head/王子受击特效", this.transform).GetComponent<EffectHolder>();
            
            Pivot = BaseView.FindObject("汉字新字教学@新王子_NOani_0/pelvis/Spine1/Spine2/Spine3/ribcage/Neck1", this.transform).transform;

            Anim = BaseView.FindObject("汉字新字教学@新王子_NOani_0", this.transform).GetComponent<Animator>();
            Sphere = BaseView.FindObject("汉字新字教学@新王子_NOani_0/物品_挂点/Sphere", this.transform);
            Sphere.SetActive(false);
        }
        public void FindOutside(Transform outParent) {
            DisEffect = BaseView.FindObject("She_interaction/牛消失特效", outParent);
            InstanceSphereTrans = BaseView.FindObject("She_interaction/圆球池子", outParent).transform;

        }
        public void PlayAnimState(string stateName) {
            Anim.SetTrigger(stateName);
            if(null != Anim_Tool) {
                Anim_Tool.SetTrigger(stateName);
            }
        }
        /// <summary>
        /// The sphere leaves after animWaitTime to match the "Magic" animation. It jumps 0.8 high
        /// for 0.8 s and lands 0.3 above pos. canClick is re-enabled only when the jump ends, so
        /// the player cannot throw again mid-flight.
        /// </summary>
        public void Shot(Vector3 pos,bool ishit) {
            if (null != ShiningEffect) {
                ShiningEffect.SetActive(true);
            }
            PlayAnimState("Magic");
            ChineseCharacterUtility.Invoke(RefSObject, animWaitTime, () => {
                if (null != ShiningEffect) {
                    ShiningEffect.SetActive(false);
                }
                Audio.Sound.Play("z_0x5979.seg/audio/sound/sfxcgxzta13601.ogg");
                _tempSphere.SetParent(InstanceSphereTrans);
                _tempSphere.localEulerAngles = new Vector3(0, 180, 0);
                _tempSphere.gameObject.SetActive(true);
                _tempSphere.DOScale(sphereScale, 0.2f).SetLink(gameObject);
                Audio.Sound.Play("z_0x5979.seg/audio/sound/sfxcgxzta13602.ogg");
                if (ishit) {//命中怪物 隐藏碰撞体
                    // On a monster throw the collider is off for the first 0.4 s of the 0.8 s
                    // jump, so the sphere only triggers near the end of the arc.
                    _tempSphere.GetComponent<SphereCollider>().enabled = false;
                    ChineseCharacterUtility.Invoke(RefSObject, 0.4f, () => {
                        _tempSphere.GetComponent<SphereCollider>().enabled = true;
                    });
                }
                _tempSphere.DOJump(pos + new Vector3(0, 0.3f, 0), 0.8f, 1, 0.8f).SetLink(gameObject).OnComplete(() => {
                    canClick = true;
                    if (!ishit) {
                        // A miss shows the ground explosion at pos, unless the sphere has already
                        // been deactivated, for example by a monster trigger.
                        if(null != BoomEffect && _tempSphere.gameObject.activeSelf) {
                            BoomEffect.Hide();
                            BoomEffect.transform.position = pos;
                            BoomEffect.Show();
                            Audio.Sound.Play("z_0x5979.seg/audio/sound/sfxcgxzta13603.ogg");
                        }
                    }
                    _tempSphere.gameObject.SetActive(false);
                    InstanceNewSphere();
                });
            });
        }
        public void InstanceNewSphere() {
            // Clones the hidden template sphere under the same parent at local zero, ready for the
            // next throw.
            _tempSphere = UnityEngine.Object.Instantiate(Sphere, Sphere.transform.parent).transform;
            _tempSphere.localPosition = Vector3.zero;
        }
        public void SetPivotLerp() {
            // Fades the neck override to 0 over 0.3 s, handing the head back to the animation.
            DOTween.To(() => lerpValue, x => lerpValue = x, 0, 0.3f).SetLink(gameObject);
        }
        public void SetDis() {
            DisEffect.SetActive(true);
            this.gameObject.SetActive(false);
        }
        public void SetFinish() {
            _isFinish = true;
        }
        /// <summary>
        /// Runs after the Animator each frame, so the blended angles override the animated neck
        /// pose.
        /// </summary>
        void LateUpdate() {
            if (null != Pivot) {
                Pivot.localEulerAngles = Vector3.Lerp(Pivot.localEulerAngles, lookAtVec, lerpValue);
            }

        }
        void Update() {
            if (!_isFinish) {
                if (canClick) {
                    if (Input.GetMouseButtonDown(0) || Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) {
                        if (!ChineseCharacterUtility.IsPointerOverUIObject()) {
                            canClick = false;
                            Vector3 touchWorldPos = Vector3.zero;
                            bool isCanUse = false;
                            bool ishit = false;
                            // Any hit whose name contains "Plane" gives a ground point. A hit
                            // containing "怪物" takes the monster's position and ends the loop, so a
                            // monster wins over Plane hits checked before it. A tap with neither
                            // restores canClick without throwing.
                            RaycastHit[] hitInfos = Physics.RaycastAll(_mainCamera.ScreenPointToRay(Input.mousePosition));
                            for (int i = 0; i < hitInfos.Length; i++) {
                                if (hitInfos[i].collider.name.Contains("Plane")) {
                                    isCanUse = true;
                                    touchWorldPos = hitInfos[i].point;
                                }else if (hitInfos[i].collider.name.Contains("怪物")) {
                                    ishit = true;
                                    isCanUse = true;

                                    touchWorldPos = hitInfos[i].collider.transform.position;
                                    break;
                                }
                            }
                            if (isCanUse) {
                                Shot(touchWorldPos, ishit);
                                _clickCallBack?.Invoke(ishit);
                            } else {
                                canClick = true;
                            }
                        }
                    }
                }
             
            }
        }

    }
}
