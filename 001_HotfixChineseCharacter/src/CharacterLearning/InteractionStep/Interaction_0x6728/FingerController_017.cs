/*
 * Drives the swipe-to-chop step. A finger object follows the pointer on a fixed plane, raycasts
 * from the camera into the scene, and hits the wood pieces that the Wood_GameTick it was given
 * owns. Each hit plays a sound, tells the wood whether it counts as up, and pops a character
 * effect over it. On TV builds, the remote's OK button instead hits a randomly chosen wood piece.
 * Before Init, call SetCharacter and FindOutside, because Init loads the character effect into
 * CharacterEffect using _character. Dis or disposal ends input handling and the TV binding.
 */
using System;
using System.Collections.Generic;
using static Hotfix.AppCore;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using XPI.Impl;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6728
{
    public class FingerController_017 : BaseWidgetWithSObject
    {
        /// <summary>
        /// When true, every hit passes false to Hit instead of using the height test in
        /// CalculateAngle.
        /// </summary>
        public bool isFixed;
        /// <summary>
        /// The plane the finger is dragged on: it faces back along the finger's forward axis and
        /// passes through its start position. Init sets it.
        /// </summary>
        private Plane _dragPlane;
        private Transform _thisTrans;
        /// <summary>
        /// Update ignores all input until Init sets this; Dis clears it.
        /// </summary>
        private bool _isBegin;
        private ITimeHandler _waitCharacterCor;
        private ITimeHandler _waitAudioCor;
        private Wood_GameTick _woodController;
        private Camera _mainCamera;
        private App.Main.EffectHolder _eff;
        private string _character;
        private Vector2 _oldTouchPos;
        private bool _isTouchSucess;
        private GameObject _fontEffPrefab;
        private bool _isTv;
        /// <summary>
        /// Lower (x) and upper (y) bounds used to clamp the character effect's world height.
        /// </summary>
        public Vector2 limitChracter = new(-0.44f, 2.43f);

        public void SetCharacter(string character)
        {
            _character = character;
        }

        private void BindTvButton()
        {
            RemoteControlManager.Caster.Add("HandlePress", OnEnterButtonPress);
        }

        private void UnBindTvButton()
        {
            RemoteControlManager.Caster.Remove("HandlePress", OnEnterButtonPress);
        }

        /// <summary>
        /// Remote-control path. It acts only when the default remote manifest is active and the
        /// button is OK. It picks a random remaining wood and hits it, then removes that wood from
        /// the game tick so later presses can't choose it again.
        /// </summary>
        private void OnEnterButtonPress(object o)
        {
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }

            var key = (RemoteControlButton)o;
            if (key != RemoteControlButton.OK)
            {
                return;
            }

            WoodController_017 woodController = _woodController.RandomChooseWood();
            if (woodController == null)
            {
                return;
            }

            Audio.Sound.Play("z_0x6728.seg/audio/sound/sfxcgxzmu04401.ogg");
            // With isFixed false, the result is true when the finger and the wood are within 0.2
            // units of each other vertically.
            bool isUp = isFixed ? !isFixed : CalculateAngle(woodController.transform.position);
            woodController.Hit(isUp);
            _woodController.DelWoodControllerByTrans(woodController.transform);
            ShowCharacterEffect(woodController.transform.position);
        }

        /// <summary>
        /// Caches the camera and the drag plane, allocates the raycast buffer, registers Update
        /// with the object's update loop, and builds the character effect. The buffer holds 10
        /// hits, so hits beyond the tenth are not seen.
        /// </summary>
        public void Init(Wood_GameTick wood)
        {
            _isTv = ChineseCharacterUtility.IsTV();
            _hits = new RaycastHit[10];
            _thisTrans = transform;
            _dragPlane = new Plane(-_thisTrans.forward, _thisTrans.position);
            _isBegin = true;

            var sceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            _mainCamera = sceneCameraProxy.mainCameraWidget.Self_Camera;
            gameObject.HandleUpdateEvent(Update);
            _woodController = wood;

            _eff = TailEffect.GetComponent<App.Main.EffectHolder>();
            LoadCharacterEffect(_character);
            if (_isTv)
            {
                BindTvButton();
            }
        }

        /// <summary>
        /// Compares height only. A finger at y 1.0 and a wood at y 1.15 give a distance of 0.15, so
        /// the result is true. A wood at y 1.3 gives 0.3, so the result is false.
        /// </summary>
        private bool CalculateAngle(Vector3 pos)
        {
            var dis = Mathf.Abs((_thisTrans.position - pos).y);
            return !(dis > 0.2f);
        }

        private bool _isNeedCharacterEffect = true;
        public float characterTime = 0.8f;

        /// <summary>
        /// Rate-limited by _isNeedCharacterEffect. After one showing, later calls are ignored until
        /// characterTime seconds (0.8 by default) have passed.
        /// </summary>
        private void ShowCharacterEffect(Vector3 pos)
        {
            if (!_isNeedCharacterEffect)
            {
                return;
            }

            _isNeedCharacterEffect = false;
            AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
            // The effect is switched off before it is moved and switched on again, so each call
            // re-enables it even if it is still showing.
            CharacterEffect.SetActive(false);
            _charPos = CharacterEffect.transform.position;
            // The effect is placed 0.1 above and 1.1 toward the camera side on z from the wood. A
            // wood at y 2.4 gives 2.5, which LimitCharacterPos clamps to 2.43.
            _charPos = pos + new Vector3(0, 0.1f, -1.1f);
            LimitCharacterPos(ref _charPos);
            CharacterEffect.transform.position = _charPos;
            CharacterEffect.SetActive(true);
            _waitCharacterCor = ChineseCharacterUtility.Invoke(RefSObject, () => { _isNeedCharacterEffect = true; }, characterTime);
        }

        private Vector3 _charPos;

        private float _distance;
        private Ray _ray;
        private RaycastHit[] _hits;
        private WoodController_017 _woodCtrl;
        private bool _isRow;
        private int _hitCount;

        /// <summary>
        /// Moves the finger to where the pointer ray meets the drag plane. It then raycasts up to
        /// 100 units against layer 12 only. Among those hits, only the first object whose name
        /// contains 木头 is handled.
        /// </summary>
        private void CheckWood()
        {
            _ray = _mainCamera.ScreenPointToRay(Input.mousePosition);
            _dragPlane.Raycast(_ray, out _distance);
            _thisTrans.position = _ray.GetPoint(_distance);
            _hitCount = Physics.RaycastNonAlloc(_ray,_hits, 100f, 1 << 12);
            
            if (_hitCount > 0)
            {
                for (int i = 0; i < _hitCount; i++)
                {
                    if (!_hits[i].collider.gameObject.name.Contains("木头"))
                    {
                        continue;
                    }

                    Audio.Sound.Play("z_0x6728.seg/audio/sound/sfxcgxzmu04401.ogg");
                    var woodController = _woodController.GetWoodControllerByTrans(_hits[i].transform);
                    bool isUp = isFixed ? !isFixed : CalculateAngle(_hits[i].transform.position);
                    if (woodController == null)
                    {
                        // If the game tick doesn't know this transform, the sound still plays but
                        // the loop stops without hitting anything.
                        break;
                    }
                    // Disabling the wood's collider keeps later raycasts in the same drag from
                    // hitting it again.
                    woodController.Box.enabled = false;
                    woodController.Hit(isUp);
                    ShowCharacterEffect(woodController.transform.position);
                    break;
                }
            }
        }

        private void LimitCharacterPos(ref Vector3 pos)
        {
            var y = pos.y;
            y = Mathf.Clamp(y, limitChracter.x, limitChracter.y);
            pos = new Vector3(pos.x, y, pos.z);
        }

        /// <summary>
        /// Stops Update from handling input, hides the finger and cancels both pending timers, so
        /// no delayed flag reset runs afterwards.
        /// </summary>
        public void Dis()
        {
            if (_isTv)
            {
                UnBindTvButton();
            }

            _isBegin = false;
            gameObject.SetActive(false);
            if (_waitCharacterCor != null)
            {
                ChineseCharacterUtility.CancelInvoke(_waitCharacterCor);
            }

            if (_waitAudioCor != null)
            {
                ChineseCharacterUtility.CancelInvoke(_waitAudioCor);
            }

            gameObject.SetActive(false);
        }

        private bool _isAudioAlready = true;
        private bool _isDown;

        /// <summary>
        /// Three pointer phases. On press, the tap is ignored if it lands on UI; otherwise it hides
        /// the guide, turns guidance off in the game tick and does a first wood check. While held
        /// or moving, it shows the blade trail and keeps checking. On release, it hides the trail.
        /// </summary>
        private void Update()
        {
            if (!_isBegin)
            {
                return;
            }

            if (Input.GetMouseButtonDown(0) ||
                Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
            {
                if (ChineseCharacterUtility.IsPointerOverUIObject())
                {
                    return;
                }

                _isDown = true;
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                _woodController.isGuide = false;
                _oldTouchPos = Input.mousePosition;
                CheckWood();
            }
            else if (_isDown && Input.GetMouseButton(0) ||
                     Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                TailEffect.SetActive(true);
                _eff.Show();
                CheckWood();
                // Counts as a swipe only if the pointer has moved more than 10 pixels since the
                // last recorded position. Only then is the reference point moved forward, so slow
                // drags add up until they pass 10.
                _isTouchSucess = (_oldTouchPos - (Vector2)Input.mousePosition).magnitude > 10;
                if (_isTouchSucess)
                {
                    _oldTouchPos = Input.mousePosition;
                }

                // The swoosh sound plays at most once every 0.5 seconds, and only on a real swipe.
                if (_isAudioAlready && _isTouchSucess)
                {
                    _isAudioAlready = false;
                    Audio.Sound.Play("z_0x6728.seg/audio/sound/sfxcgxzmu04402.ogg");
                    _waitAudioCor = ChineseCharacterUtility.Invoke(RefSObject, 0.5f, () => { _isAudioAlready = true; });
                }
            }
            else if (_isDown && Input.GetMouseButtonUp(0) ||
                     Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                _eff.Hide();
                TailEffect.SetActive(false);
                _isDown = false;
            }
        }
        
        protected override void OnDispose()
        {
            base.OnDispose();
            _woodController = null;
            if (_isTv)
            {
                UnBindTvButton();
            }
        }

        #region 字特效

        /// <summary>
        /// Loads the effect prefab synchronously and instantiates it under CharacterEffect. It then
        /// sets it up as a CharacterEffectWidget for the given character, with pink fill and a
        /// white outline. CharacterEffect is left inactive until ShowCharacterEffect turns it on.
        /// </summary>
        private void LoadCharacterEffect(string character)
        {
            CharacterEffect.SetActive(true);
            _fontEffPrefab = AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result;
            var fontIns = GameObject.Instantiate(_fontEffPrefab, CharacterEffect.transform);
            var character1 = AddWidget<CharacterEffectWidget>(fontIns.transform);
            character1.GetCharacterEffect(character, CharacterEffectType.少位移字);
            character1.SetFaceColor(ColorType.粉色);
            character1.SetOutLineColor(Color.white);
            CharacterEffect.SetActive(false);
        }

        #endregion

        #region UI生成

        public GameObject TailEffect { get; private set; }
        public GameObject CharacterEffect { get; private set; }

        protected FingerController_017(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The blade-trail object is found under the finger's own hierarchy. CharacterEffect
            // lives outside it and comes from FindOutside.
            TailEffect = BaseView.FindObject("刀光效果", transform);
        }

        public void FindOutside(Transform outParent)
        {
            CharacterEffect = BaseView.FindObject("字特效", outParent);
        }

        #endregion
    }
}
