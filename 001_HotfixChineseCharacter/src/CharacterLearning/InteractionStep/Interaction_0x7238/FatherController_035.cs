/*
 * Drives a mini game in which a father model plays a run animation while the player drags, or
 * presses TV remote buttons, to move it along the world Z axis within limitZ so that it meets
 * obstacles. InitFinder and FindOutside locate scene objects, and InitWidget collects the three
 * father variants, their renderers and the obstacle children. Init then scales and turns the model
 * in and plays the intro voice; only after that does it store the callbacks and create the drag
 * widget, which starts disabled. Each trigger hit looks up its obstacle by name, removes it from
 * the list and reacts by type: brushing, swapping to the next father variant, eating, picking up
 * the briefcase (which invokes the finish callback) or a bomb hit. MoveToCenter plays the closing
 * happy sequence, and OnDispose cancels pending timers and audio and unbinds the remote.
 */
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using ILRuntime.Redstone;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7238
{
    /// <summary>
    /// Every ChineseCharacterUtility.Invoke timer here is registered against the base's RefSObject,
    /// which lets OnDispose clear them all with CancelAllInvoke.
    /// </summary>
    public class FatherController_035 : BaseWidgetWithSObject
    {
        #region Component
        public GameObject EatEffect { get; private set; }
        public GameObject BoomEffect { get; private set; }
        public GameObject VertigoEffect { get; private set; }
        public GameObject ChangeClothEffect { get; private set; }
        public GameObject CharacterEffect { get; private set; }
        public GameObject Breifcase { get; private set; }
        public Animator BrushAnim { get; private set; }
        public Animator FoodAnim { get; private set; }
        public GameObject PlaneEvent { get; private set; }
        #endregion

        #region Inner
        /// <summary>
        /// Transformation effect under the briefcase of the third father variant; GetBreifcase
        /// switches it on.
        /// </summary>
        private GameObject _caseEffect;
        public GameObject[] brushEffects;
        [Header("力度")]
        public float strenth = 2;
        [Header("时间")]
        public float duration = .1f;
        [Header("出现字特效的距离")]
        public float disZ = 1.5f;
        public GameObject[] fathers;
        public Animator[] anims;
        public MeshRenderer[] mRs;
        private Camera _cam;
        public UpdateShadowWidget firstShadow;
        public UpdateShadowWidget lastShadow;
        public DragEvent3D planeEvent;
        private GameObject _father;
        private Animator _anim;
        /// <summary>
        /// Clamp range for Z when dragging. The remote buttons tween to the same two endpoints,
        /// -1.7 and -0.33.
        /// </summary>
        public Vector2 limitZ = new Vector2(-1.7f, -.33f);
        private Transform _thisTrans;
        /// <summary>
        /// Shared index into fathers and anims. It starts at 0 and only ChangeFatherIns advances
        /// it.
        /// </summary>
        private int _currentIndex;
        private int _currentToolAnimIndex;
        private System.Action _finishCallBack;
        private System.Action _happyCallBack;
        private System.Action _hitCallBack;
        private System.Action _firstMoveCallBack;
        /// <summary>
        /// Z at the last character show. It starts at 0, so with limitZ the first show needs z
        /// below -1.5.
        /// </summary>
        private float _tempZ;
        private XPI.Aud.IAudioPlaybackInfo _info;
        private GameObject _currentDizzy;
        private BoxTriggerWidget _boxTriggerWidget;
        /// <summary>
        /// Cooldown gate for the character effect while dragging. OnDrag clears it and a 1 second
        /// timer sets it again.
        /// </summary>
        private bool _isCharacterShow = true;
        /// <summary>
        /// True until the first qualifying move. While it is set, presses hide the drag guide and
        /// releases show it again.
        /// </summary>
        private bool _isNeedGuidance = true;
        private AudioHintManagerWidget _audioHintManager;
        private ITimeHandler _invoke0;
        private ITimeHandler _invoke1;
        private ITimeHandler _invoke2;
        /// <summary>
        /// Obstacles not yet hit. An entry is removed on its first trigger, so each obstacle reacts
        /// only once.
        /// </summary>
        private List<ObstacleController_035> _obstacles;
        #endregion

        #region Public
        protected FatherController_035(Transform transform) : base(transform) { }

        /// <summary>
        /// All paths are resolved under this widget's own transform.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            EatEffect = BaseView.FindObject("爸爸上班状态1_NOani_0/pelvis/Spine2/Spine3/Spine4/Spine5/ribcage/Neck1/head/Jaw/shetou_pt/shetoubn_01/shetoubn_02/shetoubn_03/shetoubn_04/吃早饭特效", transform);
            ChangeClothEffect = BaseView.FindObject("换装特效", transform);
            Breifcase = BaseView.FindObject("爸爸上班状态1_NOani_0/爸爸上班状态-公文包", transform);
            BrushAnim = BaseView.FindObject("爸爸刚睡醒状态_NOani_0/汉字新字教学@爸爸_汉字-爸_刷牙_dj", transform).GetComponent<Animator>();
            FoodAnim = BaseView.FindObject("爸爸上班状态1_NOani_0/汉字新字教学@爸爸_汉字-爸_吃饭_dj", transform).GetComponent<Animator>();
        }

        /// <summary>
        /// Must run before InitWidget, because InitCharacter reads CharacterEffect synchronously
        /// before its first await.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            CharacterEffect = BaseView.FindObject("爸_小游戏/字特效", outParent);
            PlaneEvent = BaseView.FindObject("爸_小游戏/地面碰撞", outParent);
        }

        /// <summary>
        /// The container is switched off again once the effect is built, so each CharacterShow call
        /// starts it fresh by toggling it on.
        /// </summary>
        async void InitCharacter(string character)
        {
            CharacterEffect.SetActive(true);
            var go = await AppCore.Res.LoadAsync<GameObject>
                    ($"_segment#interaction/prefab/charactereffect.prefab", Token);
            // The widget can be disposed while the load is pending; returning here avoids
            // instantiating under a torn-down object.
            if (IsDisposed) return;
            var effect = Object.Instantiate<GameObject>(go.Result, CharacterEffect.transform);
            var characterEffect = AddWidget<CharacterEffectWidget>(effect.transform);
            characterEffect.GetCharacterEffect(character, CharacterEffectType.叠字);
            characterEffect.SetFaceColor(ColorType.红色);
            characterEffect.SetOutLineColor(Color.white);
            CharacterEffect.SetActive(false);
            CharacterEffect.transform.position = new Vector3(.13f, 1.91f, .7f);
            CharacterEffect.transform.eulerAngles = new Vector3(24.699f, 0, 0);
        }

        /// <summary>
        /// Requires FindOutside first and must run before Init, which reads fathers, anims, mRs and
        /// the obstacle list.
        /// </summary>
        public void InitWidget(Interaction_0x7238_Widget widget, AudioHintManagerWidget audioHintManager, string character)
        {
            _audioHintManager = audioHintManager;
            InitCharacter(character);
            // After Init's scale-in, this shadow follows the first father variant's pelvis.
            firstShadow = AddWidget<UpdateShadowWidget>(widget.FatMRs5.transform);

            // Variant order matters: index 0 is shown first, and ChangeFatherIns steps through 1
            // and 2.
            fathers = new GameObject[3];
            fathers[0] = widget.Fatanims3;
            fathers[1] = widget.Fatanims4;
            fathers[2] = widget.Fatanims5;
            _caseEffect = fathers[2].transform.Find("爸爸上班状态-公文包_1/爸爸上班状态-公文包_2/爸爸上班状态-公文包_6/通用变身效果").gameObject;
            anims = new Animator[3];
            for (int i = 0; i < 3; i++)
            {
                anims[i] = fathers[i].GetComponent<Animator>();
            }

            mRs = new MeshRenderer[3];
            mRs[0] = widget.FatMRs3.GetComponent<MeshRenderer>();
            mRs[1] = widget.FatMRs4.GetComponent<MeshRenderer>();
            mRs[2] = widget.FatMRs5.GetComponent<MeshRenderer>();

            lastShadow = AddWidget<UpdateShadowWidget>(widget.FatMRs3.transform);

            _obstacles = new List<ObstacleController_035>();
            var obstacles = widget.Obstacles.transform;
            // Each child is classified by the first name key it contains, giving types 0 to 3;
            // bomb children get type 4. Children matching no key keep the controller's default
            // type. For types 0 to 3, a child whose name lacks "1" gets the next sibling as RefGo,
            // so that sibling must directly follow it.
            for (int i = 0; i < obstacles.childCount; i++)
            {
                var obstacle = obstacles.GetChild(i);
                var controller = AddWidget<ObstacleController_035>(obstacle);
                _obstacles.Add(controller);
                if (obstacle.name.Contains("牙刷牙杯"))
                {
                    controller.obstacleType = 0;
                    if (!obstacle.name.Contains("1"))
                    {
                        controller.RefGo = obstacles.GetChild(i + 1).gameObject;
                    }
                }
                else if (obstacle.name.Contains("西装"))
                {
                    controller.obstacleType = 1;
                    if (!obstacle.name.Contains("1"))
                    {
                        controller.RefGo = obstacles.GetChild(i + 1).gameObject;
                    }
                }
                else if (obstacle.name.Contains("早点"))
                {
                    controller.obstacleType = 2;
                    if (!obstacle.name.Contains("1"))
                    {
                        controller.RefGo = obstacles.GetChild(i + 1).gameObject;
                    }
                }
                else if (obstacle.name.Contains("公文包"))
                {
                    controller.obstacleType = 3;
                    if (!obstacle.name.Contains("1"))
                    {
                        controller.RefGo = obstacles.GetChild(i + 1).gameObject;
                    }
                }
                else if (obstacle.name.Contains("炸弹"))
                {
                    controller.obstacleType = 4;
                }
            }
        }

        private bool _isTv;
        private RaycastHit[] _hitsInfo;
        private Tween _moveZ;
        
        /// <summary>
        /// Must follow InitWidget and FindOutside. The finish, happy, hit and first-move callbacks
        /// are stored only when the final turn completes, so events before that find them null and
        /// the ?.Invoke calls do nothing.
        /// </summary>
        public void Init(System.Action finishCallBack, System.Action beginRunCallBack, System.Action
            firstMoveCallBack, System.Action happyFinish, System.Action hitCallBack)
        {
            _isTv = ChineseCharacterUtility.IsTV();

            var proxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            _cam = proxy.mainCameraWidget.Self_Camera;
            _boxTriggerWidget = AddWidget<BoxTriggerWidget>(transform);
            _boxTriggerWidget.Init(OnTriggerEnter);

            for (int i = 0; i < mRs.Length; i++)
            {
                // Sets the first material of each father renderer to queue 3002, which sorts after
                // Unity's Transparent queue at 3000.
                mRs[i].materials[0].renderQueue = 3002;
            }
            brushEffects = new GameObject[2];
            brushEffects[0] = BrushAnim.transform.Find("yashua01/yashua02/刷牙特效").gameObject;
            brushEffects[1] = fathers[0].transform.Find("pelvis/Spine2/Spine3/Spine4/Spine5/ribcage/Neck1/head/Jaw/刷牙特效泡").gameObject;
            _thisTrans = transform;
            firstShadow.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), .3f).SetLink(firstShadow.gameObject);
            // Setting the speed to 0 freezes the first variant until the scale-in tween completes
            // and sets it back to 1.
            _anim = anims[_currentIndex];
            _currentDizzy = _anim.transform.Find("pelvis/Spine2/Spine3/Spine4/Spine5/ribcage/Neck1/head/通用晕眩效果").gameObject;
            _anim.Play("", 0, 0);
            _anim.speed = 0;
            // Reused raycast buffer, so UpdateFatherPos reads at most three hits per pointer
            // event.
            _hitsInfo = new RaycastHit[3];
            // The negative X scale mirrors the model horizontally while it grows in.
            _thisTrans.DOScale(new Vector3(-0.8f, 0.8f, 0.8f), .3f).SetLink(gameObject).OnComplete(() => {
                _anim.speed = 1;
                _father = fathers[_currentIndex];
                firstShadow.target = _father.transform.Find("pelvis");
                firstShadow.StartFollow();
                Audio.Sound.Play(
                    "z_0x7238.seg/audio/sound/sfxcgxzba12501.ogg", false);
                // The delay equals the intro voice length, so the run starts when the voice ends.
                // The handle is kept so OnDispose can cancel it.
                _invoke0 = ChineseCharacterUtility.Invoke(RefSObject, Audio.Voice.Play("z_0x7238.seg/audio/voice/vxzba001.ogg",
                    false).Length, () =>
                {
                    beginRunCallBack?.Invoke();
                    PlayAnimState("run");
                    // Any earlier looping sound is disposed before the looping run sound starts,
                    // so only one loop plays.
                    _info?.Dispose();
                    _info = Audio.Sound.Play(
                        "z_0x7238.seg/audio/sound/sfxcgxzba12502.ogg", true);
                    _thisTrans.DOLocalRotate(new Vector3(0, -90, 0), .3f).SetLink(gameObject).OnComplete(() => {
                        _finishCallBack = finishCallBack;
                        _happyCallBack = happyFinish;
                        _hitCallBack = hitCallBack;
                        _firstMoveCallBack = firstMoveCallBack;
                        // The drag widget is created here, with position updating off and the
                        // widget disabled. UpdateFatherPos sets the model position itself.
                        planeEvent = AddWidget<DragEvent3DWidget>(PlaneEvent.transform).SetDrag(_cam, OnDown, OnDrag, OnUp);
                        planeEvent.SetUpdatePositionState(false);
                        planeEvent.enabled = false;
                    });
                });
            });
        }

        /// <summary>
        /// Snaps the model to the pressed point at once and hides the drag guide until the first
        /// qualifying move.
        /// </summary>
        public void OnDown(DragEvent3D data)
        {
            UpdateFatherPos(data.PointerEventData);
            if (_isNeedGuidance)
            {
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
            }
        }

        public void OnDrag(DragEvent3D data)
        {
            UpdateFatherPos(data.PointerEventData);

            // Example: with _tempZ at 0 and disZ at 1.5, dragging to z -1.6 gives 1.6 > 1.5. The
            // effect shows, _tempZ becomes -1.6 and disZ becomes 0.8. After that the next show
            // needs z above -0.8 and at least 1 s elapsed.
            if (Mathf.Abs(_thisTrans.position.z - _tempZ) > disZ && _isCharacterShow)
            {
                _isCharacterShow = false;
                _invoke1 = ChineseCharacterUtility.Invoke(RefSObject, 1f, () => { _isCharacterShow = true; });
                _tempZ = _thisTrans.position.z;
                CharacterShow();
                if (_isNeedGuidance)
                {
                    disZ = 0.8f;
                    _isNeedGuidance = false;
                    _firstMoveCallBack?.Invoke();
                }
            }
        }

        /// <summary>
        /// Shows the guide again if the player lets go before making a qualifying move.
        /// </summary>
        public void OnUp(DragEvent3D data)
        {
            if (_isNeedGuidance)
            {
                Guidance();
            }
        }

        /// <summary>
        /// Binds the remote handlers only on TV; OnDispose and GetBreifcase unbind under the same
        /// check.
        /// </summary>
        public void RegisterTvButton()
        {
            if (_isTv)
            {
                BindTvButton();
            }
        }
        
        public void Guidance()
        {
            // Projects the model through the scene camera to screen space, then into the UI
            // camera's world space. The guide is drawn from that point to 150 units below it.
            Vector3 startPos = AppCore.UI.uiCamera.ScreenToWorldPoint(_cam.WorldToScreenPoint(_thisTrans.position));
            Vector3 endPos = startPos + new Vector3(0, -150, 0);
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", new object[] { startPos, endPos, true });
            Audio.Voice.Play(
                "z_0x7238.seg/audio/voice/vxzba002.ogg", false);
            _audioHintManager.StartHint("z_0x7238.seg/audio/voice/vxzba002.ogg");
        }

        /// <summary>
        /// 更新爸爸的位置 使得他可以直线运动
        /// </summary>
        private void UpdateFatherPos(UnityEngine.EventSystems.PointerEventData data)
        {
            // If no ground collider is hit, z stays 0 and is clamped to -0.33.
            var pos = Vector3.zero;
            Physics.RaycastNonAlloc(_cam.ScreenPointToRay(data.position), _hitsInfo, 100);
            // Takes the point of the first buffered hit whose collider name contains the
            // ground-collision key.
            for (int i = 0; i < _hitsInfo.Length; i++)
            {
                if (_hitsInfo[i].collider != null && _hitsInfo[i].collider.gameObject.name.Contains("地面碰撞"))
                {
                    pos = _hitsInfo[i].point;
                    break;
                }
            }
            LimitPos(ref pos.z);
            // X and Y are fixed at 2.5 and 0.08 and only Z follows the pointer, which keeps the
            // movement on a straight line.
            _thisTrans.position = _thisTrans.position = new Vector3(2.5f, 0.08f, pos.z);
        }
        
        private void LimitPos(ref float z)
        {
            z = Mathf.Clamp(z, limitZ.x, limitZ.y);
        }

        /// <summary>
        /// Matches the entering collider to an obstacle by exact name. The loop breaks right after
        /// Remove, so the shifted indices are never read.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            ObstacleController_035 obstacleController;
            var otherName = other.name;
            for (int i = 0; i < _obstacles.Count; i++)
            {
                if (_obstacles[i].transform.name.Equals(otherName))
                {
                    obstacleController = _obstacles[i];
                    _obstacles.Remove(obstacleController);
                    // Every obstacle type except the bomb also plays the character effect and its
                    // pronunciation.
                    if (obstacleController.obstacleType != 4)
                    {
                        CharacterShow();
                    }
                    switch (obstacleController.obstacleType)
                    {
                        case 0:
                            for (int j = 0; j < brushEffects.Length; j++)
                            {
                                brushEffects[j].SetActive(true);
                            }

                            PlayAnimState("brush");
                            Audio.Sound.Play(
                                "z_0x7238.seg/audio/sound/sfxcgxzba12505.ogg", false);
                            Audio.Voice.Play(
                                "z_0x7238.seg/audio/voice/vxzba003.ogg", false);
                            break;
                        // Clothes obstacle: ChangeFatherIns swaps to the next father variant.
                        case 1:
                            ChangeFatherIns();
                            break;
                        case 2:
                            EatEffect.SetActive(true);
                            PlayAnimState("eat");
                            Audio.Sound.Play(
                                "z_0x7238.seg/audio/sound/sfxcgxzba12507.ogg", false);
                            Audio.Voice.Play(
                                "z_0x7238.seg/audio/voice/vxzba006.ogg", false);
                            break;
                        case 3:
                            GetBreifcase();
                            Audio.Sound.Play(
                                "z_0x7238.seg/audio/sound/sfxcgxzba12508.ogg", false);
                            Audio.Voice.Play(
                                "z_0x7238.seg/audio/voice/vxzba007.ogg", false);
                            break;
                        // Bomb: it disables dragging and remote input, shakes the camera and plays
                        // the hit animation. After 0.23 s the dizzy effect is restarted by
                        // toggling it off and on, then hidden at 1.7 s from the hit.
                        case 4:

                            Audio.Sound.Play(
                                "z_0x7238.seg/audio/sound/sfxcgxzba12504.ogg", false);
                            _hitCallBack?.Invoke();
                            planeEvent.enabled = false;
                            AppCore.Facade.SendNotification("scenecameracmds_shack_camera");
                            PlayAnimState("hit");
                            ChineseCharacterUtility.Invoke(RefSObject, 0.23f, () =>
                            {
                                if (IsDisposed) return;
                                _currentDizzy.SetActive(false); _currentDizzy.SetActive(true);
                                ChineseCharacterUtility.Invoke(RefSObject, 1.7f - 0.23f, () =>
                                {
                                    if (IsDisposed) return;
                                    _currentDizzy.SetActive(false);
                                });
                            });
                            break;
                    }
                    // Passes whether the model is past z -1 or the obstacle is a bomb.
                    obstacleController.Dis(transform.position.z > -1f || obstacleController.gameObject.name.Contains("炸弹"));
                    break;
                }
            }
        }

        /// <summary>
        /// Toggling the container off and then on restarts the effect even if it is already
        /// visible.
        /// </summary>
        void CharacterShow()
        {
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            CharacterEffect.SetActive(false);
            CharacterEffect.SetActive(true);
        }

        /// <summary>
        /// Turns off drag and remote input before invoking the finish callback, so no more movement
        /// follows the pickup.
        /// </summary>
        private void GetBreifcase()
        {
            _caseEffect.SetActive(true);
            planeEvent.enabled = false;
            Breifcase.SetActive(true);
            if (_isTv)
            {
                UnBindTvButton();
            }
            _finishCallBack?.Invoke();
        }

        /// <summary>
        /// Tweens linearly to the centre over the given time. Then lastShadow follows the current
        /// variant's pelvis and the model turns to the camera and plays the happy state. After the
        /// voice length plus 0.5 s, the happy callback runs and the father scales to 0.
        /// </summary>
        public void MoveToCenter(float moveToCenterTime)
        {
            _thisTrans.DOMove(
                    new Vector3(0, .2f, -1.29f), moveToCenterTime).SetEase(Ease.Linear).SetLink(gameObject)
                .OnComplete(() =>
                {
                    lastShadow.target = _father.transform.Find("pelvis");
                    lastShadow.StartFollow();
                    lastShadow.transform.DOBlendableLocalRotateBy(new Vector3(-15, 145, 11.5f), .3f)
                    .SetLink(lastShadow.gameObject);
                    _thisTrans.DORotate(new Vector3(-20, 180, 0), .5f)
                        .SetLink(gameObject).OnComplete(() =>
                        {
                            Audio.Sound.Play(
                                "z_0x7238.seg/audio/sound/sfxcgxzba12503.ogg", false);
                            PlayAnimState("happy");
                            // Moves this hierarchy to layer 12 for the closing sequence.
                            ChineseCharacterUtility.ChangeLayer(transform, 12);
                            _invoke0 = ChineseCharacterUtility.Invoke(RefSObject, Audio.Voice.Play("z_0x7238.seg/audio/voice/vxzba008.ogg", false).Length + 0.5f, () =>
                            {
                                _happyCallBack?.Invoke();
                                _father.transform.DOScale(0f, .15f).SetLink(_father);
                                AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
                            });
                        });
                });
        }

        /// <summary>
        /// Sets the trigger on the current variant's animator. Brush and eat also show their prop
        /// animator and hide it again after 2.93 s and 1.467 s respectively.
        /// </summary>
        private void PlayAnimState(string animName)
        {
            _anim.SetTrigger(animName);
            if (animName == "brush")
            {
                BrushAnim.gameObject.SetActive(true);
                BrushAnim.enabled = true;
                _invoke2 = ChineseCharacterUtility.Invoke(RefSObject, 2.93f, () =>
                {
                    BrushAnim.gameObject.SetActive(false);
                });
            }
            else if (animName == "eat")
            {
                FoodAnim.gameObject.SetActive(true);
                FoodAnim.enabled = true;
                _invoke2 = ChineseCharacterUtility.Invoke(RefSObject, 1f * 1.467f, () =>
                {
                    FoodAnim.gameObject.SetActive(false);
                });
            }
        }

        /// <summary>
        /// Every call hides firstShadow and plays the swap effect at the model. Example: the first
        /// clothes hit moves the index from 0 to 1, plays its voice and swaps to variant 1. If the
        /// index reaches 3, the method returns before swapping, so the three-element arrays are
        /// never indexed at 3.
        /// </summary>
        public void ChangeFatherIns()
        {
            Audio.Sound.Play(
                "z_0x7238.seg/audio/sound/sfxcgxzba12506.ogg", false);
            firstShadow.gameObject.SetActive(false);
            ChangeClothEffect.transform.position = transform.position;
            App.Main.EffectManager.PlayHolders("换装特效", ChangeClothEffect);
            _currentIndex++;
            switch (_currentIndex)
            {
                case 1:
                    Audio.Voice.Play(
                        "z_0x7238.seg/audio/voice/vxzba004.ogg", false);
                    break;
                case 2:
                    Audio.Voice.Play(
                        "z_0x7238.seg/audio/voice/vxzba005.ogg", false);
                    break;
                case 3:
                    return;
            }

            _father.SetActive(false);
            _anim.enabled = false;
            _father = fathers[_currentIndex];
            _anim = anims[_currentIndex];
            // The dizzy effect is looked up again on the new variant, so later bomb hits show it
            // on the visible model.
            _currentDizzy = _anim.transform.Find("pelvis/Spine2/Spine3/Spine4/Spine5/ribcage/Neck1/head/通用晕眩效果").gameObject;
            _father.SetActive(true);
            _anim.enabled = true;
            // The run state is played directly from the start rather than reached through a
            // trigger.
            _anim.Play("爸爸_汉字-爸_夸张跑", 0, 0);
        }

        /// <summary>
        /// Disposes the looping run sound, cancels the stored timers and every timer under
        /// RefSObject, and unbinds the remote on TV.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            _info?.Dispose();
            if (_invoke0 != null) ChineseCharacterUtility.CancelInvoke(_invoke0);
            if (_invoke1 != null) ChineseCharacterUtility.CancelInvoke(_invoke1);
            if (_invoke2 != null) ChineseCharacterUtility.CancelInvoke(_invoke2);
            ChineseCharacterUtility.CancelAllInvoke(RefSObject);
            if (_isTv)
            {
                UnBindTvButton();
            }
        }
        
        private void BindTvButton()
        {
            RemoteControlManager.Caster.Add("HandlePress", OnPressButton);
            RemoteControlManager.Caster.Add("HandleRelease", OnReleaseButton);
        }

        void UnBindTvButton()
        {
            RemoteControlManager.Caster.Remove("HandlePress", OnPressButton);
            RemoteControlManager.Caster.Remove("HandleRelease", OnReleaseButton);
        }

        /// <summary>
        /// Ignored while the drag widget is disabled, so remote input follows the same gate as
        /// dragging. Each press kills the previous Z tween: Up heads to -0.33 and Right to -1.7,
        /// both over 0.5 s. Any other button only stops the movement.
        /// </summary>
        void OnPressButton(object button)
        {
            if (!planeEvent.enabled) return;
            if (_isNeedGuidance)
            {
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
            }
            _moveZ?.Kill();
            RemoteControlButton btn = (RemoteControlButton)button;
            if (btn == RemoteControlButton.Up)
            {
                _moveZ = _thisTrans.DOMoveZ(-0.33f, .5f).SetLink(gameObject).SetEase(Ease.Linear);
            }
            else if (btn == RemoteControlButton.Right)
            {
                if (_isNeedGuidance)
                {
                    _moveZ = _thisTrans.DOMoveZ(-1.7f, .5f).SetLink(gameObject).SetEase(Ease.Linear).OnUpdate(() =>
                    {
                        // Clears guidance once z is within disZ of -1.7. Example: from -0.33 the
                        // distance is 1.37, which is below 1.5, so the first update already fires
                        // the first-move callback. Unlike the drag path, this does not lower disZ.
                        if (_isNeedGuidance && Mathf.Abs(_thisTrans.position.z + 1.7f) < disZ)
                        {
                            _isNeedGuidance = false;
                            _firstMoveCallBack?.Invoke();
                        }
                    });
                }
                else
                {
                    _moveZ = _thisTrans.DOMoveZ(-1.7f, .5f).SetLink(gameObject).SetEase(Ease.Linear);
                }
            }
        }

        /// <summary>
        /// A release leaves any running Z tween in place; it only shows the guide again while
        /// guidance is still needed.
        /// </summary>
        void OnReleaseButton(object button)
        {
            if (!planeEvent.enabled) return;
            if (_isNeedGuidance)
            {
                Guidance();
            }
        }
        #endregion
    }
}
