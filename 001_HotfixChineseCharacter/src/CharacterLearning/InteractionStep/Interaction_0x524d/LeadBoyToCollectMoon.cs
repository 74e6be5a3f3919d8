/*
 * Runs a skiing step in which the player steers the boy across a scrolling snow map until the map
 * reports its limit. OnInit, which runs after node lookup, builds the map widget and wires its
 * item lookup into the boy. Init then hooks drag input, the boy's callbacks and the per-frame
 * Update, and StartInteraction plays the intro before enabling input. Pointer or TV-button
 * positions are cast onto a horizontal plane at the boy's height and passed to the boy as move
 * targets. Crash, moon and snow callbacks adjust map speed and hints, and the touch-limit callback
 * plays the success sequence that ends with the finish action.
 */
using System;
using System.Collections;

using static XPI.Res;

using Babybus.Evo.Gestures;

using DG.Tweening;

using UnityEngine;

using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x524d
{
    public class LeadBoyToCollectMoon : BaseWidgetWithSObject
    {
        public Transform CameraPoint { get; private set; }
        public Transform OriMaskParent { get; private set; }
        public Transform ShowPoint { get; private set; }
        public GameObject CharacterEffect { get; private set; }
        public GameObject MaskParent { get; private set; }
        public GameObject DragNode { get; private set; }
        public GameObject Map { get; private set; }
        /// <summary>
        /// Holds only the front mask widget; the back mask is initialized in InitFinder but is not
        /// stored.
        /// </summary>
        public ItemRotAndPosFix[] FixMasks { get; private set; }

        public DragEvent3D dragEvent;
        public BoySkiControl boy;
        public SnowFieldMapMovingControl mapControl;

        public bool isNeedGuide = true;
        public bool isGuideDragFromRock;

        private Camera _cam;
        private Vector3 _currentHitPos;
        private Ray _ray;
        private float _rayPlaneDistance;
        /// <summary>
        /// A horizontal plane through the boy's position at Init; every screen point is turned into
        /// a hit point on it.
        /// </summary>
        private Plane _dragPlane;

        private bool _isDrag;
        /// <summary>
        /// Seconds the pointer has been held down with no drag event; after 0.15 s, Update resets
        /// the boy's direction.
        /// </summary>
        private float _noMoveDuration;

        private Action _finish;
        private Transform _showCameraPoint;

        private bool _isShowCharacter;

        /// <summary>
        /// Set once a crash rewind finishes; the next drag clears it and restarts the run.
        /// </summary>
        private bool _isCheckRestart;
        private ITimeHandler _waitToHintCor;

        private AudioHintManagerWidget _audioHintManage;

        private bool _isDown;


        /// <summary>
        /// Screen pixels per second that a held TV direction button moves the virtual pointer.
        /// </summary>
        private float _screenSpeed = 300;
        private bool _isTV;
        private Vector2 _screenPos;
        private PlayerInputProxy _playerInputProxy;
        private PlayerInputWidget _playerInputWidget;

        public void OnInit(Transform pageInfo ,AudioHintManagerWidget audioHintManage)
        {
            // Must run after InitFinder has found Map; both the boy and its guide check resolve
            // items through this widget's lookup.
            mapControl = AddWidget<SnowFieldMapMovingControl>(Map.transform);
            mapControl.FindOutside(transform);
            mapControl.FindPageItem(pageInfo);
            boy.guideCheck.getItemByTransfrom+= mapControl.GetItemByTransform;
            boy.getItemByTrnsform+= mapControl.GetItemByTransform;
            _audioHintManage = audioHintManage;
            _isTV = ChineseCharacterUtility.IsTV();
        }

        public void Init(Transform cameraPoint, Camera mainCam , Action finish)
        {
            _cam = mainCam;
            if (_isTV)
            {
                AddTVInput();
            }
            // The drag widget starts disabled and without position updates; GetReady enables it
            // only after the intro camera move, so early touches are ignored.
            dragEvent = AddWidget<DragEvent3DWidget>(DragNode.transform)
                .SetDrag(mainCam, OnDown, OnDrag, OnUp);
            dragEvent.SetUpdatePositionState(false);
            dragEvent.enabled = false;
            boy.InitBoy(OnBoyCrash,OnBoyGetMoon,OnBoyGetSnow,OnBoyFinishFixPosition,OnBoyTriggerRockGuide);
            mapControl.Init(OnTouchLimit);
            _finish = finish;

            // The plane's normal is up and it passes through the boy, so dragged points land at
            // the boy's ground height.
            _dragPlane=new Plane(Vector3.up,boy.transform.position);

            _showCameraPoint = cameraPoint;

            _isDown = false;
            gameObject.HandleUpdateEvent(Update);
        }

        public void StartInteraction()
        {
            ChineseCharacterUtility.StartCor(RefSObject,GetReady());
        }

        private IEnumerator GetReady()
        {
            boy.PlayGetReady();
            yield return Coro.Wait(1.8f);
            boy.TurnToSki();
            boy.PlayReady();
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint, 0.7f);
            boy.ShowBar();
            // The masks tween to their target pose over the same 0.7 s as the camera move and are
            // then parented to the camera, so they follow it during the run.
            for (int i = 0; i < FixMasks.Length; i++)
            {
                FixMasks[i].ChangeToChangeNoEase(0.7f);
            }
            yield return Coro.Wait(0.7f);
            for (int i = 0; i < FixMasks.Length; i++)
            {
                FixMasks[i].ItemTrans.SetParent(_cam.transform);
            }
            if (_isTV)
            {
                TVButtonListenSwitch(true);
            }
            dragEvent.enabled = true;
            // With the guide active, the map stays still until the first drag in UpdateGame starts
            // it; without the guide, the run starts here at once.
            if (isNeedGuide)
            {
                _audioHintManage.StartHint("z_0x524d.seg/audio/voice/vxzqian002.ogg",Audio.Voice.Play("z_0x524d.seg/audio/voice/vxzqian002.ogg").Length);
                // Maps a point 0.3 ahead of the boy from world space to screen space and then to
                // UI-camera world space, with z zeroed, as the guide start; the guide end lies 180
                // units to the right.
                var screenPos=AppCore.UI.uiCamera.ScreenToWorldPoint(_cam.WorldToScreenPoint(boy.transform.position+new Vector3(0,0,0.3f)));
                screenPos.z = 0;
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide_from_middle",screenPos,screenPos+new Vector3(180,0,0),true);
            }
            else
            {
                mapControl.isMoving = true;
                ChineseCharacterUtility.ChangeLayer(boy.transform, 12);
                boy.PlayStart();
            }
        }

        private void OnBoyTriggerRockGuide(Transform other)
        {
            boy.StopGuide();
            // Only a trigger that arrives while no rock guide is pending pauses the run; the next
            // drag clears the flag.
            if (!isGuideDragFromRock)
            {
                boy.StopColl();
                isGuideDragFromRock = true;
                mapControl.isMoving = false;
                mapControl.PauseSpeedChange();
                _audioHintManage.StartHint("z_0x524d.seg/audio/voice/vxzqian004.ogg",Audio.Voice.Play("z_0x524d.seg/audio/voice/vxzqian004.ogg").Length);
                
                var screenPos=AppCore.UI.uiCamera.ScreenToWorldPoint(_cam.WorldToScreenPoint(boy.transform.position+new Vector3(0,0,0.3f)));
                screenPos.z = 0;
                // The value from GetGuideDiractiion scales the 180-unit offset, so its sign sets
                // which side the guide hand points to.
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide",screenPos,screenPos+new Vector3(boy.GetGuideDiractiion(other)*180,0,0),true);
                
                if (_isTV)
                {
                    TVButtonListenSwitch(false);
                    TVButtonListenSwitch(true);
                }
                
                dragEvent.enabled = false;
                dragEvent.enabled = true;
                boy.StopMove();
            }
        }

        private void OnDown(DragEvent3D ed)
        {
            _ray=_cam.ScreenPointToRay(ed.PointerEventData.position);
            _dragPlane.Raycast(_ray,out _rayPlaneDistance);
            _currentHitPos=_ray.GetPoint(_rayPlaneDistance);
            // A press only records its hit point as the boy's reference and resets the idle timer;
            // steering starts with drag events.
            _noMoveDuration = 0;
            boy.SetReferencePos(_currentHitPos);
            _isDown = true;
        }

        private void OnDrag(DragEvent3D ed)
        {
            UpdateGame(ed.PointerEventData.position);
        }

        /// <summary>
        /// Shared by touch drags and held TV buttons. The first call after the intro guide, a rock
        /// guide or a crash also clears that state and restarts map movement before the boy is
        /// steered toward the new point.
        /// </summary>
        private void UpdateGame(Vector2 pos)
        {
            if (isNeedGuide)
            {
                isNeedGuide = false;
                mapControl.isMoving = true;
                ChineseCharacterUtility.ChangeLayer(boy.transform, 12);
                boy.PlayStart();
                _audioHintManage.StopHint();
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                boy.ShowTrail();
            }
            if (isGuideDragFromRock)
            {
                isGuideDragFromRock = false;
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                mapControl.isMoving = true;
                mapControl.UnpauseSpeedChange();
                boy.StartColl();
                _audioHintManage.StopHint();
            }
            if (_isCheckRestart)
            {
                boy.FinishCrush();
                mapControl.isMoving = true;
                _isCheckRestart = false;
                // Cancels the 3-second crash hint if it has not fired yet, so a drag that resumes
                // play does not bring the hint back.
                if (_waitToHintCor!=null)
                {
                    ChineseCharacterUtility.CancelInvoke(_waitToHintCor);
                }
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
            }
            
            // Tells Update that movement happened since its last frame.
            _isDrag = true;
            _ray=_cam.ScreenPointToRay(pos);
            _dragPlane.Raycast(_ray,out _rayPlaneDistance);
            _currentHitPos=_ray.GetPoint(_rayPlaneDistance);
            boy.MoveToPos(_currentHitPos);
        }

        private void OnUp(DragEvent3D ed)
        {
            boy.StopMove();
            boy.ResetDir(true);
            _isDown = false;
        }

        /// <summary>
        /// While the pointer is pressed, a frame after a drag resets the idle timer; otherwise time
        /// accumulates. After 0.15 s of stillness, roughly ten frames at 60 fps, the boy's
        /// direction resets while the press continues.
        /// </summary>
        private void Update()
        {
            if (_isDown)
            {
                if (_isDrag)
                {
                    _noMoveDuration = 0;
                    _isDrag = false;
                }
                else
                {
                    if (_noMoveDuration>=0.15f)
                    {
                        boy.ResetDir(false);
                    }
                    else
                    {
                        _noMoveDuration += Time.deltaTime;
                    }
                }
            }
        }

        private void OnBoyGetMoon()
        {
            // _isShowCharacter limits the character effect to once per 0.7 s, but the speed-up
            // still applies to every moon.
            if (!_isShowCharacter)
            {
                CharacterEffect.SetActive(false);
                // Disabling and then re-enabling the effect after moving it 1.4 units ahead of the
                // boy makes it show again at the new spot.
                CharacterEffect.transform.position=boy.transform.position+Vector3.forward*1.4f;
                CharacterEffect.SetActive(true);
                AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
                _isShowCharacter = true;
                ChineseCharacterUtility.Invoke(RefSObject,0.7f,()=>_isShowCharacter=false);
            }
            boy.SpeedUp();
            // The boy's speed comes back only when the map invokes this callback at the end of its
            // speed-up.
            mapControl.SpeedUpAndBack(()=>boy.SpeedBack(), true);
        }

        private void OnBoyGetSnow()
        {
            mapControl.SpeedUpAndBack(null,false);
        }

        /// <summary>
        /// dir comes from the boy. After the map rewind, a hint pointing dir*180 UI units sideways
        /// appears if no drag comes within 3 s, and any hint still pending is cancelled first.
        /// </summary>
        private void OnBoyCrash(int dir)
        {
            boy.StopMove();
            boy.PlayCrush();
            mapControl.PlayBack(()=>
            {
                _isCheckRestart = true;
                if (_waitToHintCor!=null)
                {
                    ChineseCharacterUtility.CancelInvoke(_waitToHintCor);
                }
                _waitToHintCor = ChineseCharacterUtility.Invoke(RefSObject,3f,()=>
                {
                    var screenPos=AppCore.UI.uiCamera.ScreenToWorldPoint(_cam.WorldToScreenPoint(boy.transform.position+new Vector3(0,0,0.3f)));
                    screenPos.z = 0;
                    AppCore.Facade.SendNotification("guidecmds_show_drag_guide",screenPos,screenPos+new Vector3(dir*180,0,0),true);
                });
            });
        }

        private void OnBoyFinishFixPosition()
        {
            if (_isDown)
            {
                boy.SetReferencePos(_currentHitPos);
            }
        }

        private void OnTouchLimit()
        {
            // Turns off collisions, movement and both input paths before the success coroutine, so
            // no further drag can steer the boy.
            boy.StopColl();
            boy.StopMove();
            boy.stopMoveAndCheck = true;
            if (_isTV)
            {
                TVButtonListenSwitch(false);
            }
            dragEvent.enabled = false;
            mapControl.isMoving = false;
            ChineseCharacterUtility.StartCor(RefSObject,PlaySuccess());
        }

        private IEnumerator PlaySuccess()
        {
            boy.HideBar();
            // The second argument is the map's moveSpeed scaled by the current frame rate; for
            // example, deltaTime 0.02 and moveSpeed 0.1 give 5.
            var moveTime = boy.MoveToPointAndTurnOver(ShowPoint.position,1 / Time.deltaTime * mapControl.moveSpeed);
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _showCameraPoint, 0.7f);
            for (int i = 0; i < FixMasks.Length; i++)
            {
                // The masks are re-parented to their original parent before tweening back, so they
                // reach their recorded world pose independently of the camera.
                FixMasks[i].ItemTrans.SetParent(OriMaskParent);
                FixMasks[i].ChangeToOriNoEase(0.7f);
            }
            // Waits at least 0.7 s so the camera and mask tweens finish even if the boy arrives
            // sooner.
            moveTime = moveTime>0.7f?moveTime:0.7f;
            boy.PlayFinish();
            yield return Coro.Wait(moveTime);
            boy.PlayShowMoon();
            yield return Coro.Wait(1f);
            // Waits for the voice clip's length plus 0.3 s before the finish effect and the finish
            // action.
            yield return Coro.Wait(Audio.Voice.Play("z_0x524d.seg/audio/voice/vxzqian003.ogg").Length+0.3f);
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            ChineseCharacterUtility.ChangeLayer(boy.transform, 0);
            _finish();
        }

        /// <summary>
        /// The container is active while loading and is hidden again only when the prefab loads.
        /// The instance is built as a red, white-outlined effect on layer 13 and later shown for
        /// each moon by OnBoyGetMoon.
        /// </summary>
        public async void LoadCharacterEffect(string character)
        {
            CharacterEffect.SetActive(true);
            var v=await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token, ReleasePolicy.AutoRelease);
            if (v != null && v.Result!=null)
            {
                var characterEffect = UnityEngine.Object.Instantiate(v.Result, CharacterEffect.transform);
                var widget=AddWidget<CharacterEffectWidget>(characterEffect.transform);
                widget.GetCharacterEffect(character,CharacterEffectType.叠字);
                widget.SetFaceColor(ColorType.红色);
                widget.SetOutLineColor(Color.white);
                ChineseCharacterUtility.ChangeLayer(CharacterEffect.transform, 13);
                CharacterEffect.SetActive(false);
            }
        }

        /// <summary>
        /// Opens the player input window and routes its move button through OnDownTv and OnUpTv,
        /// with listening off until GetReady switches it on.
        /// </summary>
        private void AddTVInput()
        {
            if (_isTV)
            {
                AppCore.UI.Show(UIs.WndPlayerInput);
                _playerInputProxy = AppCore.Facade.GetProxy<PlayerInputProxy>("PlayerInputProxy");
                _playerInputWidget = _playerInputProxy.PlayerInputWidget;
                _playerInputWidget.SetMoveButtonCallBack(OnDownTv, OnUpTv);
                TVButtonListenSwitch(false);
            }
        }

        private void OnDownTv()
        {
            var direction = _playerInputProxy.GetMoveDirection2D();
            // The virtual pointer starts at the boy's screen position, moved one frame's step
            // along the button direction; for example, direction (1,0), deltaTime 0.02 and speed
            // 300 put it 6 pixels to the right.
            _screenPos = (Vector2)_cam.WorldToScreenPoint(boy.transform.position)+direction*Time.deltaTime*_screenSpeed;
            _ray=_cam.ScreenPointToRay(_screenPos);
            _dragPlane.Raycast(_ray,out _rayPlaneDistance);
            _currentHitPos=_ray.GetPoint(_rayPlaneDistance);
            _noMoveDuration = 0;
            boy.SetReferencePos(_currentHitPos);
            _isDown = true;
            // While the button is held, each callback advances the pointer along the direction
            // captured when it was pressed.
            _playerInputWidget.SetHoldMoveButtonCallBack(() =>
            {
                OnDragTv(Time.deltaTime,direction);
            });
        }

        private void OnUpTv()
        {
            boy.StopMove();
            boy.ResetDir(true);
            _isDown = false;
        }

        private void OnDragTv(float t,Vector2 offset)
        {
            // _screenPos accumulates, so holding the button keeps pushing the target away from the
            // boy at 300 pixels per second.
            UpdateGame(_screenPos+=t*_screenSpeed*offset);
        }

        private void TVButtonListenSwitch(bool enable)
        {
            if (_isTV)
            {
                AppCore.Facade.SendNotification("appcmd_player_input_button_listen_switch", enable);
            }
        }

        #region 节点查找

        protected LeadBoyToCollectMoon(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Nodes are found by their scene object names, so renaming them in the prefab breaks
            // these lookups.
            CameraPoint = BaseView.FindObject("拖动镜头", transform).transform;
            ShowPoint = BaseView.FindObject("男孩展示点", transform).transform;
            CharacterEffect = BaseView.FindObject("字特效", transform);
            MaskParent = BaseView.FindObject("遮罩", transform);
            DragNode = BaseView.FindObject("拖动检测", transform);
            Map = BaseView.FindObject("[地图控制]", transform);
            var oriParent = BaseView.FindObject("遮罩前-父物体", MaskParent.transform);
            FixMasks = new[] {AddWidget<ItemRotAndPosFix>(oriParent.transform)};
            // OnInit must run before any re-parenting so it records the mask's pose under its
            // scene parent.
            FixMasks[0].OnInit();
            // This is the mask's parent before GetReady moves it under the camera; PlaySuccess
            // puts it back here.
            OriMaskParent = FixMasks[0].ItemTrans.parent;
            var oriParent1 = BaseView.FindObject("遮罩后", MaskParent.transform);
            AddWidget<ItemRotAndPosFix>(oriParent1.transform).OnInit();
        }

        #endregion

        public void FindOutside(Transform outParent) { }
    }
}
