/*
 * Drives one rolling ball with a sprite inside for the candy ball mini-game: it loads the sprite
 * and ball prefabs, sizes them, moves the ball by drag input or by tweens, and collects candies it
 * touches. Each frame, Update reads pointer input into a planar velocity, UpdateMove integrates
 * and damps it according to a small set of state flags (crash, held, sliding, standing up), and
 * CheckWall keeps the ball out of wall triggers. Trigger callbacks feed the same flags: another
 * ball starts a knock-back, walls go into a list that CheckWall resolves, and candies are
 * re-parented onto the ball. InitBallData, SetBall and SetCamera must run before the ball is
 * released with JumpToPosition or SetUnstay, since movement reads the radius, ball data and camera
 * they set.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using Debug = XPI.Log;
using Main = App.Main;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// A widget over the ball prefab; spriteBallTrans is the moving root, and SpriteParent,
    /// BallParent and HangPoint are its looked-up children holding the sprite, the ball mesh with
    /// shake effects, and the hit and dizzy effects.
    /// </summary>
    public class HlCandyPlayerBallWidget : BaseWidget
    {
        public GameObject SpriteParent { get; private set; }
        public GameObject BallParent { get; private set; }
        public GameObject HangPoint { get; private set; }

        public bool isAi;
        public string spriteId;
        public HlToolDes toolType;
        public Transform spriteBallTrans;
        bool _isSphere;
        bool _isInteractive;

        HlCandySpriteProxy _candyProxy;
        Transform _sprite;
        Animator _spriteAnimator;
        Transform _currentBall;
        /// <summary>
        /// World radius of the current ball, taken from its collider radius times the ball's X
        /// scale; it drives rolling angles, wall offsets and resting height.
        /// </summary>
        float _radius;
        /// <summary>
        /// Local position captured at Initialize; the ball is placed at this point raised by
        /// _radius so its bottom sits where the root was.
        /// </summary>
        Vector3 _oriPosition;
        /// <summary>
        /// Indexed by _ballIndex (0..4). The first array sets the sprite scale relative to ball 0;
        /// the second is only exposed through DeFactor.
        /// </summary>
        float[] _ballRates;
        float[] _ballDeRates;

        /// <summary>
        /// 0 for the two smallest balls and 1 for the rest; it picks between the small and big
        /// sphere hit effects.
        /// </summary>
        int _ballEffectType;

        //物理逻辑
        protected Vector3 _lastP;
        Ray _ray;
        float _rayPlaneDis;
        Camera _cam;
        Vector3 _ballRotateAxis;
        Vector3 _normalAxis;
        float _angles;
        float _moveDis;
        Vector3 _moveDir;
        bool _isTryStandUp;
        bool _isDowning;
        /// <summary>
        /// True while the ball keeps sliding after release or after a crash, until damping brings
        /// its speed to 0.001 or below.
        /// </summary>
        bool _isKeepMove;

        bool _isCrashBack;
        bool _isDizzy;
        /// <summary>
        /// Zero-based ball size index parsed from the tool enum name in SetBall; it selects rates,
        /// ball data, candy placement and effects.
        /// </summary>
        int _ballIndex;
        protected Vector3 _velocity;
        Vector3 _acceleration;
        Vector3 _angleVelocity;
        /// <summary>
        /// World point under the pointer on the previous drag frame; each drag step moves by the
        /// difference from it.
        /// </summary>
        Vector3 _referPos;
        /// <summary>
        /// Horizontal plane through the first press point; later pointer rays are cast onto it so
        /// dragging stays at one height.
        /// </summary>
        Plane _referPlane;
        Vector3 _currentHitPos;
        Vector3 _moveVector;
        Vector3 _lastMoveVector;

        Vector3 _wallCheckDir;
        RaycastHit _wallCheckHit;

        protected bool _isSlowDonw;
        protected float _slowDownV;
        /// <summary>
        /// Timer handle for the tomato slowdown; kept so a second hit can cancel and restart the
        /// three-second timeout.
        /// </summary>
        ITimeHandler _waitToStopSlowDownCor;

        public int CandyCount { get { return _candyList.Count; } }
        public bool IsDowning { get { return _isDowning; } }
        public float Radius { get { return _radius; } }
        public float DeFactor { get { return _ballDeRates[_ballIndex]; } }


        protected List<HlCandyCandyItemWidget> _candyList;

        /// <summary>
        /// While true, Update does nothing and trigger enter and stay are ignored; Reset and
        /// SetStay set it, JumpToPosition and SetUnstay clear it.
        /// </summary>
        protected bool _isStay;
        protected HlCandyBallData _ballData;

        /// <summary>
        /// Speed at or below which a knock-back ends; set to 0.8 by Reset.
        /// </summary>
        protected float _crushLimit;

        protected bool _isNeedGuide;

        bool _isEventAdded;

        /// <summary>
        /// Scratch field reused by the trigger handlers and CheckWall; OnEnterBall reads its name,
        /// so it must still hold the other ball's collider parent when that runs.
        /// </summary>
        Transform _enterP;
        Plane _wallPlane;

        protected bool _isCheckWall;

        Vector3 _dVelocity;

        /// <summary>
        /// Wall trigger transforms the ball currently overlaps; filled by OnEnterWall and emptied
        /// by OnTriggerExit or once CheckWall has pushed the ball clear.
        /// </summary>
        List<Transform> _enterWalls;

        int _fixCount;
        bool _isPAgainstWall;

        HlCharacterEffectWidget _characterEffectWidget;

        GameObject _playerMarkEffect; //主角标记
        /// <summary>
        /// Offset from HangPoint to the player mark, recorded in InitEffects so Update can keep the
        /// mark at floor height while the ball moves.
        /// </summary>
        Vector3 _playerMarkOffset;

        GameObject _sphereSmallHitEffect;
        GameObject _sphereBigHitEffect;
        GameObject _capsuleHitEffect;

        GameObject _dizzyEffect; //眩晕
        ILRSCoroutine.CoroutineID _checkDizzEffectCor;

        GameObject _shakeEffect_1;
        GameObject _shakeEffect_1_Samll;
        GameObject _shakeEffect_2;
        GameObject _shakeEffect_2_Samll;
        GameObject _shakeEffect_3;
        GameObject _shakeEffect_3_Samll;

        ResourceUtilityProxy _resourceUtilityProxy;

        bool _isPlaySlowSound;
        XPI.Aud.IAudioPlaybackInfo _loopInfo;
        
        public const string AB = "homelandcandysprite.seg/prefab/hlcandyplayerball.prefab";

        protected HlCandyPlayerBallWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Hooks the per-frame, trigger and pause callbacks onto the game object; OnDispose removes
        /// the same five, so any new hook needs a matching removal there.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            spriteBallTrans = transform;
            _oriPosition = spriteBallTrans.localPosition;

            _enterWalls = new List<Transform>();

            gameObject.HandleUpdateEvent(Update);
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
            gameObject.HandleOnTriggerStayEvent(OnTriggerStay);
            gameObject.HandleOnTriggerExitEvent(OnTriggerExit);
            gameObject.HandleApplicationPauseEvent(ApplicationPause);
        }

        public void SetIsAi(bool isai)
        {
            isAi = isai;
        }

        /// <summary>
        /// Rebuilds the sprite for a new id. Any old sprite and ball are destroyed first and Reset
        /// clears candies and flags. Each await is followed by a disposed or null check, so a
        /// widget disposed mid-load stops without touching destroyed objects.
        /// </summary>
        public async UniTask InitBallData(string id)
        {
            _resourceUtilityProxy =
               AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            spriteId = id;
            if (_candyProxy == null)
            {
                _candyProxy = AppCore.Facade.GetProxy<HlCandySpriteProxy>("HlCandySpriteProxy");
            }
            if (_sprite != null)
            {
                GameObject.DestroyImmediate(_sprite.gameObject);
                _sprite = null;
            }

            if (_currentBall != null)
            {
                GameObject.Destroy(_currentBall.gameObject);
                _currentBall = null;
            }
            Reset();

            var AnimatorObj = await _resourceUtilityProxy
                .LoadSpriteDefaultPrefab(spriteId)
                .SuppressCancellationThrow();
            var Clip = AnimatorObj.Item2;
            if (IsDisposed || Clip == null) { return; }
            // The parent is kept inactive while the sprite is created and given its controller,
            // then shown once the local transform has been set.
            SpriteParent.SetActive(false);
            _sprite = GameObject.Instantiate<GameObject>(Clip, SpriteParent.transform).transform;
            _spriteAnimator = _sprite.GetComponent<Animator>();
            var overrideController = await _resourceUtilityProxy.GetHlCandySpriteAnimator(spriteId);
            if (IsDisposed || overrideController == null) { return; }
            _spriteAnimator.runtimeAnimatorController = overrideController;

            _sprite.localPosition = Vector3.zero;
            _sprite.localRotation = Quaternion.identity;
            // Sprites are shown at 80% scale; "S00" sprites also get a small forward offset.
            _sprite.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            // 单独适配“小米粒”
            if (_sprite.name.Contains("S00"))
            {
                _sprite.localPosition = new Vector3(0, 0, 0.144f);
            }
            SpriteParent.SetActive(true);
            _sprite.ChangeLayer(SpriteParent.gameObject.layer);

            // Only the player's ball gets the character effect widget used by ShowCharacterEffect
            // when a special candy is eaten.
            if (!isAi)
            {
                var effectObj = await AppCore.Res.LoadAsync<GameObject>("homeland.seg/prefab/charactereffect.prefab", Token);
                if (IsDisposed || !effectObj.IsLoaded) { return; }
                _characterEffectWidget = AddWidget<HlCharacterEffectWidget>(
                    GameObject.Instantiate<GameObject>(effectObj.Result).transform);
                _characterEffectWidget.transform.localEulerAngles = Vector3.right * 45;
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            if (gameObject != null)
            {
                gameObject.UnHandleUpdateEvent(Update);
                gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
                gameObject.UnHandleOnTriggerStayEvent(OnTriggerStay);
                gameObject.UnHandleOnTriggerExitEvent(OnTriggerExit);
                gameObject.UnHandleApplicationPauseEvent(ApplicationPause);
            }
        }

        public void SetIsNeedGuide(bool isNeed)
        {
            _isNeedGuide = isNeed;
        }

        /// <summary>
        /// Returns the ball to a frozen, empty state: candies are disposed at once and the crash,
        /// drag, slide and stand-up flags are cleared.
        /// </summary>
        public void Reset()
        {
            _isStay = true;
            if (_candyList != null)
            {
                DestroyCandyImmediate();
            }
            _candyList = new List<HlCandyCandyItemWidget>();

            _crushLimit = 0.8f;

            _isTryStandUp = false;
            _isCrashBack = false;
            _isKeepMove = false;
            _isDowning = false;
        }

        public void SetLayer(int layer)
        {
            transform.ChangeLayer(layer);
        }

        /// <summary>
        /// Swaps in the ball model for a tool and derives the size index, radius, sprite scale and
        /// ball data from it. The previous ball is destroyed first, and the method stops if the
        /// prefab fails to load.
        /// </summary>
        public void SetBall(HlToolDes toolEnum)
        {
            toolType = toolEnum;

            if (_ballRates == null)
            {
                _ballRates = new float[] { 1, 1.2f, 1.05f, 1.5f, 1.5f };
                _ballDeRates = new float[] { 1, .85f, .85f, .75f, .7f };
            }

            if (null != _currentBall)
            {
                GameObject.Destroy(_currentBall.gameObject);
                _currentBall = null;
            }

            string abPath = GetLoadBallPath();
            var ballRes = AppCore.Res.Load<GameObject>(abPath);

            if (IsDisposed || ballRes == null || ballRes.Result == null) { return; }

            _currentBall = GameObject.Instantiate<GameObject>(ballRes.Result, BallParent.transform).transform;
            // A sphere collider on the first child marks a sphere ball; otherwise the capsule
            // collider's radius is used and the capsule rolling and standing code applies.
            var sc = _currentBall.GetChild(0).GetComponent<SphereCollider>();
            if (null == sc)
            {
                var cs = _currentBall.GetChild(0).GetComponent<CapsuleCollider>();
                _radius = cs.radius * _currentBall.localScale.x;
                _isSphere = false;
            }
            else
            {
                _radius = sc.radius * _currentBall.localScale.x;
                _isSphere = true;
            }

            _currentBall.ChangeLayer(gameObject.layer);

            #region Factor相关
            // Takes the seventh character of the enum name as the ball number. For 糖果乐园_球3_02 that
            // character is '3', so the index is 2; the index must stay inside the five-entry rate
            // arrays.
            _ballIndex = int.Parse(toolType.ToString().ToCharArray()[6].ToString()) - 1;
            // Sprite scale relative to ball 0. For index 2 it is 1.05 / 1 = 1.05; for indexes 3
            // and 4 it is 1.5 × 0.75 = 1.125.
            float ballFinalFactor = _ballRates[_ballIndex] / _ballRates[0];
            if (_ballIndex >= 3)
            {
                ballFinalFactor *= .75f;
            }
            _ballEffectType = _ballIndex < 2 ? 0 : 1;
            #endregion

            SpriteParent.transform.localScale = Vector3.one * ballFinalFactor;
            SpriteParent.transform.localPosition = Vector3.up * -0.4f;
            _normalAxis = Vector3.up;
            // Lifts the root by the radius so the ball rests on its original floor point.
            spriteBallTrans.localPosition = new Vector3(_oriPosition.x,
                _oriPosition.y + _radius,
                _oriPosition.z);
            _currentBall.gameObject.SetActive(true);
            ResetPhysicState();
            _isSlowDonw = false;
            _slowDownV = 1.6f;

            _ballData = _candyProxy.GetTargetBallData((HlCandyBallType)_ballIndex);
        }

        /// <summary>
        /// Maps each ball tool value to its prefab path; any value not listed falls through to the
        /// 5_03 prefab.
        /// </summary>
        private string GetLoadBallPath()
        {
            switch (toolType)
            {
                case HlToolDes.糖果乐园_球1_01:
                    return "homelandcandysprite.seg/prefab/碰碰球/1_01.prefab";
                case HlToolDes.糖果乐园_球1_02:
                    return "homelandcandysprite.seg/prefab/碰碰球/1_02.prefab";
                case HlToolDes.糖果乐园_球1_03:
                    return "homelandcandysprite.seg/prefab/碰碰球/1_03.prefab";
                case HlToolDes.糖果乐园_球2_01:
                    return "homelandcandysprite.seg/prefab/碰碰球/2_01.prefab";
                case HlToolDes.糖果乐园_球2_02:
                    return "homelandcandysprite.seg/prefab/碰碰球/2_02.prefab";
                case HlToolDes.糖果乐园_球2_03:
                    return "homelandcandysprite.seg/prefab/碰碰球/2_03.prefab";
                case HlToolDes.糖果乐园_球3_01:
                    return "homelandcandysprite.seg/prefab/碰碰球/3_01.prefab";
                case HlToolDes.糖果乐园_球3_02:
                    return "homelandcandysprite.seg/prefab/碰碰球/3_02.prefab";
                case HlToolDes.糖果乐园_球3_03:
                    return "homelandcandysprite.seg/prefab/碰碰球/3_03.prefab";
                case HlToolDes.糖果乐园_球4_01:
                    return "homelandcandysprite.seg/prefab/碰碰球/4_01.prefab";
                case HlToolDes.糖果乐园_球4_02:
                    return "homelandcandysprite.seg/prefab/碰碰球/4_02.prefab";
                case HlToolDes.糖果乐园_球4_03:
                    return "homelandcandysprite.seg/prefab/碰碰球/4_03.prefab";
                case HlToolDes.糖果乐园_球5_01:
                    return "homelandcandysprite.seg/prefab/碰碰球/5_01.prefab";
                case HlToolDes.糖果乐园_球5_02:
                    return "homelandcandysprite.seg/prefab/碰碰球/5_02.prefab";
                default:
                    return "homelandcandysprite.seg/prefab/碰碰球/5_03.prefab";
            }
        }

        protected void ResetPhysicState()
        {
            _velocity = Vector3.zero;
            _acceleration = Vector3.zero;
            _angleVelocity = Vector3.zero;
        }

        /// <summary>
        /// Plays the launch animation toward p over d seconds. Any running tweens are completed
        /// first. The ball squashes and dips by 0.2 of its radius for 0.1 s, stretches, then
        /// settles, while the move runs from 0.1 s to d, so d includes the squash. The largest
        /// sphere (index 4) settles at 0.8 scale; capsules settle at 0.9 and also turn to a fixed
        /// angle.
        /// </summary>
        public void JumpToPosition(Vector3 p, float d)
        {
            _isStay = false;
            _isTryStandUp = false;
            spriteBallTrans.DOKill(true);
            if (_isSphere)
            {
                float minScale = 1;
                if (_ballIndex == 4)
                {
                    minScale = 0.8f;
                }
                DOTween.Sequence()
                    .Append(spriteBallTrans.DOScale(new Vector3(1.2f, .8f, 1.2f), 0.1f)
                    .SetEase(Ease.OutSine).SetLink(gameObject))
                    .Insert(0, spriteBallTrans.DOBlendableMoveBy(-Vector3.up * 0.2f * _radius, .1f)
                    .SetEase(Ease.OutSine).SetLink(gameObject)) //下落时压缩
                    .Append(spriteBallTrans.DOScale(new Vector3(0.9f, 1.1f, 0.9f), 0.1f)
                    .SetEase(Ease.Linear).SetLink(gameObject))
                    .Append(spriteBallTrans.DOScale(Vector3.one * minScale, 0.05f)
                    .SetEase(Ease.Linear).SetLink(gameObject))
                    .Insert(0.1f, spriteBallTrans.DOMove(p, d - .1f)
                    .SetEase(Ease.Linear).SetLink(gameObject))
                    .SetTarget(spriteBallTrans).SetLink(gameObject);
            }
            else
            {
                //生成动画时 Y减去半径 运动时 加上半径
                DOTween.Sequence()
                     .Append(spriteBallTrans.DOScale(new Vector3(1.2f, .8f, 1.2f), .1f)
                     .SetEase(Ease.OutSine).SetLink(gameObject))
                     .Insert(0, spriteBallTrans.DOBlendableMoveBy(-Vector3.up * 0.2f * _radius, 0.1f)
                     .SetEase(Ease.OutSine).SetLink(gameObject)) //下落时压缩
                     .Append(spriteBallTrans.DOScale(new Vector3(0.9f, 1.1f, 0.9f), .1f)
                     .SetEase(Ease.Linear).SetLink(gameObject))
                     .Append(spriteBallTrans.DOScale(Vector3.one * 0.9f, .05f)
                     .SetEase(Ease.Linear).SetLink(gameObject))
                     .Insert(.1f, spriteBallTrans.DOMove(p, d - .1f)
                     .SetEase(Ease.Linear).SetLink(gameObject))
                     .Insert(0.1f, spriteBallTrans.DORotate(new Vector3(340, 60.9f, 0), d - 0.1f, RotateMode.FastBeyond360)
                     .SetEase(Ease.Linear).SetLink(gameObject))
                     .SetTarget(spriteBallTrans).SetLink(gameObject);
            }
        }

        /// <summary>
        /// Rolls the ball along a Catmull-Rom path of waypoints over d seconds, spinning it by the
        /// distance covered each update. When the path ends, the last frame's motion becomes the
        /// physics velocity and the ball starts righting itself.
        /// </summary>
        public void PlayRollPath(Vector3[] wps, float d)
        {
            _lastP = spriteBallTrans.position;
            // Changes the caller's array: the final waypoint is forced to floor plus radius so the
            // ball comes to rest on the floor.
            wps[wps.Length - 1].y = _radius + _candyProxy.floor;

            if (_isSphere)
            {
                spriteBallTrans.DOPath(wps, d, PathType.CatmullRom, PathMode.Full3D, 10)
                     .SetEase(Ease.Linear)
                     .OnUpdate(() =>
                     {
                         SphereRotate();
                     })
                      .OnComplete(() =>
                      {
                          SetPhysicState();
                          _isTryStandUp = true;
                      })
                     .SetLink(gameObject);
            }
            else
            {
                spriteBallTrans.DOPath(wps, d, PathType.CatmullRom, PathMode.Full3D, 10)
                     .SetEase(Ease.Linear)
                     .OnUpdate(() => { CapsuleRotate(); })
                     .OnComplete(() => { SetPhysicState(); _isTryStandUp = true; })
                     .SetLink(gameObject);
            }
            //小一和大一保持放大
            if (_ballIndex >= 2) 
            {
                // For balls at index 2 and above, scales back to 1 during the final second of the
                // path.
                spriteBallTrans.DOScale(1, 1f).SetEase(Ease.Linear).SetDelay(d - 1f).SetLink(gameObject);
            }

        }

        /// <summary>
        /// Rolls without slipping: the spin axis is perpendicular to both the ground normal and the
        /// motion, and the angle is the distance as a share of the circumference. With radius 0.5
        /// and a 0.1 move, that is 0.1 / π × 360 ≈ 11.5°. Moves of 0.0001 or less are skipped to
        /// avoid normalizing a near-zero vector.
        /// </summary>
        void SphereRotate()
        {
            _moveDir = spriteBallTrans.position - _lastP;
            _moveDis = _moveDir.magnitude;
            _moveDir = _moveDir.normalized;

            if (_moveDis <= 0.0001f)
            {
                return;
            }

            _ballRotateAxis = Vector3.Cross(_normalAxis, _moveDir).normalized;
            _angles = _moveDis / (Mathf.PI * 2 * _radius) * 360;

            spriteBallTrans.rotation = Quaternion.Euler(_ballRotateAxis * _angles) * spriteBallTrans.rotation;
        }

        /// <summary>
        /// Capsules only roll about their long axis. The flattened spin axis is matched to
        /// whichever of right or -right lies within 90°, the capsule is eased toward that axis at
        /// ten times deltaTime per frame, and then it rolls about its own side axis by the arc
        /// angle.
        /// </summary>
        void CapsuleRotate()
        {
            _moveDir = spriteBallTrans.position - _lastP;
            _moveDis = _moveDir.magnitude;
            _moveDir = _moveDir.normalized;

            if (_moveDis <= 0.0001f)
            {
                return;
            }

            _ballRotateAxis = Vector3.Cross(_normalAxis, _moveDir).normalized;
            _ballRotateAxis.y = 0;
            _angles = _moveDis / (Mathf.PI * 2 * _radius) * 360;
            if (Vector3.Angle(_ballRotateAxis, spriteBallTrans.right) < 90) //cos>0 
            {
                spriteBallTrans.rotation = Quaternion.Lerp(spriteBallTrans.rotation, Quaternion.FromToRotation(spriteBallTrans.right, _ballRotateAxis) * spriteBallTrans.rotation, Time.deltaTime * 10);
                spriteBallTrans.rotation = Quaternion.Euler(spriteBallTrans.right * _angles) * spriteBallTrans.rotation;


            }
            else
            {
                spriteBallTrans.rotation = Quaternion.Lerp(spriteBallTrans.rotation, Quaternion.FromToRotation(-spriteBallTrans.right, _ballRotateAxis) * spriteBallTrans.rotation, Time.deltaTime * 10);
                spriteBallTrans.rotation = Quaternion.Euler(-spriteBallTrans.right * _angles) * spriteBallTrans.rotation;
            }
        }

        /// <summary>
        /// Turns the last frame's displacement and spin into per-second velocity and angular
        /// velocity, so motion continues smoothly when a tween hands control back to UpdateMove.
        /// </summary>
        void SetPhysicState()
        {
            _velocity = _moveDir * _moveDis / Time.deltaTime;
            _acceleration = Vector3.zero;
            _angleVelocity = _ballRotateAxis * _angles / Time.deltaTime;
        }

        /// <summary>
        /// Only the player's ball gets the mark and shake effects. The mark sits 0.6 above the
        /// floor, its first grandchild is raised to radius × 2 + 0.5 above that, and BallParent's
        /// first six children are taken in order as the shake effects.
        /// </summary>
        protected void InitEffects()
        {
            Vector3 playerMarkPos = HangPoint.transform.position;
            playerMarkPos.y = _candyProxy.floor + 0.6f;
            if (!isAi)
            {
                if (_playerMarkEffect == null)
                {
                    _playerMarkEffect = FindObject("碰碰球环节/玩家光圈_Holder");
                }
                App.Main.EffectManager.ShowHolders("玩家光圈_Holder", _playerMarkEffect);
                _playerMarkEffect.transform.position = playerMarkPos;
                _playerMarkOffset = HangPoint.transform.position - playerMarkPos;
                Vector3 textPos = _playerMarkEffect.transform.GetChild(0).GetChild(0).position;
                textPos.y = playerMarkPos.y + _radius * 2 + 0.5f;
                _playerMarkEffect.transform.GetChild(0).GetChild(0).position = textPos;

                _shakeEffect_1 = BallParent.transform.GetChild(0).gameObject;
                _shakeEffect_1_Samll = BallParent.transform.GetChild(1).gameObject;
                _shakeEffect_2 = BallParent.transform.GetChild(2).gameObject;
                _shakeEffect_2_Samll = BallParent.transform.GetChild(3).gameObject;
                _shakeEffect_3 = BallParent.transform.GetChild(4).gameObject;
                _shakeEffect_3_Samll = BallParent.transform.GetChild(5).gameObject;
            }
        }

        /// <summary>
        /// Order matters: input updates velocity, UpdateMove moves the ball, leftover wall overlaps
        /// are resolved, and only then is _lastP recorded for next frame's rolling angle. A frozen
        /// or zero-timescale frame also pauses the looping slow sound.
        /// </summary>
        void Update()
        {
            if (_isStay || Mathf.Approximately(Time.timeScale, 0))
            {
                StopSlowSound();
                return;
            }

            if (_isInteractive)
            {
                EventCheck();
            }
            UpdateMove();

            if (_enterWalls.Count > 0)
            {
                spriteBallTrans.position = CheckWall(spriteBallTrans.position);
            }
            _lastP = spriteBallTrans.position;

            if (_isInteractive)
            {
                _playerMarkEffect.transform.position = HangPoint.transform.position - _playerMarkOffset;
            }
        }

        /// <summary>
        /// While held, a mouse-up or the end of the first touch finishes the drag with a final
        /// step, then releases. Otherwise a press starts a drag only if a ray of up to 100 units
        /// hits an object whose name contains this ball's name, and the hit point becomes the drag
        /// reference.
        /// </summary>
        void EventCheck()
        {
            if (_isDowning)
            {
                if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
                {
                    OnEndDrag(Input.mousePosition);
                    OnUp(Input.mousePosition);
                }
                else
                {
                    OnDrag(Input.mousePosition);
                }

            }
            else if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
            {
                var results = Physics.RaycastAll(_cam.ScreenPointToRay(Input.mousePosition), 100);
                for (int i = 0; i < results.Length; i++)
                {
                    if (results[i].transform.name.Contains(spriteBallTrans.name))
                    {
                        _referPos = results[i].point;
                        _referPlane = new Plane(Vector3.up, _referPos);
                        OnDown(Input.mousePosition);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Motion is kept horizontal. Each branch damps velocity by v += −v·dt·3, about 5% per
        /// frame at 60 fps. Precedence is knock-back, then held, then sliding, then standing up.
        /// </summary>
        void UpdateMove()
        {
            _velocity.y = 0;
            #region 有人状态
            //被撞退过程中时
            if (_isCrashBack)
            {
                spriteBallTrans.position = CheckWall(spriteBallTrans.position + _velocity * Time.deltaTime);

                // While dizzy the spin tween owns rotation and the end of the crash, so only
                // position and damping run here.
                if (_isDizzy) //眩晕时 旋转
                {
                    _velocity += (-_velocity) * Time.deltaTime * 3;
                    _lastMoveVector = _velocity;
                    return;
                }
                UpdateRotate();
                _velocity += (-_velocity) * Time.deltaTime * 3;
                _lastMoveVector = _velocity;
                //sliding
                if (_velocity.magnitude <= _crushLimit)
                {
                    _velocity = Vector3.zero;
                    OnFinishCrash();
                }
                else if (_velocity.magnitude <= 0.001f)
                {
                    //brake
                    if (_isInteractive && _isNeedGuide)
                    {
                        AppCore.Facade.SendNotification("homelandcandyspritecmds_on_up_sprite_and_stop");
                    }
                }
                return;
            }

            //操控时
            if (_isDowning)
            {
                // Slowdown zones replace the speed with _slowDownV (1.6) while keeping the
                // direction.
                if (_isSlowDonw)
                {
                    PlaySlowSound();
                    _velocity = _velocity.normalized * _slowDownV;
                }
                spriteBallTrans.position = CheckWall(spriteBallTrans.position + _velocity * Time.deltaTime);

                UpdateRotate();

                _velocity += (-_velocity) * Time.deltaTime * 3;
                return;
            }

            //松手仍移动时
            if (_isKeepMove)
            {
                if (_isSlowDonw)
                {
                    PlaySlowSound();
                    _velocity = _velocity.normalized * _slowDownV;
                }
                spriteBallTrans.position = CheckWall(spriteBallTrans.position + _velocity * Time.deltaTime);

                UpdateRotate();

                _velocity += (-_velocity) * Time.deltaTime * 3;
                if (_velocity.magnitude <= 0.001f)
                {
                    _isKeepMove = false;
                    StopSlowSound();
                    if (_isInteractive && _isNeedGuide)
                    {
                        AppCore.Facade.SendNotification("homelandcandyspritecmds_on_up_sprite_and_stop");
                    }
                }
            }
            #endregion
            else if (_isTryStandUp)
            {
                // Angular velocity decays by eight times deltaTime per frame while the righting
                // torque in the TryStand methods keeps adding to it, until it settles.
                _angleVelocity += (-_angleVelocity) * Time.deltaTime * 8;
                if (_isSphere)
                {
                    if (SphereTryStand())
                    {
                        _isTryStandUp = false;
                    }
                }
                else
                {
                    if (CapsuleTryStand())
                    {
                        _isTryStandUp = false;
                    }
                }


            }


        }

        protected void UpdateRotate()
        {
            if (_isSphere)
            {
                SphereRotate();
            }
            else
            {
                CapsuleRotate();
            }
        }
        /// <summary>
        /// 射线检测和校正保证不穿墙
        /// </summary>
        /// <param name="p">移动到的点</param>
        /// <returns></returns>
        protected Vector3 CheckWall(Vector3 p)
        {
            if (_enterWalls.Count > 0)
            {
                _fixCount = 0;
                _isPAgainstWall = false;
                while (_enterWalls.Count > 0 && _fixCount < 10)
                {
                    _fixCount++;
                    _enterP = _enterWalls[0];

                    _wallPlane = new Plane(_enterP.up, _enterP.position);
                    _ray = new Ray(spriteBallTrans.position + _enterP.up * _radius, -_enterP.up);
                    _wallPlane.Raycast(_ray, out _rayPlaneDis);
                    // The ray starts a radius beyond the ball, so this moves the center to one
                    // radius from the plane, whether the ball had sunk in or was farther away (a
                    // negative hit distance moves it back toward the plane).
                    spriteBallTrans.position += -_enterP.up * _rayPlaneDis;

                    if (!IsDowning || _isCrashBack)
                    {
                        // A projection never points more than 90° from its source, so the check
                        // passes for any nonzero normal component. The normal part is then
                        // reversed at 80%: a component of 2 becomes 2 − 1.8·2 = −1.6.
                        _dVelocity = Vector3.Project(_velocity, -_enterP.up);
                        if (Vector3.Angle(_dVelocity, _velocity) < 90)
                        {
                            _velocity -= (1.8f * _dVelocity);
                        }
                    }
                    // If the requested point lies on the wall's +up side of the corrected center,
                    // the move is refused and the corrected position is returned instead.
                    if (Vector3.Angle(p - spriteBallTrans.position, _enterP.up) < 90)
                    {
                        _isPAgainstWall = true;
                    }
                    _wallPlane = new Plane(-_enterP.up, _enterP.position);
                    if (_wallPlane.Raycast(new Ray(spriteBallTrans.position, _enterP.up), out _rayPlaneDis) && _rayPlaneDis > _radius)
                    {
                        _enterWalls.Remove(_enterP);
                    }
                }
                if (_isPAgainstWall)
                {
                    return spriteBallTrans.position;
                }
                return p;

            }
            _wallCheckDir = p - spriteBallTrans.position;
            _ray = new Ray(spriteBallTrans.position, _wallCheckDir);

            // The ray reaches the target plus one radius so contact is found before the surface is
            // crossed. A held ball stays where it is, while a free or knocked-back ball has its
            // velocity reflected and still moves to p this frame.
            if (Physics.Raycast(_ray, out _wallCheckHit, _wallCheckDir.magnitude + _radius)) //检测到碰撞
            {
                if (_wallCheckHit.transform.name.Contains("wall"))
                {
                    if (_isDowning && !_isCrashBack)//手操作时
                    {
                        p = spriteBallTrans.position;
                        return p;
                    }
                    _dVelocity = Vector3.Project(_velocity, -_wallCheckHit.transform.up);
                    if (Vector3.Angle(_dVelocity, _velocity) < 90)
                    {
                        _velocity -= (1.8f * _dVelocity);
                    }
                }
            }
            return p;
        }

        /// <summary>
        /// Adds a torque toward the upright pose (up to world up, forward to world −Z, right to
        /// world −X), 32 × deltaTime per degree of error on each axis. While the angular speed
        /// stays above 0.5, it rotates by half of it and slides the ball along the ground by the
        /// matching arc, for example 10° at radius 0.5 gives 10/360 × π ≈ 0.087. It returns true
        /// once settled.
        /// </summary>
        bool SphereTryStand()
        {
            var q = Quaternion.identity;
            q.SetFromToRotation(spriteBallTrans.up, Vector3.up);
            q.ToAngleAxis(out float a, out Vector3 axis);
            _angleVelocity += axis * a * Time.deltaTime * 32;

            q.SetFromToRotation(spriteBallTrans.forward, -Vector3.forward);
            q.ToAngleAxis(out a, out axis);
            _angleVelocity += axis * a * Time.deltaTime * 32;

            q.SetFromToRotation(spriteBallTrans.right, -Vector3.right);
            q.ToAngleAxis(out a, out axis);
            _angleVelocity += axis * a * Time.deltaTime * 32;

            if (_angleVelocity.magnitude > .5f)
            {
                var v = _angleVelocity * .5f * Time.deltaTime;
                spriteBallTrans.rotation = Quaternion.Euler(v) * spriteBallTrans.rotation;
                Quaternion.Euler(v).ToAngleAxis(out a, out axis);
                var re = axis.normalized * a;
                // Only the horizontal part of the spin rolls the ball across the ground, so the
                // vertical part is removed before the slide direction and distance are computed.
                re -= Vector3.Project(re, Vector3.up);
                var dir = Vector3.Cross(re, Vector3.up).normalized;
                dir.y = 0;
                spriteBallTrans.Translate(dir * (re.magnitude / 360 * 2 * Mathf.PI * _radius), Space.World);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same righting as the sphere version, but the slide uses the full rotation axis and angle
        /// with no vertical part removed.
        /// </summary>
        bool CapsuleTryStand()
        {
            var q = Quaternion.identity;
            q.SetFromToRotation(spriteBallTrans.up, Vector3.up);
            q.ToAngleAxis(out float a, out Vector3 axis);
            _angleVelocity += axis * a * Time.deltaTime * 32;

            q.SetFromToRotation(spriteBallTrans.forward, -Vector3.forward);
            q.ToAngleAxis(out a, out axis);
            _angleVelocity += axis * a * Time.deltaTime * 32;

            q.SetFromToRotation(spriteBallTrans.right, -Vector3.right);
            q.ToAngleAxis(out a, out axis);
            _angleVelocity += axis * a * Time.deltaTime * 32;

            if (_angleVelocity.magnitude > 0.5f)
            {
                var v = _angleVelocity * 0.5f * Time.deltaTime;
                spriteBallTrans.rotation = Quaternion.Euler(v) * spriteBallTrans.rotation;
                Quaternion.Euler(v).ToAngleAxis(out a, out axis);

                var dir = Vector3.Cross(axis, Vector3.up).normalized;

                spriteBallTrans.Translate(dir * (a / 360 * 2 * Mathf.PI * _radius), Space.World);
                return false;
            }
            return true;
        }

        //球点击
        void OnDown(Vector3 mousPos)
        {
            if (_isInteractive)
            {
                if (_isTryStandUp)
                {
                    _isTryStandUp = false;
                }
                _isKeepMove = false;
                _isDowning = true;
                if (_isNeedGuide)
                {
                    AppCore.Facade.SendNotification("homelandcandyspritecmds_on_down_sprite");
                }
            }
        }

        void OnDrag(Vector3 mousePos)
        {
            if (_isInteractive && _isDowning)
            {
                SetCurrentPosition(mousePos);
            }
        }

        /// <summary>
        /// Applies the final pointer step and switches to sliding. If the ball was held still
        /// (speed 0.01 or less), it gets a nudge along the last real drag move of 0.02 units per
        /// frame, about 1.2 units/s at 60 fps.
        /// </summary>
        void OnEndDrag(Vector3 mousePos)
        {
            if (_isInteractive && _isDowning)
            {
                SetCurrentPosition(mousePos);
                if (_velocity.magnitude <= 0.01f)
                {
                    _velocity = _lastMoveVector.normalized * 0.02f / Time.deltaTime;
                }
                _isKeepMove = true;
            }

        }

        void OnUp(Vector3 mousePos)
        {
            _isDowning = false;
        }

        /// <summary>
        /// Projects the pointer onto the drag plane and turns the per-frame move into velocity. A
        /// move longer than _ballData.maxSpeed is clamped, so with a limit of 0.3 and a 0.5 move
        /// the velocity is 0.3 / dt, or 18 at 60 fps. During a knock-back the velocity is left
        /// alone, but the reference still advances so the ball does not jump when control returns.
        /// </summary>
        void SetCurrentPosition(Vector3 p)
        {
            _ray = _cam.ScreenPointToRay(p);
            _referPlane.Raycast(_ray, out _rayPlaneDis);
            _currentHitPos = _ray.GetPoint(_rayPlaneDis);
            if (!_isCrashBack)
            {
                _moveVector = _currentHitPos - _referPos;
                if (_moveVector.magnitude > _ballData.maxSpeed)
                {
                    _velocity = _moveVector.normalized * _ballData.maxSpeed / Time.deltaTime;
                }
                else
                {
                    _velocity = _moveVector / Time.deltaTime;
                    // Only unclamped moves of 0.05 or more are stored, so the release nudge in
                    // OnEndDrag follows a clear drag direction rather than jitter.
                    if (_moveVector.magnitude >= 0.05f)
                    {
                        _lastMoveVector = _moveVector;
                    }
                }
            }
            _referPos = _currentHitPos;
        }

        /// <summary>
        /// The pause argument arrives as object and is cast to bool.
        /// </summary>
        void ApplicationPause(object pause)
        {
            if ((bool)pause)
            {
                // On pause, a held drag is released with the ball stopped, so the ball is not
                // left held when the app resumes.
                if (_isDowning && !_isCrashBack)
                {
                    _velocity = Vector3.zero;
                    _isKeepMove = true;
                }
                OnUp(Vector3.zero);
            }
        }

        //糖果被撞-眩晕自转
        void PlayDizzy()
        {
            if (_isDizzy)
            {
                return;
            }
            _isDizzy = true;
            PlayDizzyEffect();
            spriteBallTrans.DOBlendableRotateBy(Vector3.up * -360 * 1.8f, 2.5f, RotateMode.FastBeyond360)
                .SetEase(Ease.OutSine).OnComplete(() =>
                {
                    if (null != gameObject)
                    {
                        OnFinishCrash();
                        StopDizzyEffect();
                    }
                }).SetLink(gameObject);
        }

        /// <summary>
        /// otherDir points flat toward the other ball. If this ball was moving (speed 0.01 or more)
        /// within 45° of that direction, it was the one hitting, and a fall-candy notice carries
        /// the other ball's name from _enterP. Both balls are then knocked back.
        /// </summary>
        void OnEnterBall(Vector3 otherDir)
        {
            //cos等于1为方向被撞 值越小离速度方向越偏 
            if (_velocity.magnitude >= 0.01f && Vector3.Angle(otherDir, _velocity) < 45)
            {
                AppCore.Facade.SendNotification("homelandcandyspritecmds_fall_candy", _enterP.name);
            }
            GetCrash(otherDir);

            if (_isSphere)
            {
                if (_ballEffectType == 0)
                {
                    PlaySphereSmallHitEffect();
                }
                else
                {
                    PlaySphereBigHitEffect();
                }
            }
            else
            {
                PlayCapsuleHitEffect();
            }
            Sound.Play("homelandcandysprite.seg/audio/sound/sfxcgjld05007.ogg");
        }

        /// <summary>
        /// Walls are matched on the collider itself; balls and candies are matched on the
        /// collider's parent and grandparent. A grandparent named "BallParent" marks another ball,
        /// whose position is flattened to this ball's height before the direction is taken.
        /// </summary>
        void OnTriggerEnter(object other)
        {
            if (_isStay)
            {
                return;
            }
            _enterP = ((Collider)other).transform;
            if (_isCheckWall && _enterP.gameObject.name.Contains("wall"))
            {
                OnEnterWall(_enterP);
                return;
            }
            _enterP = (((Collider)other).transform).parent;
            if (_enterP == null || _enterP.parent == null)
            {
                return;
            }
            if (_enterP.parent.name.Equals("BallParent"))
            {
                Vector3 team_PP = new Vector3(_enterP.position.x, spriteBallTrans.position.y, _enterP.position.z);
                OnEnterBall((team_PP - spriteBallTrans.position).normalized);
                return;
            }

            if (_enterP.name.Contains("candy"))
            {
                // During the guide, only the player's ball may collect candies.
                if (_isNeedGuide && !_isInteractive)
                {
                    return;
                }
                var cc = _candyProxy.GetCandyWidget(_enterP.name);
                if (cc.isFree)
                {
                    cc.SetBeenCollect();
                    cc.candy.SetParent(spriteBallTrans);
                    // Balls with index below 3 pin the candy on the surface toward it. For
                    // capsules, the nearest point on the long axis is clamped to ±0.4 and the
                    // candy sits radius − 0.1 from it. Larger balls pin it toward the candy unless
                    // it lies within 30° of the ball's forward, in which case it goes to the
                    // opposite side.
                    if (_ballIndex < 3)
                    {
                        if (_isSphere)
                        {
                            cc.candy.position = spriteBallTrans.position + (_enterP.position - spriteBallTrans.position).normalized * _radius;
                        }
                        else
                        {
                            Vector3 p = Vector3.Project(_enterP.position - spriteBallTrans.position, spriteBallTrans.right);
                            if (p.magnitude > 0.4f)
                            {
                                if (Vector3.Angle(p, spriteBallTrans.right) < 90)
                                {
                                    p = spriteBallTrans.position + spriteBallTrans.right * 0.4f;
                                }
                                else
                                {
                                    p = spriteBallTrans.position - spriteBallTrans.right * 0.4f;
                                }
                            }
                            else
                            {
                                p = spriteBallTrans.position + p;
                            }
                            cc.candy.position = p + (_enterP.position - p).normalized * (_radius - 0.1f);
                        }
                    }
                    else
                    {
                        if (Vector3.Angle(cc.candy.position - spriteBallTrans.position, spriteBallTrans.forward) > 30)
                        {
                            cc.candy.position = spriteBallTrans.position + (_enterP.position - spriteBallTrans.position).normalized * _radius;
                        }
                        else
                        {
                            cc.candy.position = spriteBallTrans.position - (_enterP.position - spriteBallTrans.position).normalized * _radius;
                        }
                    }
                    cc.candy.localScale = Vector3.one * 0.2f;
                    _candyList.Add(cc);
                    if (_isInteractive)
                    {
                        if (cc.isLollipop)
                        {
                            //糖果乐园-字词怪脸特效
                            Debug.Info("特殊糖果 出现字特效");
                            ShowCharacterEffect(cc);
                        }
                        else
                        {
                            // The eating sound allows up to 5 copies at once and replaces the
                            // oldest beyond that.
                            Sound.Play("homelandcandysprite.seg/audio/sound/sfxcgjld05006.ogg", new XPI.Aud.PlayOptions() { MaxNumAllowed = 5, MaxNumPlayStrategy = XPI.Aud.MaxNumPlayStrategy.ReplaceOldest }); //音效 吃糖
                        }

                        if (_isNeedGuide)
                        {
                            AppCore.Facade.SendNotification("homelandcandyspritecmds_on_sprite_get_candy");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs unawaited: it loads the word audio for the candy's character, plays it, and shows
        /// the effect 8 units from the ball toward the camera. It stops if the widget was disposed
        /// or no clip loaded.
        /// </summary>
        async void ShowCharacterEffect(HlCandyCandyItemWidget c)
        {
            var aud = await AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").LoadWordAudio(c.currentCharacter).SuppressCancellationThrow();
            var audioClip = aud.Item2;
            if (IsDisposed || audioClip == null) { return; }
            Voice.Play(audioClip.name, audioClip);
            _characterEffectWidget.transform.position = spriteBallTrans.position + _cam.transform.forward * -8;
            _characterEffectWidget.ShowEffect(c.currentCharacter);
        }

        /// <summary>
        /// Stays are handled only while wall checking is on. An overlapping ball re-runs
        /// OnEnterBall on every stay callback, so knock-back is re-applied for as long as the balls
        /// overlap.
        /// </summary>
        void OnTriggerStay(object other)
        {
            if (_isStay)
            {
                return;
            }
            _enterP = ((Collider)other).transform;

            if (_isCheckWall)
            {
                if (_enterP.gameObject.name.Contains("wall"))
                {
                    OnEnterWall(_enterP);
                    return;
                }
                _enterP = (((Collider)other).transform).parent;
                if (_enterP == null || _enterP.parent == null)
                {
                    return;
                }
                if (_enterP.parent.name.Equals("BallParent"))
                {
                    Vector3 team_PP = new Vector3(_enterP.position.x, spriteBallTrans.position.y, _enterP.position.z);
                    OnEnterBall((team_PP - spriteBallTrans.position).normalized);
                }
            }

        }

        /// <summary>
        /// Walls are removed even while the ball is frozen, so the list does not keep walls the
        /// ball has left.
        /// </summary>
        void OnTriggerExit(object other)
        {
            _enterP = ((Collider)other).transform;
            if (_isCheckWall && _enterP.gameObject.name.Contains("wall"))
            {
                _enterWalls.Remove(_enterP);
            }
        }

        /// <summary>
        /// A sphere lists every wall it enters. A capsule is listed only when its center is within
        /// one radius of the plane on the −up side, or when the ray misses because the center is
        /// already on the +up side.
        /// </summary>
        void OnEnterWall(Transform p)
        {
            if (_isSphere)
            {
                if (!_enterWalls.Contains(p))
                {
                    _enterWalls.Add(p);
                }
            }
            else
            {
                if (!_enterWalls.Contains(p))
                {
                    _wallPlane = new Plane(-p.up, p.position);
                    if (_wallPlane.Raycast(new Ray(spriteBallTrans.position, p.up), out _rayPlaneDis))
                    {
                        if (_rayPlaneDis <= _radius)
                        {
                            _enterWalls.Add(p);
                        }
                    }
                    else
                    {
                        _enterWalls.Add(p);
                    }
                }
            }
        }

        /// <summary>
        /// Completes any running tweens, including a dizzy spin, whose completion ends the previous
        /// crash. It then cancels slowdown, runs OnCrash, and sets velocity to crushDistance
        /// directly away from the hit. Sliding is turned on so movement continues once the crash
        /// ends.
        /// </summary>
        void GetCrash(Vector3 otherDir)
        {
            spriteBallTrans.DOKill(true);
            StopSlowDown();
            _velocity = Vector3.zero;
            OnCrash();

            _acceleration = -otherDir * _ballData.crushDistance;
            _acceleration.y = 0;
            _velocity += _acceleration;

            _isKeepMove = true;
            _isDizzy = false;
            _isCrashBack = true;
        }

        protected virtual void OnCrash() { }
        /// <summary>
        /// If the player is still holding the ball, velocity is resynced to the pointer at once
        /// instead of waiting for the next drag frame.
        /// </summary>
        protected virtual void OnFinishCrash()
        {
            _isCrashBack = false;
            _isDizzy = false;

            if (_isDowning)
            {
                SetCurrentPosition(Input.mousePosition);
            }
        }
        public void CheckFallCandy(string name)
        {
            if (_currentBall.name == name)
            {
                FallCandy();
            }
        }

        void FallCandy()
        {
        }

        void OnGetBomm(Vector3 startP)
        {
            GetCrash((new Vector3(startP.x, spriteBallTrans.position.y, startP.z) - spriteBallTrans.position).normalized);

            FallCandy(); //落糖果

            PlayDizzy(); //晕 

            if (_isInteractive)
            {
                AppCore.Facade.SendNotification("homelandcandyspritecmds_shake_camera");
            }
        }

        /// <summary>
        /// Uses horizontal distance only; with radius 0.5, a bomb within 1.5 units knocks the ball
        /// back and makes it dizzy.
        /// </summary>
        public void OnBombTriggered(Vector3 bombPos)
        {
            Vector3 eff_bombPos = bombPos;
            eff_bombPos.y = spriteBallTrans.position.y;
            if (Vector3.Distance(eff_bombPos, spriteBallTrans.position) <= _radius + 1f)
            {
                OnGetBomm(eff_bombPos);
            }
        }

        /// <summary>
        /// The name is compared with the ball model's collider child, so only triggers reported for
        /// this ball's collider apply.
        /// </summary>
        public void OnTriggerEnterKetchup(string name)
        {
            if (name == _currentBall.GetChild(0).name)
            {
                Debug.Info("OnTriggerEnterKetchup：" + name);
                _isSlowDonw = true;
            }
        }

        public void OnTriggerExitKetchup(string name)
        {
            if (name == _currentBall.GetChild(0).name)
            {
                Debug.Info("OnTriggerExitKetchup：" + name);
                StopSlowDown();
            }
        }
        /// <summary>
        /// Tomato slowdown lasts 3 seconds; a new hit cancels the pending timeout and starts a new
        /// one.
        /// </summary>
        public void OnTriggerTomato(string name)
        {
            if (name == _currentBall.GetChild(0).name)
            {
                _isSlowDonw = true;
                if (_waitToStopSlowDownCor != null)
                {
                    SGlobal.CurrentScene.Time.Remove(_waitToStopSlowDownCor);
                }
                _waitToStopSlowDownCor = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, StopSlowDown, 3, true);
            }

        }

        /// <summary>
        /// Also cancels any pending tomato timeout, so the timer cannot fire after a crash or after
        /// leaving ketchup.
        /// </summary>
        void StopSlowDown()
        {
            _isSlowDonw = false;
            StopSlowSound();
            if (_waitToStopSlowDownCor != null)
            {
                SGlobal.CurrentScene.Time.Remove(_waitToStopSlowDownCor);
                _waitToStopSlowDownCor = null;
            }
        }

        /// <summary>
        /// The looping clip is created on first use and resumed after that; the flag prevents
        /// repeated starts while it plays. AI balls stay silent.
        /// </summary>
        void PlaySlowSound()
        {
            if (_isPlaySlowSound || !_isInteractive)
            {
                return;
            }
            _isPlaySlowSound = true;
            if (_loopInfo == null)
            {
                _loopInfo = Sound.Play("homelandcandysprite.seg/audio/sound/sfxcgjld05010.ogg", true);
            }
            else
            {
                _loopInfo.Play();
            }
        }

        void StopSlowSound()
        {
            if (!_isPlaySlowSound || _loopInfo == null)
            {
                return;
            }
            _isPlaySlowSound = false;
            _loopInfo.Pause();
        }

        public void SetStay()
        {
            _isStay = true;
        }

        public void SetUnstay()
        {
            _isStay = false;
        }

        /// <summary>
        /// With fix, the ball is parented to p and set radius × factor above it at a fixed yaw of
        /// −17°, and the player mark is hidden. Without fix, it returns to its original local spot
        /// raised by the radius.
        /// </summary>
        public virtual void SetOnPoint(Transform p, bool fix = true, float factor = 1)
        {
            spriteBallTrans.SetParent(p);
            if (fix)
            {
                HidePlayerMarkEffect();
                spriteBallTrans.position = p.position + Vector3.up * (_radius * factor);
                spriteBallTrans.localEulerAngles = new Vector3(0, -17, 0);
            }
            else
            {
                spriteBallTrans.localPosition = new Vector3(_oriPosition.x,
                _oriPosition.y + _radius,
                _oriPosition.z);
                spriteBallTrans.localEulerAngles = Vector3.zero;
            }
            spriteBallTrans.localScale = Vector3.one;
        }

        public void JumpUp(float d)
        {
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayJump(d));
        }
        /// <summary>
        /// Makes four hops, each lasting 2·d: a squash and a 1.2-unit rise, then a fall to 0.1
        /// radius below the start and a snap back. With d = 0.5 the whole jump takes 4 s.
        /// </summary>
        IEnumerator PlayJump(float d)
        {
            for (int i = 0; i < 4; i++)
            {
                var oriPos = spriteBallTrans.position;

                DOTween.Sequence()
                    .Append(spriteBallTrans.DOScale(new Vector3(1.3f, .8f, 1.3f), 0.1f)
                    .SetEase(Ease.OutSine).SetLink(gameObject))
                    .Insert(0, spriteBallTrans.DOBlendableMoveBy(-Vector3.up * 0.2f * _radius, .1f)
                    .SetEase(Ease.OutSine).SetLink(gameObject))
                    .Append(spriteBallTrans.DOScale(new Vector3(0.9f, 1.2f, 0.9f), 0.1f)
                    .SetEase(Ease.Linear).SetLink(gameObject))
                     .Append(spriteBallTrans.DOScale(Vector3.one, 0.05f)
                    .SetEase(Ease.Linear).SetLink(gameObject))
                    .Insert(0.1f, spriteBallTrans.DOBlendableMoveBy(Vector3.up * 1.2f, d - .1f)
                    .SetEase(Ease.OutSine).SetLink(gameObject))
                    .SetTarget(spriteBallTrans).SetLink(gameObject);

                yield return Coro.Wait(d);

                DOTween.Sequence()
                    .Append(spriteBallTrans.DOMove(oriPos - Vector3.up * (0.1f * _radius), d - .1f)
                    .SetEase(Ease.InSine).SetLink(gameObject))
                    .Insert(d - .2f, spriteBallTrans.DOScale(new Vector3(1.1f, .9f, 1.1f), 0.1f)
                    .SetEase(Ease.OutSine).SetLink(gameObject))
                    .Append(spriteBallTrans.DOMove(oriPos, 0.1f).SetEase(Ease.Linear).SetLink(gameObject))
                    .Insert(d - 0.1f, spriteBallTrans.DOScale(Vector3.one, 0.1f).SetEase(Ease.InSine).SetLink(gameObject))
                    .SetTarget(spriteBallTrans).SetLink(gameObject);

                yield return Coro.Wait(d);
            }
        }

        /// <summary>
        /// Spins the ball two turns, removes its candies over several frames, and plays the small
        /// shake effect for balls 0–3 or the large one for ball 4 at the current lollipop level.
        /// The effect objects come from InitEffects, which sets them only for the player's ball.
        /// </summary>
        public void ShakeOff()
        {
            spriteBallTrans.DOBlendableLocalRotateBy(Vector3.up * 360 * 2, 1.2f, RotateMode.FastBeyond360)
                .SetEase(Ease.OutBack).SetLink(gameObject);
            DestroyCandyOneByOne();
            if (_ballIndex <= 3)  //ball 0 1 2 3
            {
                switch (_candyProxy.lollipopLevelType)
                {
                    case HlCandyLollipopLevelType.简单:
                        App.Main.EffectManager.ShowHolders("甩糖特效1层_小_Holder", _shakeEffect_1_Samll);
                        break;
                    case HlCandyLollipopLevelType.中等:
                        App.Main.EffectManager.ShowHolders("甩糖特效2层_小_Holder", _shakeEffect_2_Samll);
                        break;
                    case HlCandyLollipopLevelType.困难:
                        App.Main.EffectManager.ShowHolders("甩糖特效3层_小_Holder", _shakeEffect_3_Samll);
                        break;
                    default:
                        break;
                }
            }
            else //大一 超级一
            {
                switch (_candyProxy.lollipopLevelType)
                {
                    case HlCandyLollipopLevelType.简单:
                        App.Main.EffectManager.ShowHolders("甩糖特效1层_Holder", _shakeEffect_1);
                        break;
                    case HlCandyLollipopLevelType.中等:
                        App.Main.EffectManager.ShowHolders("甩糖特效2层_Holder", _shakeEffect_2);
                        break;
                    case HlCandyLollipopLevelType.困难:
                        App.Main.EffectManager.ShowHolders("甩糖特效3层_Holder", _shakeEffect_3);
                        break;
                    default:
                        break;
                }
            }


        }

        /// <summary>
        /// Removes the ball model and shows the sprite alone at 2.5 scale at the root's local
        /// origin.
        /// </summary>
        public void SetSprite()
        {
            if (null != _currentBall)
            {
                GameObject.DestroyImmediate(_currentBall.gameObject);
                _currentBall = null;
            }
            spriteBallTrans.localPosition = Vector3.zero;
            spriteBallTrans.localEulerAngles = Vector3.zero;
            spriteBallTrans.localScale = Vector3.one;
            SpriteParent.transform.localScale = Vector3.one * 2.5f;
            SpriteParent.transform.localPosition = Vector3.up * 0.076f;
        }

        public void SetCamera(Camera mainCamera)
        {
            _cam = mainCamera;
        }

        /// <summary>
        /// Enabling sets up the player effects, shows the mark and turns on wall trigger handling.
        /// Disabling drops any hold and stops wall handling.
        /// </summary>
        public void SetInteracive(bool isInteracvive)
        {
            _isInteractive = isInteracvive;
            if (isInteracvive)
            {
                InitEffects();
                ShowPlayerMarkEffect();
                _isCheckWall = true;
            }
            else
            {
                _isDowning = false;
                _isCheckWall = false;
            }
        }

        public void Show()
        {
            spriteBallTrans.localScale = Vector3.one;
        }

        public void Hide()
        {
            spriteBallTrans.localScale = Vector3.zero;
        }


        /// <summary>
        /// Disposes candies in reverse order and nulls each slot before clearing, so the list is
        /// empty when it returns.
        /// </summary>
        public void DestroyCandyImmediate()
        {
            if (_candyList != null)
            {
                for (int i = _candyList.Count - 1; i >= 0; i--)
                {
                    _candyList[i].Dispose(true);
                    _candyList[i] = null;
                }
                _candyList.Clear();
            }
        }

        public void DestroyCandyOneByOne()
        {
            if (_candyList != null)
            {
                SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, DestroyCandy());
            }
        }

        /// <summary>
        /// Disposes candies in reverse order and yields whenever the index is a multiple of 10.
        /// With 25 candies, frames handle 24–20, 19–10 and 9–0, and the list is cleared on the next
        /// frame.
        /// </summary>
        IEnumerator DestroyCandy()
        {
            for (int i = _candyList.Count - 1; i >= 0; i--)
            {
                _candyList[i].Dispose(true);
                _candyList[i] = null;
                if (i % 10 == 0)
                {
                    yield return null;
                }
            }
            _candyList.Clear();
        }

        void ShowPlayerMarkEffect()
        {
            if (_playerMarkEffect == null)
            {
                return;
            }
            _playerMarkEffect.SetActive(true);
        }

        void HidePlayerMarkEffect()
        {
            if (_playerMarkEffect == null)
            {
                return;
            }
            _playerMarkEffect.SetActive(false);
        }

        /// <summary>
        /// Each hit effect is fetched from HangPoint by child index on first use, then deactivated
        /// and reactivated so a repeat hit restarts it.
        /// </summary>
        void PlaySphereSmallHitEffect()
        {
            if (_sphereSmallHitEffect == null)
            {
                _sphereSmallHitEffect = HangPoint.transform.GetChild(0).gameObject;
                App.Main.EffectManager.ShowHolders("撞击特效_小_Holder", _sphereSmallHitEffect);
            }
            _sphereSmallHitEffect.SetActive(false);
            _sphereSmallHitEffect.SetActive(true);
        }

        void PlaySphereBigHitEffect()
        {
            if (_sphereBigHitEffect == null)
            {
                _sphereBigHitEffect = HangPoint.transform.GetChild(1).gameObject;
                App.Main.EffectManager.ShowHolders("撞击特效_大_Holder", _sphereBigHitEffect);
            }
            _sphereBigHitEffect.SetActive(false);
            _sphereBigHitEffect.SetActive(true);
        }

        void PlayCapsuleHitEffect()
        {
            if (_capsuleHitEffect == null)
            {
                _capsuleHitEffect = HangPoint.transform.GetChild(2).gameObject;
                App.Main.EffectManager.ShowHolders("胶囊体碰撞_Holder", _capsuleHitEffect);
            }
            _capsuleHitEffect.SetActive(false);
            _capsuleHitEffect.SetActive(true);
        }

        void PlayDizzyEffect()
        {
            Sound.Play("homelandcandysprite.seg/audio/sound/sfxcgjld05020.ogg");
            if (_dizzyEffect == null)
            {
                _dizzyEffect = HangPoint.transform.GetChild(3).gameObject;
                App.Main.EffectManager.ShowHolders("通用眩晕效果01_Holder", _dizzyEffect);
            }
            // The dizzy effect is moved under the ball's parent so it does not spin with the ball;
            // a coroutine keeps it 0.46 above the ball each frame until StopDizzyEffect.
            _dizzyEffect.transform.SetParent(transform.parent);
            _dizzyEffect.transform.localEulerAngles = Vector3.zero;
            _checkDizzEffectCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, UpdateDizzyEffectPos(Vector3.up * 0.46f));
            _dizzyEffect.SetActive(true);


        }

        IEnumerator UpdateDizzyEffectPos(Vector3 offset)
        {
            var isCheck = true;
            while (isCheck)
            {
                _dizzyEffect.transform.position = transform.position + offset;
                yield return null;
            }
        }

        /// <summary>
        /// Stops the follow coroutine and puts the effect back under the ball with an identity
        /// local transform, ready for the next dizzy.
        /// </summary>
        void StopDizzyEffect()
        {
            if (_dizzyEffect == null)
            {
                return;
            }
            SGlobal.CurrentScene.Coroutine.Remove(_checkDizzEffectCor);
            _dizzyEffect.SetActive(false);
            _dizzyEffect.transform.SetParent(transform);
            _dizzyEffect.transform.LocalIdentity();
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            SpriteParent = FindObject("SpriteParent", transform);
            BallParent = FindObject("BallParent", transform);
            HangPoint = FindObject("HangPoint", transform);
        }
    }
}
