/*
 * Runs a catch-the-fish interaction in rounds. The player drags a big fish by touch or TV remote,
 * and each little fish it eats moves a progress bar forward until every round's count has been
 * eaten. Init wires up the drag gesture, a DragFishControl on the big fish's drag point, a
 * LittleFishManager whose eat callback is OnEatOneFish, and an audio hint widget. StartInteraction
 * must follow Init, because GetReady moves the camera and spawns the first round before it enables
 * input. Touch and remote handlers both pass screen positions to DragFishControl, and they share
 * the guide flags, the hint widget and the finish flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9c7c
{
    public class CatchFishControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// Number of little fish spawned per round, indexed by _roundIndex. The list's length is
        /// the number of rounds, so the default gives three rounds and eight eats in all.
        /// </summary>
        public List<int> roundGenerateFishCount = new List<int>{1,3,4};
        public DragFishControl dragFish;
        public LittleFishManager littleFishManager;
        public List<GameObject> effects;

        /// <summary>
        /// While true, a drag guide points from the big fish to the first little fish, and hints
        /// show it again. The first eat clears this for good.
        /// </summary>
        public bool isNeedGuide = true;
        
        private bool _isFinish;
        private Vector3 _startPos;
        private Vector3 _endPos;
        private int _eatCount;
        private int _roundEatCount;
        private int _roundIndex;
        private BigFishControl _bigFish;
        /// <summary>
        /// Whether a guide is currently shown, so that ShowGuide sends it only once until a press
        /// or an eat resets this flag.
        /// </summary>
        private bool _isShowGuide;
        private Action _finish;
        /// <summary>
        /// Next slot in effects to reuse. It wraps to 0 after the last slot, so the effect objects
        /// are recycled in turn.
        /// </summary>
        private int _effectIndex;

        public Transform CameraPoint { get; private set; }

        /// <summary>
        /// Sums the per-round counts: 1+3+4 = 8 for the default list, and an empty list gives 0.
        /// </summary>
        public int GetTargetCount()
        {
            var count = 0;
            for (int i = 0; i < roundGenerateFishCount.Count; i++)
            {
                count += roundGenerateFishCount[i];
            }

            return count;
        }

        /// <summary>
        /// Must run before StartInteraction and before any input arrives, since _gesture, dragFish,
        /// littleFishManager and _audioHintManager are all created here.
        /// </summary>
        public void Init(BigFishControl fish,Action finish)
        {
            _finish = finish;
            _bigFish = fish;
            _isTv = ChineseCharacterUtility.IsTV();
            var cam = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            // On TV the remote input is attached and the camera is kept, because OnDownTv needs it
            // to turn the big fish's world position into a screen position.
            if (_isTv)
            {
                AddTVInput();
                _camera = cam;
            }
            
            _gesture = AddWidget<DragEvent3DWidget>(BaseView.FindObject("拖动区域",transform).transform)
                .SetDrag(cam,OnDown,OnDrag,OnUp);
            _gesture.SetUpdatePositionState(false);
            
            dragFish = AddWidget<DragFishControl>(fish.DragPoint);
            dragFish.SetDrag(_bigFish,cam);
            
            // Input stays off until GetReady has finished its camera move and the first spawn.
            SetInteractable(false);

            littleFishManager = AddWidget<LittleFishManager>(BaseView.FindObject("小鱼管理",transform).transform);
            littleFishManager.Init(_bigFish,OnEatOneFish);

            _effectIndex = 0;
            _audioHintManager = AddWidget<AudioHintManagerWidget>(transform);
        }

        public LittleFishControl CheckLittleFish(Transform t)
        {
            return littleFishManager.CheckLittleFish(t);
        }

        public void SetInteractable(bool isInteractable)
        {
            if (_isTv)
            {
                TVButtonListenSwitch(isInteractable);
            }
            _gesture.enabled = isInteractable;
        }

        /// <summary>
        /// A press hides any guide, stops the hint audio and starts the big fish's drag at the
        /// pointer's screen position.
        /// </summary>
        private void OnDown(DragEvent3D obj)
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _isShowGuide = false;
            _audioHintManager.StopHint(false);
            dragFish.OnDown(obj.PointerEventData.position);
        }
        
        private void OnDrag(DragEvent3D obj)
        {
            dragFish.OnDrag(obj.PointerEventData.position);
        }
        
        /// <summary>
        /// On release the guide comes back if it is still needed and the hint restarts. The ?. on
        /// _audioHintManager keeps a release that comes after Finish, which nulls it, from
        /// throwing.
        /// </summary>
        private void OnUp(DragEvent3D obj)
        {
            if (isNeedGuide)
            {
                ShowGuide();
            }
            _audioHintManager?.StartHint(null);
            if (obj!=null)
            {
                dragFish?.OnUp(obj.PointerEventData.position);
            }
        }
        
        public void StartInteraction()
        {
            ChineseCharacterUtility.StartCor(RefSObject, GetReady());
        }

        /// <summary>
        /// Sends the camera move with 0.8 and waits 0.85 s before spawning round 0. It then waits
        /// one more second before the guide and the voice hint, and enables input last.
        /// </summary>
        private IEnumerator GetReady()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint, 0.8f);

            AppCore.Facade.SendNotification("interactionstepcmds_show_cursor_progress_bar");
            AppCore.Facade.SendNotification("characterlearningcmds_hide_character_progress_bar");
            yield return Coro.Wait(0.85f);
            littleFishManager.GenerateFish(roundGenerateFishCount[_roundIndex]);
            yield return Coro.Wait(1);
            if (isNeedGuide)
            {
                _audioHintManager.SetHintCallback(ShowGuide);
                // The hint is timed with the length of the voice clip played here, and
                // SetHintCallback makes later hints bring the guide back.
                _audioHintManager.StartHint("z_0x9c7c.seg/audio/voice/vxzyu003.ogg", Audio.Voice.Play("z_0x9c7c.seg/audio/voice/vxzyu003.ogg", false).Length);
                ShowGuide();
            }
            SetInteractable(true);
            AppCore.Facade.SendNotification("scenecameracmds_enable_up_ui_camera");
        }

        /// <summary>
        /// Does nothing after Finish or while a guide is already shown. Without isNeedGuide the
        /// guide aims 1.2 units along +x from the big fish. On TV nothing is sent, yet _isShowGuide
        /// is still set.
        /// </summary>
        private void ShowGuide()
        {
            if (_isFinish)
                return;
            if (!_isShowGuide)
            {
                _startPos = _bigFish.BigFish.position;
                if (isNeedGuide)
                {
                    // Relies on the manager holding at least one fish; GetReady spawns round 0
                    // before its first call here.
                    _endPos = littleFishManager.fishList[0].FishTrans.position;
                    AppCore.Facade.SendNotification("guidecmds_show_drag_guide", _startPos, _endPos);
                }
                else
                {
                    _endPos = _startPos + new Vector3(1.2f, 0, 0);
                    if(!_isTv)
                        AppCore.Facade.SendNotification("guidecmds_show_drag_guide_from_middle", _startPos, _endPos, false, 0.4f);
                }

                _isShowGuide = true;
            }
        }            

        /// <summary>
        /// Called by LittleFishManager for each eaten fish. The first eat switches the guide off
        /// both here and in the manager.
        /// </summary>
        private void OnEatOneFish(LittleFishControl fish)
        {
            if( isNeedGuide)
            {
                isNeedGuide = false;
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                _isShowGuide = false;
            }

            littleFishManager.isNeedGuide = false;
            
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            
            // Effects are used round-robin: with three effects the eats use slots 0, 1, 2, 0 and
            // so on. The child matching the fish's colorID is shown at the big fish's effect
            // point.
            var effect = effects[_effectIndex];
            _effectIndex++;
            if (_effectIndex >= effects.Count)
            {
                _effectIndex = 0;
            }
            var trans = effect.transform;
            trans.transform.position = _bigFish.EffectPoint.position;
            trans.transform.GetChild(fish.colorID).gameObject.SetActive(true);
            ChineseCharacterUtility.StartCor(RefSObject, WatiToRecycleEffect(effect));
            
            _eatCount++;
            _roundEatCount++;
            AppCore.Facade.SendNotification("interactionstepcmds_upprecent_cursor_progress_bar");

            // Trace with {1,3,4}: the 1st eat ends round 0 and spawns 3 fish, and 3 more eats end
            // round 1 and spawn 4. The 4th eat of round 2 sets _roundIndex to 3, which equals the
            // count, so input stops and Finish runs.
            if (_roundEatCount >= roundGenerateFishCount[_roundIndex])
            {
                _roundIndex++;
                if (_roundIndex >= roundGenerateFishCount.Count)
                {
                    _audioHintManager.StopHint(false);
                    SetInteractable(false);
                    Finish();
                }
                else
                {
                    _roundEatCount = 0;
                    littleFishManager.GenerateFish(roundGenerateFishCount[_roundIndex]);
                }
            }
        }

        /// <summary>
        /// After one second, hides every child of the effect, not only the one shown, so a reused
        /// slot starts blank.
        /// </summary>
        private IEnumerator WatiToRecycleEffect(GameObject effect)
        {
            yield return Coro.Wait(1);
            for (int i = 0; i < effect.transform.childCount; i++)
            {
                effect.transform.GetChild(i).gameObject.SetActive(false);
            }
        }


        /// <summary>
        /// Sets _isFinish so ShowGuide and OnUpTv return early, disposes and nulls the hint widget,
        /// then calls the callback given to Init.
        /// </summary>
        public void Finish()
        {
            _isFinish = true;
            _audioHintManager.Dispose(false);
            _audioHintManager = null;
            _finish?.Invoke();
        }
        
        #region TV遥控模式实现

        private bool _isTv;
        private Vector2 _screenPos;
        private Camera _camera;
        /// <summary>
        /// Screen pixels per second that a held remote direction moves the virtual pointer.
        /// </summary>
        private float _dragSpeed = 300f;
        private PlayerInputProxy _playerInputProxy;
        private PlayerInputWidget _playerInputWidget;
        private AudioHintManagerWidget _audioHintManager;
        private DragEvent3D _gesture;

        /// <summary>
        /// Shows the player-input window and routes its move button's press and release to OnDownTv
        /// and OnUpTv.
        /// </summary>
        private void AddTVInput()
        {
            //启动遥控器
            if (_isTv)
            {
                AppCore.UI.Show(UIs.WndPlayerInput);
                _playerInputProxy = AppCore.Facade.GetProxy<PlayerInputProxy>("PlayerInputProxy");
                _playerInputWidget = _playerInputProxy.PlayerInputWidget;
                _playerInputWidget.SetMoveButtonCallBack(OnDownTv, OnUpTv);
            }
        }

        private void TVButtonListenSwitch(bool enable)
        {
            if (_isTv)
            {
                AppCore.Facade.SendNotification("appcmd_player_input_button_listen_switch", enable);
            }
        }

        /// <summary>
        /// Moves _screenPos by offset * t * _dragSpeed and drags to the new point. For example, a
        /// unit direction over a 1/60 s frame moves it 5 pixels.
        /// </summary>
        private void OnDragTv(float t,Vector2 offset)
        {
            dragFish.OnDrag(_screenPos += offset * t * _dragSpeed);
        }
        
        private void OnUpTv()
        {
            if(_isFinish)return;
            if (isNeedGuide)
            {
                ShowGuide();
            }
            _audioHintManager.StartHint(null, 0f);
            dragFish.OnUp(_screenPos);
        }
        /// <summary>
        /// Starts the virtual pointer at the big fish's screen position and nudges it one frame
        /// along the remote direction. The hold callback then keeps moving it along that same
        /// direction, captured at press time.
        /// </summary>
        private void OnDownTv()
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _isShowGuide = false;
            _audioHintManager.StopHint(false);
            _screenPos = _camera.WorldToScreenPoint(_bigFish.transform.position);
            var direction = _playerInputProxy.GetMoveDirection2D();
            dragFish.OnDown(_screenPos += Time.deltaTime * _dragSpeed * direction);
            _playerInputWidget.SetHoldMoveButtonCallBack(() => OnDragTv(Time.deltaTime, direction));
        }

        #endregion


        protected CatchFishControl(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Finds the camera point that GetReady moves the scene camera to.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint = BaseView.FindObject("俯视相机点", transform).transform;
        }
    }
}
