/*
 * Runs a roadside contraption whose lift platform hosts a shape-matching puzzle, shown either as a
 * playable setup or as inert scenery. In play mode RandomGame shows one hole plus its matching
 * shape and a neighbouring wrong shape. The car picks a shape by driving into it from the front. A
 * correct pick makes Complete lower the platform. Update is then driven through a car-move
 * notification: it shows a step button once every binding position is empty, and raises the
 * platform after the button is pressed. The flags _isFinishMatch, _isDowning, _isReadyToUp and
 * _isReEnterAndLeave are shared across the trigger callbacks and decide which of these steps may
 * run.
 */
using System;
using UnityEngine;
using App.Main;
using static XPI.Aud;
using static Hotfix.Audio;
using Babybus.Uno;
using XPI;
using static Hotfix.AppCore;
using ILRuntime.Redstone;
using DG.Tweening;

namespace Hotfix.VehicleWorld
{
    public class CtpMatchShapeWidget : ContraptionWidget
    {
        /// <summary>
        /// Local Y of the lift platform at rest; TriggerExitPerform returns it here, while _downY
        /// is the fully lowered position used by PlatformDown.
        /// </summary>
        private float _upY = 0.166f;
        private float _downY = -3f;
        private bool _isInited;
        /// <summary>
        /// Index of the correct pair; _holes, _holeEffects, _shapes, _shapeColls and _shapeWidgets
        /// are parallel arrays, so entry i of each belongs to the same shape.
        /// </summary>
        private int _playIndex;
        /// <summary>
        /// Neighbour of _playIndex used for the decoy shape; it also picks which wrong-effect child
        /// PlayWrongEffect shows.
        /// </summary>
        private int _wrongIndex;

		private ColliderWidget[] _shapeWidgets;
		private Collider[] _shapeColls;
		private Collider _enterAreaColl;
		private GameObject _enterAreaGo;

		private SimpleEvent _afterCarRebound;
		private SimpleEvent _updateEvent;
		/// <summary>
		/// While true, Update will not raise the platform; it is set after each lowering and
		/// cleared by AfterPlatformUp or by a re-entry while lowered.
		/// </summary>
		private bool _isReadyToUp;
		/// <summary>
		/// Local Y the platform takes while the car presses it and after PlatformUp.
		/// </summary>
		private float _pressY;
		/// <summary>
		/// True from PlatformDown until PlatformUp; both platform trigger handlers return early
		/// while it is set so they do not fight the lowering tweens.
		/// </summary>
		private bool _isDowning;
		private bool _isButtonShow;
		/// <summary>
		/// ReEnter does nothing until ReLeave has consumed this flag on the first exit it sees; it
		/// is never set back to true.
		/// </summary>
		private bool _isFirstLeave = true;
		private AnimationCurve _curve;
		private Animator _pressEffectAnim;
		/// <summary>
		/// False only while a puzzle round is pending; Initialize, Complete and SetStatic set it
		/// true.
		/// </summary>
		private bool _isFinishMatch;

		private StepButtonWidget _stepButton;
		private bool _isPressedButton;
		private GameObject _wrongEffect;
		/// <summary>
		/// Toggled by ReLeave on each exit so ReEnter can tell a car that came back while the
		/// platform is down from a fresh arrival.
		/// </summary>
		private bool _isReEnterAndLeave;
		public const string AB = "vehicleworld/prefab/contraptions/ctpmatchshape.prefab";

        public GameObject playStateObj;
        public GameObject staticStateObj;
        public GameObject innerWalkableArea;
        public GameObject cmCam;

        private Transform _holePoint;
        private Transform[] _optionPoints;
        private Transform[] _holes;
        private Transform[] _shapes;
		private GameObject[] _holeEffects;

        private Transform _liftPlatform;
        private Transform _targetPoint;

        private GameObject _pressEffect;
        private GameObject _stepButtonObj;

        protected CtpMatchShapeWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

			// Relies on the prefab's child order: child 1 is the lift platform that carries the
			// play state, child 2 the static state, child 3 the hole point and child 4 the hole
			// and shape containers.
			staticStateObj = transform.GetChild(2).gameObject;
            _liftPlatform = transform.GetChild(1);
            playStateObj = _liftPlatform.gameObject;
            cmCam = FindObject("CMCam", transform);
            _targetPoint = FindObject("targetPoint", transform).transform;

            innerWalkableArea = FindObject("可行走区/Quad", playStateObj.transform);
            _pressEffect = FindObject("地块金光", playStateObj.transform);
            _stepButtonObj = FindObject("StepButton", playStateObj.transform);
        }

		protected override void Initialize()
		{
            base.Initialize();

			// InitPlay is deferred until the first SetPlay, so the puzzle arrays stay null until
			// then.
			_isInited = false;
            _updateEvent = new SimpleEvent();
            _updateEvent.AddListener(Update);
            // Reparenting the trigger under the platform makes it ride up and down with the lift.
            _triggerObj.transform.SetParent(playStateObj.transform);
            _isFinishMatch = true;
		}

		public override void SetContraptionShowStatus(bool isIncludingObj)
		{
            // True builds and starts a new round; false shows the static look and treats the match
            // as finished.
            if (isIncludingObj)
            {
                SetPlay();
            }
            else
            {
                SetStatic();
            }
		}

        private void ReEnter(object obj)
        {
            // Handles the car coming back into the enter area after the match is finished. It
            // ignores the pending puzzle and anything before the first exit.
            if (!_isFinishMatch || _isFirstLeave)
            {
                return;
            }

            if (!((Collider)obj).transform.name.Equals("Car"))
            {
                return;
            }

            // Presses the step button visually and sets _isPressedButton, which Update needs
            // before it can raise the platform.
            EnterButton();

			// The car left and came back while the platform is still down. Clearing _isReadyToUp
			// lets the next Update raise the platform at once, since _isPressedButton is already
			// true.
			if (_isDowning && _isReEnterAndLeave)
			{
                _isReadyToUp = false;
                return;
            }
            // A fresh arrival lowers the platform again. _isReadyToUp stays true so Update shows
            // the button but does not immediately raise it.
            PlatformDown();
			_isReadyToUp = true;

			AppCore.Facade.SendNotification("movecarcmds_add_update_with_car_move", _updateEvent);
		}

		private void ReLeave(object obj)
		{
			if (!_isFinishMatch)
			{
				return;
			}

            if (!((Collider)obj).transform.name.Equals("Car"))
			{
				return;
			}

			// Any exit by the car releases the step button.
			if (_stepButton != null)
			{
				_stepButton.BtnUp();
			}

			if (_isFirstLeave)
			{
				_isFirstLeave = false;
				return;
			}

			// When the platform is up and the previous exit was already recorded, the flag is
			// cleared instead; otherwise this exit is recorded for ReEnter.
			if (!_isDowning && _isReEnterAndLeave)
			{
                _isReEnterAndLeave = false;
				return;
			}

            _isReEnterAndLeave = true;
        }

		private void InitPlay()
		{
			_holePoint = transform.GetChild(3);
			Transform playTrans = playStateObj.transform;
			_enterAreaGo = playTrans.GetChild(3).gameObject;
			_enterAreaGo.HandleOnTriggerEnterEvent(ReEnter);
			_enterAreaGo.HandleOnTriggerExitEvent(ReLeave);
			_enterAreaColl = _enterAreaGo.GetComponent<Collider>();
			// The enter area stays off until the car stands on the finished platform or the
			// platform has finished rising.
			_enterAreaColl.enabled = false;

			_optionPoints = new Transform[2];
			_optionPoints[0] = playTrans.GetChild(1);
			_optionPoints[1] = playTrans.GetChild(2);

            playTrans = transform.GetChild(4).GetChild(0);
            // Each hole's first child is its highlight effect, switched on while the car presses
            // the platform during a pending round.
            _holes = new Transform[playTrans.childCount];
			_holeEffects = new GameObject[_holes.Length];
            for (int i = 0; i < _holes.Length; i++)
            {
                _holes[i] = playTrans.GetChild(i);
                _holeEffects[i] = _holes[i].GetChild(0).gameObject;
            }

            playTrans = transform.GetChild(4).GetChild(1);
            _shapes = new Transform[playTrans.childCount];
            _shapeWidgets = new ColliderWidget[_shapes.Length];
			_shapeColls = new Collider[_shapes.Length];
			// Shape i pairs with hole i by index, so both containers must list their children in
			// the same order.
			for (int i = 0; i < _shapes.Length; i++)
            {
                _shapes[i] = playTrans.GetChild(i);
				_shapeColls[i] = _shapes[i].GetComponent<Collider>();
                _shapeWidgets[i] = AddWidget<ColliderWidget>(_shapes[i]);
                // Every shape reports to EnterOption with its own widget, which EnterOption
                // matches back to an index.
                _shapeWidgets[i].SetTriggerEventCallBack(EnterOption, null);
            }

			_afterCarRebound = new SimpleEvent();
			// Fired after a rebound so car movement, blocked in EnterOption, is allowed again.
			_afterCarRebound.AddListener(() =>
			{
				AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", true);
            });

            _isInited = true;
            // One curve eases both the lowering and the raising of the platform.
            _curve = AppCore.ComplexData.GetCurve("LiftUpCurve");
		}

        public override void TriggerEnterPerform(Transform enterTrans)
        {
            if (_isDowning)
            {
                return;
            }

            base.TriggerEnterPerform(enterTrans);
            // The car is parented to the platform so it sinks with the 0.15 s press to _pressY.
            AppCore.Facade.SendNotification("vehicleworldcmds_car_set_parent", _liftPlatform);
            _liftPlatform.DOKill();
            _liftPlatform.DOLocalMoveY(_pressY, 0.15f).SetEase(Ease.Linear).SetLink(_liftPlatform.gameObject);
            _pressEffect.SetActive(false);
            innerWalkableArea.SetActive(false);
            Sound.Play("vehicleworld/audio/sound/map/sfxs6902056.ogg");

            // During a pending round the press effect is loaded on first use and the chosen hole
            // lights up. After the match, the enter area is enabled instead so ReEnter can fire.
            if (!_isFinishMatch)
			{
				if (null == _pressEffectAnim)
				{
                    Transform effData = EffectManager.Load(_pressEffect.GetComponent<EffectHolder>().Address, _pressEffect.transform);
					_pressEffectAnim = effData.GetComponent<Animator>();
                }
                _pressEffect.SetActive(true);
				_pressEffectAnim.SetTrigger("Show");
				Sound.Play("vehicleworld/audio/sound/map/sfxs6902059.ogg", new PlayOptions()
				{
					FadeOptions = new FadeOptions(0.0f, 0.4f, 1.0f)
				});

				_holeEffects[_playIndex].SetActive(true);
            }
			else
			{
                _enterAreaColl.enabled = true;
            }
        }

        public override void TriggerExitPerform(Transform enterTrans)
        {
			if (_isDowning)
			{
                return;
			}

            base.TriggerExitPerform(enterTrans);
            _enterAreaColl.enabled = false;
            _pressEffect.SetActive(false);
            _liftPlatform.DOKill();
            // The car is unparented only once the platform is back at _upY, so it rises with it.
            _liftPlatform.DOLocalMoveY(_upY, 0.15f).SetEase(Ease.Linear).SetLink(_liftPlatform.gameObject).OnComplete(() =>
            {
                if (this != null)
                {
                    AppCore.Facade.SendNotification("vehicleworldcmds_car_set_parent");
                }
            });
            if (!_isFinishMatch)
			{
                _holeEffects[_playIndex].SetActive(false);
            }
			Sound.Play("vehicleworld/audio/sound/map/sfxs6902070.ogg");
			if (_stepButton != null)
			{
				_stepButton.BtnUp();
			}
		}

        private void RandomGame()
        {
            // Hides everything first so only the chosen hole and the two option shapes are shown.
            for (int i = 0; i < _holes.Length; i++)
            {
                _holes[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < _shapes.Length; i++)
            {
                _shapes[i].gameObject.SetActive(false);
            }

            _playIndex = UnityEngine.Random.Range(0, _holes.Length);
            // Moving the hole under _holePoint and resetting it places it exactly at that point.
            _holes[_playIndex].SetParent(_holePoint);
            Utility.Reset(_holes[_playIndex]);
            _holes[_playIndex].gameObject.SetActive(true);

            // The decoy is a neighbour that wraps at both ends. With 4 holes and _playIndex 0, a
            // minus choice gives -1, which becomes 3. With _playIndex 3, a plus choice gives 4,
            // which becomes 0.
            _wrongIndex = UnityEngine.Random.Range(0, 2) > 0 ? _playIndex + 1 : _playIndex - 1;
            if (_wrongIndex < 0)
            {
                _wrongIndex = _holes.Length - 1;
            }
			else if (_wrongIndex >= _holes.Length)
			{
                _wrongIndex = 0;
            }

            // Chooses which of the two option points holds the correct shape; the decoy takes the
            // other one.
            int optionCode = UnityEngine.Random.Range(0, 2);
            _shapes[_playIndex].SetParent(_optionPoints[optionCode]);
            Utility.Reset(_shapes[_playIndex]);
            _shapeColls[_playIndex].enabled = true;
            _shapes[_playIndex].gameObject.SetActive(true);
            optionCode = optionCode == 0 ? 1 : 0;
            _shapes[_wrongIndex].SetParent(_optionPoints[optionCode]);
            Utility.Reset(_shapes[_wrongIndex]);
            _shapeColls[_wrongIndex].enabled = true;
            _shapes[_wrongIndex].gameObject.SetActive(true);
        }

        private void EnterOption(object collObj, ColliderWidget op)
        {
            Collider coll = collObj as Collider;
            if (coll.gameObject.name.Equals("Car"))
            {
                Vector3 colPos = coll.transform.position;
                // More than 95 degrees between the shape's forward and the direction to the car
                // means the car hit it from the side or back. The car is blocked and rebounded,
                // and _afterCarRebound frees it afterwards.
                if (Vector3.Angle(op.transform.forward, colPos - op.transform.position) > 95.0f)
				{
                    AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", false);
                    AppCore.Facade.SendNotification("movecarcmds_car_rebound", _afterCarRebound);
                    return;
                }

                for (int i = 0; i < _shapeWidgets.Length; i++)
                {
                    if (_shapeWidgets[i] == op)
					{
						// Disabling this shape's collider stops it from firing again while it
						// jumps away.
						_shapeColls[i].enabled = false;
                        AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", false);
                        // Correct pick: the hole effect plays and the shape jumps 0.3 high onto
                        // _targetPoint in 0.5 s while rotating to match it. Complete then runs
                        // when the jump ends.
                        if (_playIndex == i)
						{
							EffectHolder effect = _holePoint.GetChild(1).GetComponent<EffectHolder>();
                            GameObject effectObj = EffectManager.Load(effect.Address, effect.transform).gameObject;
							if (2 != i)
							{
								effectObj.transform.localPosition = Vector3.zero;
                            }
                            op.transform.DOJump(_targetPoint.position, 0.3f, 1, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                            {
                                if (this != null)
                                {
                                    Complete(op.transform);
                                }
                            }); 
                            op.transform.DORotate(_targetPoint.eulerAngles, 0.5f, RotateMode.FastBeyond360);
                            Sound.Play("vehicleworld/audio/sound/map/sfxs6902057.ogg");
                        }
						else
						{
							EffectHolder effect = _holePoint.GetChild(1).GetComponent<EffectHolder>();
							GameObject effectObj = EffectManager.Load(effect.Address, effect.transform).gameObject;
                            if (2 != i)
                            {
                                effectObj.transform.localPosition = Vector3.zero;
                            }
                            Vector3 v = op.transform.forward;
                            DOTween.Sequence().Append(op.transform.DOJump(_targetPoint.position + v * 0.3f, 0.3f, 1, 0.42f).SetEase(Ease.Linear)).OnComplete(() =>
                                {
                                    if (this != null)
                                    {
                                        op.gameObject.SetActive(false);
                                        AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", true);
                                        PlayWrongEffect();
                                    }
                                });
                            Sound.Play("vehicleworld/audio/sound/map/sfxs6902058.ogg");
                        }
                        break;
                    }
                }
            }
        }

        private void PlayWrongEffect()
		{
            // Wrong effects are play-state children starting at index 6, so _wrongIndex 1 selects
            // child 7. It is kept so Complete can hide it.
            _wrongEffect = playStateObj.transform.GetChild(6 + _wrongIndex).gameObject;
			_wrongEffect.SetActive(true);
		}

        private void Complete(Transform shape)
        {
            // Every shape collider is turned off and only the matched shape stays visible.
            for (int i = 0; i < _shapeColls.Length; i++)
            {
                _shapeColls[i].enabled = false;
                _shapeWidgets[i].gameObject.SetActive(i == _playIndex);
            }

            shape.SetParent(_holePoint);
            AppCore.Facade.SendNotification("movecarcmds_add_update_with_car_move", _updateEvent);
			// PlatformDown must run before _isFinishMatch is set. It reads the flag to decide that
			// gold points appear after this first descent.
			PlatformDown();
            _isFinishMatch = true;
            _holeEffects[_playIndex].SetActive(false);
            if (null != _wrongEffect)
            {
                _wrongEffect.SetActive(false);
            }
        }

        private void Update()
        {
            // Runs on each car-move update while registered. The first call after every binding
            // position empties shows the step button and returns. Later calls raise the platform
            // once the button has been pressed and _isReadyToUp is false.
            if (IsGetPropOrCoin())
            {
                if (!_isButtonShow)
				{
                    _isPressedButton = false;
                    // The button widget is created on first use; its car-enter callback presses it
                    // through EnterButton.
                    if (_stepButton == null)
                    {
                        _stepButton = AddWidget<StepButtonWidget>(_stepButtonObj.transform);
                        _stepButton.carEnter = () =>
                        {
                            EnterButton();
                        };
                        _stepButton.BtnUp();
                    }
                    _stepButton.transform.DOScale(0.0f, 0.3f).From() ;
					_isButtonShow = true;
					_stepButtonObj.SetActive(true);
                    Sound.Play("vehicleworld/audio/sound/map/sfxs6902090.ogg");
                    return;
                }

                if (!_isReadyToUp && _isPressedButton)
				{
                    _isReadyToUp = true;
                    PlatformUp();
                    // Unregisters itself so the platform is raised only once per lowering.
                    AppCore.Facade.SendNotification("movecarcmds_remove_update_with_car_move", _updateEvent);
                }
            }
        }

		private void EnterButton()
		{
			_stepButton.BtnPress();
            _isPressedButton = true;
		}

        private void PlatformDown()
        {
            _isDowning = true;
            // Captured before Complete sets _isFinishMatch, so only the descent that ends a round
            // shows gold.
            bool isDropFromPick = !_isFinishMatch;
            innerWalkableArea.SetActive(true);
            AppCore.Facade.SendNotification("vehicleworldcmds_car_set_parent", _liftPlatform);
            AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", false);
            AppCore.Facade.SendNotification("camerascmds_set_cam_blend_time", 0.5f);
            cmCam.SetActive(true);
            _liftPlatform.DOKill();
            AppCore.Facade.SendNotification("camerascmds_shake_camera", 1.0f, 1.0f, 1.5f);
            // Waits 0.3 s, then drops to _downY in 0.2 s on the curve. SetTarget ties the sequence
            // to the platform, so a later DOKill on it also stops this sequence.
            DOTween.Sequence().AppendInterval(0.3f).Append(_liftPlatform.DOLocalMoveY(_downY, 0.2f).SetEase(_curve)).SetLink(_liftPlatform.gameObject).OnComplete(() =>
            {
                if (this != null)
                {
                    AfterPlatformDown(isDropFromPick);
                }
            }).SetTarget(_liftPlatform);
            // Loaded here too, because a lowering started from ReEnter may come before any
            // platform trigger has loaded it.
            if (null == _pressEffectAnim)
			{
                Transform effData = EffectManager.Load(_pressEffect.GetComponent<EffectHolder>().Address, _pressEffect.transform);
                _pressEffectAnim = effData.GetComponent<Animator>();
            }
            _pressEffectAnim.SetTrigger("Fade");
        }

        private void PlatformUp()
        {
            _isDowning = false;
            AppCore.Facade.SendNotification("vehicleworldcmds_car_set_parent", _liftPlatform);
            AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", false);
            AppCore.Facade.SendNotification("camerascmds_set_cam_blend_time", 0.6f);
            cmCam.SetActive(false);
            _liftPlatform.DOKill();
            // Rises to _pressY over 0.6 s; AfterPlatformUp restores movement and the enter area
            // when it arrives.
            _liftPlatform.DOLocalMoveY(_pressY, 0.6f).SetLink(_liftPlatform.gameObject).SetEase(_curve).OnComplete(() =>
            {
                if (this != null)
                {
                    AfterPlatformUp();
                }
            });
            if (_isFinishMatch)
            {
                _pressEffect.SetActive(false);
            }
			else
			{
				_pressEffectAnim.SetTrigger("Show");
			}

            Sound.Play("vehicleworld/audio/sound/map/sfxs6902060.ogg");
        }

		private void ShowGolds()
		{
            for (int i = 0; i < goldPointList.Count; i++)
            {
                // DOKill(true) completes any running tween first, so each point bounces 0.8 high
                // in place and scales up from zero from its settled state.
                goldPointList[i].DOKill(true);
                goldPointList[i].DOJump(goldPointList[i].position, 0.8f, 1, 0.4f);
                goldPointList[i].DOScale(0, 0.2f).From();
                goldPointList[i].gameObject.SetActive(true);
            }
        }

        private void AfterPlatformDown(bool isDropFromPick)
        {
			SArea area = SGlobal.CurrentScene.GetArea("MapArea");
            // After 0.5 s on the map area's timer, the car is unparented, the nav mesh is rebuilt
            // for the lowered platform and movement is allowed again.
            area.Time.AddTimeout(area, () =>
            {
                AppCore.Facade.SendNotification("vehicleworldcmds_car_set_parent");
                AppCore.Facade.SendNotification("mapcmds_update_nav_mesh");
                AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", true);
            }, 0.5f, true);

			if (isDropFromPick)
			{
                ShowGolds();
            }
        }

        private void AfterPlatformUp()
		{
            // Rebuilds navigation for the raised platform and re-enables the enter area, so a
            // later ReEnter can lower it again.
            innerWalkableArea.SetActive(false);
            AppCore.Facade.SendNotification("vehicleworldcmds_car_set_parent");
            AppCore.Facade.SendNotification("mapcmds_update_nav_mesh");
            AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", true);
            _isReadyToUp = false;
            _enterAreaColl.enabled = true;
		}

        public void SetPlay()
        {
            // Builds the puzzle on the first call only. Every call then resets the flags, hides
            // the step button and rolls a new round.
            if (!_isInited)
            {
                InitPlay();
            }

            _isFinishMatch = false;
            playStateObj.SetActive(true);
            staticStateObj.SetActive(false);

            _isReadyToUp = false;
            _isDowning = false;
            _isButtonShow = false;
            _isPressedButton = false;
            _stepButtonObj.SetActive(false);
            RandomGame();
        }

        public void SetStatic()
        {
            playStateObj.SetActive(false);
            staticStateObj.SetActive(true);

            _isFinishMatch = true;
        }

        /// <summary>
        /// Returns true only when no binding position holds posData, so an empty list counts as
        /// collected. On success the list is cleared, and every later call returns true without
        /// looping.
        /// </summary>
        private bool IsGetPropOrCoin()
        {
            for (int i = 0; i < bindingPosWidget.Count; i++)
            {
                if (bindingPosWidget[i].posData != null)
                {
                    return false;
                }
            }

            bindingPosWidget.Clear();
            return true;
        }
	}
}
