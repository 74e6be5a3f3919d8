/*
 * Controls the prince, who fires a sphere at where the player taps. Init grows him in, and Update
 * turns each tap into a raycast target and calls Shot, which launches a sphere clone in a jump to
 * that point. canClick allows only one shot in flight: Update clears it on a tap, and the end of
 * Shot's jump sets it again. SetFinish stops input for good. InstanceNewSphere has to create the
 * first sphere before the first Shot, and each finished shot clones the next.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8bf4
{
    public class PrinceController036 : BaseWidgetWithSObject
    {
        public GameObject BoomEffect { get; private set; }
        public GameObject ShiningEffect { get; private set; }
        public GameObject HitEffect { get; private set; }
        public Vector3 lookAtVec = new Vector3(0, 0, 0);
        /// <summary>
        /// Blend factor for each LateUpdate step: 0 leaves Pivot where it is, and 1 snaps it to
        /// lookAtVec.
        /// </summary>
        public float lerpValue = 0;
        public Transform Pivot { get; private set; }
        /// <summary>
        /// Uniform scale the sphere grows to at launch.
        /// </summary>
        public float sphereScale = 2;
        /// <summary>
        /// Seconds between the Magic trigger and the sphere's launch.
        /// </summary>
        public float animWaitTime = 0.2f;
        public Animator Anim { get; private set; }
        public Animator AnimTool { get; private set; }//道具动画控制器
        public GameObject Sphere { get; private set; }

        private Transform _thisTrans;
        private Transform _tempSphere;

        private bool _isFinish;
        /// <summary>
        /// Set true at the end of each shot; Update clears it on a tap so no second shot starts
        /// mid-flight.
        /// </summary>
        public bool canClick;
        private Action<bool> _clickCallBack;
        private Camera _mainCamera;
        public Transform instanceSphereTrans;

        /// <summary>
        /// Takes the miss effect and the launch parent from the widget; Shot parents each sphere to
        /// instanceSphereTrans.
        /// </summary>
        public PrinceController036 SetData(Interaction_0x8bf4_Widget widget)
        {
            BoomEffect = widget.BoomEffect;
            instanceSphereTrans = widget.InstanceSphereTrans.transform;
            return this;
        }
        
        protected override void Initialize()
        {
            base.Initialize();
            _mainCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
        }

        /// <summary>
        /// Grows the prince to full scale in 0.3 s, then invokes initFinishCallBack. clickCallBack
        /// later receives whether each tap targeted a monster. canClick is not set here, so taps
        /// only register once something sets it.
        /// </summary>
        public void Init(Action<bool> clickCallBack, Action initFinishCallBack)
        {
            _thisTrans = transform;
            _thisTrans.DOScale(1, 0.3f).SetLink(gameObject).OnComplete(() => {
                initFinishCallBack?.Invoke();
            });
            _clickCallBack = clickCallBack;
            
            gameObject.HandleUpdateEvent(Update);
            gameObject.UnHandleLateUpdateEvent(LateUpdate);
        }
        
        public void PlayAnimState(string stateName)
        {
            Anim.SetTrigger(stateName);
            if(null != AnimTool){
                AnimTool.SetTrigger(stateName);
            }
        }

        /// <summary>
        /// pos is the target world point and ishit whether a monster was targeted. For a hit, the
        /// sphere's collider stays off for the first 0.4 s of the 0.8 s jump. On landing, clicks
        /// are re-enabled. A miss plays BoomEffect at pos only if the sphere is still active, since
        /// a monster's trigger handler can deactivate it mid-flight. The used sphere is then hidden
        /// and replaced by a fresh clone.
        /// </summary>
        public void Shot(Vector3 pos, bool ishit)
        {
            if(null != ShiningEffect){
                ShiningEffect.SetActive(true);
            }
            Audio.Sound.Play("z_0x8bf4.seg/audio/sound/sfxcgxzta13602.ogg");
            PlayAnimState("Magic");
            RefSObject.Invoke(animWaitTime, () =>
            {
                if (null != ShiningEffect)
                {
                    ShiningEffect.SetActive(false);
                }
                _tempSphere.SetParent(instanceSphereTrans);
                _tempSphere.localEulerAngles = new Vector3(0, 180, 0);
                _tempSphere.gameObject.SetActive(true);
                _tempSphere.DOScale(sphereScale, 0.2f).SetLink(_tempSphere.gameObject);
                if (ishit)
                {
                    _tempSphere.GetComponent<SphereCollider>().enabled = false;
                    RefSObject.Invoke(0.4f, () =>
                    {
                        _tempSphere.GetComponent<SphereCollider>().enabled = true;
                    });
                }
                // DOJump arcs to 0.3 above pos with jump power 0.8, one jump, over 0.8 s.
                _tempSphere.DOJump(pos + new Vector3(0,0.3f,0), 0.8f, 1, 0.8f).SetLink(_tempSphere.gameObject).OnComplete(() => {
                    canClick = true;
                    if(!ishit && null != BoomEffect && _tempSphere.gameObject.activeSelf){
                        BoomEffect.SetActive(false);
                        BoomEffect.transform.position = pos;
                        BoomEffect.SetActive(true);
                        Audio.Sound.Play("z_0x8bf4.seg/audio/sound/sfxcgxzshuo14504.ogg");
                    }
                    _tempSphere.gameObject.SetActive(false);
                    InstanceNewSphere();
                });
            });
        }

        /// <summary>
        /// Clones the Sphere template under the same parent at its origin. _tempSphere is null
        /// until this runs.
        /// </summary>
        public void InstanceNewSphere()
        {
            _tempSphere = GameObject.Instantiate(Sphere, Sphere.transform.parent).transform;
            _tempSphere.localPosition = Vector3.zero;
        }

        /// <summary>
        /// Tweens lerpValue to 0 over 0.3 s, so LateUpdate's pull toward lookAtVec weakens and then
        /// stops.
        /// </summary>
        public void SetPivotLerp()
        {
            DOTween.To(() =>
                    {
                        return lerpValue;
                    },
                    x =>
                    {
                        lerpValue = x;
                    },
                    0, 0.3f)
                .SetLink(gameObject);
        }

        public void SetDis()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Nothing here clears _isFinish, so Update ignores input from now on.
        /// </summary>
        public void SetFinish()
        {
            _isFinish = true;
        }
        /// <summary>
        /// Vector3.Lerp clamps lerpValue to 0..1 and blends each Euler component, e.g. angle 0,
        /// target 90 and lerpValue 0.5 give 45, then 67.5 on the next call.
        /// </summary>
        private void LateUpdate()
        {
            if (null != Pivot)
            {
                Pivot.localEulerAngles = Vector3.Lerp(Pivot.localEulerAngles, lookAtVec, lerpValue);
            }
        }

        private void Update()
        {
            if(_isFinish || !canClick){
                return;
            }
            
            // A left mouse press, or the first touch beginning, counts as a tap; taps over UI are
            // ignored.
            if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
            {
                if(!ChineseCharacterUtility.IsPointerOverUIObject()){
                    
                    canClick = false;
                    Vector3 clickPos = Vector3.zero;
                    bool isHit = false;
                    bool isHitEnemy = false;
                    
                    // The ray comes from Input.mousePosition. RaycastAll results are not sorted by
                    // distance, so each plane hit overwrites clickPos, while a monster hit takes
                    // the monster's position and ends the scan. For example, a plane hit followed
                    // by a monster hit targets the monster with isHitEnemy true.
                    RaycastHit[] rayTargets = Physics.RaycastAll(_mainCamera.ScreenPointToRay(Input.mousePosition));
                    for (int i = 0; i < rayTargets.Length; i++)
                    {
                        if (rayTargets[i].collider.name.Contains("Plane"))
                        {
                            isHit = true;
                            clickPos = rayTargets[i].point;
                        }
                        else if (rayTargets[i].collider.name.Contains("怪物"))
                        {
                            isHitEnemy = true;
                            isHit = true;
                            clickPos = rayTargets[i].collider.transform.position;
                            break;
                        }
                    }
                    
                    if (isHit)
                    {
                        Shot(clickPos, isHitEnemy);
                        _clickCallBack?.Invoke(isHitEnemy);
                    }
                    else
                    {
                        canClick = true;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the prince and prop Animators, the head hit effect and the Sphere template that
        /// InstanceNewSphere clones.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            HitEffect = BaseView.FindObject(@"汉字新字教学@新王子_NOani_0/pelvis/Spine1/Spine2/Spine3/ribcage/Neck1/head/男孩受击特效", transform);
            Anim = BaseView.FindObject("汉字新字教学@新王子_NOani_0", transform).GetComponent<Animator>();
            AnimTool = BaseView.FindObject("汉字新字教学@喇叭_NOani_0", transform).GetComponent<Animator>();
            Sphere = BaseView.FindObject("汉字新字教学@喇叭_NOani_0/新汉字-新字教学-汉字说-道具摆件001", transform);
        }

        protected PrinceController036(Transform transform) : base(transform)
        {
        }
    }
}
