/*
 * Runs one pursuit-style history mini-game: a character rows a boat while the background scrolls.
 * Setup runs in order: InitData and FindGameObject locate scene objects, Load attaches animator
 * controllers and starts the rowing, and InitGameData hooks the per-frame callback and starts the
 * background. Each right answer flies the single item effect to the boom effect's position. It
 * then either boosts the rowing for a while and returns to the base handler, or, on the last
 * round, carries the scene to its end point and plays the character's jump before the base handler
 * runs. UpdateCallback shares flags with that sequence.
 */
using System;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsTaoYuanMing0304Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsTaoYuanMing0304Block);

        private Camera _targetCamera;
        private Transform _cameraEndPoint;
        private Animator _boatAnimator;
        private Animator _characterAni;
        /// <summary>
        /// Oar bone whose local y is read every frame to decide when the oar touches the water and
        /// the splash effect should restart.
        /// </summary>
        private Transform _duobaoQuantPoint;

        private Animator _oarAnimator;

        private GameObject _oarEffect;
        private GameObject _boomEffect;
        private Transform _boatAllTran;
        /// <summary>
        /// Scene root that is reparented on the last round so it travels to _endPointTran.
        /// </summary>
        private Transform _targetPointTran;
        private Transform _endPointTran;
        private Transform _duoBaoJumpPos;
        private Vector3 _pos;
        private GameObject _shadowCameraOne;
        private GameObject _shadowCameraTwo;
        private GameObject _normalEffect;
        private GameObject _speedUpEffect;
        /// <summary>
        /// Set on the last round once the scene rides a background item; cleared by UpdateCallback
        /// the first time the scene passes the end point.
        /// </summary>
        private bool _isInEnd = false;
        /// <summary>
        /// Set when the final slowdown ends; stops UpdateCallback from retriggering the oar splash.
        /// </summary>
        private bool _isfinish = false;
        /// <summary>
        /// Hysteresis flag so the splash fires once per stroke, not on every frame the oar stays
        /// low.
        /// </summary>
        private bool _isInWaterDuobao = false;

        /// <summary>
        /// Boom effect position converted from the game camera into UI-camera world space, with z
        /// flattened; used as the flight target of the item effect.
        /// </summary>
        private Vector3 _boomEffectScreenPos;

        private ZhuiZhu_PeachStreamWidget _sceneWidget;

        protected override void InitData()
        {
            base.InitData();
            //初始化道具特效路径
            _itemEffectPath = GetCommonPursueItemEffectPath();
            //初始化道具特效个数
            _itemEffectNum = 1;
            _characterAni = this.FindObjectInGame<Animator>("划船/多宝_NOani_0");
            _boatAnimator = this.FindObjectInGame<Animator>("划船/船_NOani_0");
            _oarAnimator = this.FindObjectInGame<Animator>("划船/船桨_NOani_0");
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint (1)");
            _duobaoQuantPoint =
                this.FindObjectInGame<Transform>("划船/船桨_NOani_0/chuanjiang_00/chuanjiang_01/chuanjiang_002");
            _boatAllTran = this.FindObjectInGame<Transform>("划船");
            _targetPointTran = this.FindObjectInGame<Transform>("场景");
            _endPointTran = this.FindObjectInGame<Transform>("终点位置");
            _duoBaoJumpPos = this.FindObjectInGame<Transform>("场景/跳跃位置");
            _shadowCameraOne = FindObjectInGame("相机投影1");
            _shadowCameraTwo = FindObjectInGame("相机投影2");
            _boomEffect = FindObjectInGame("划船/加速能量反馈特效");
            _oarEffect = FindObjectInGame("划船/船桨_NOani_0/舀水特效");
            _normalEffect = FindObjectInGame("划船/划船水波特效");
            _speedUpEffect = FindObjectInGame("划船/划船加速特效");
        }

        protected override async UniTask Load()
        {
            // Cancellation of the base load does not throw here, so the Destroyed checks below
            // guard the rest.
            await base.Load().SuppressCancellationThrow();
            //使用AnimatorOverrideController
            var result = await AppCore.Res.LoadAsync<RuntimeAnimatorController>(
                    "historystory.seg/animator/多宝划船.controller", Token);
            if (result.IsLoaded && !Destroyed)
            {
                // The character gets its own override controller.
                var animatorOverride = new AnimatorOverrideController(result.Result);
                _characterAni.runtimeAnimatorController = animatorOverride;

                result = await AppCore.Res
                    .LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/追逐船和船桨.controller", Token);
                if (result.IsLoaded && !Destroyed)
                {
                    animatorOverride = new AnimatorOverrideController(result.Result);
                    // Boat and oar share one override instance, so both play the same named
                    // states.
                    _boatAnimator.runtimeAnimatorController = animatorOverride;
                    _oarAnimator.runtimeAnimatorController = animatorOverride;
                    // Rowing starts only once both controllers are in place; if either load fails,
                    // the animators are left idle and no loop sound plays.
                    PlayLoopOarsSound(true);
                    _oarAnimator.Play("划船");
                    _boatAnimator.Play("划船");
                    _characterAni.Play("划船");
                }
            }
        }

        protected override void InitGameData()
        {
            _sceneObj.HandleUpdateEvent(UpdateCallback);
            // Projects the boat's position through the game camera to the screen, then back into
            // the UI camera's world space.
            _pos = AppCore.UI.UICamera.ScreenToWorldPoint(_targetCamera.WorldToScreenPoint(_boatAllTran.position));
            _pos.x -= 100;
            _pos.z = 0;
            //炸效果特效位置
            _boomEffectScreenPos =
                AppCore.UI.UICamera.ScreenToWorldPoint(_targetCamera.WorldToScreenPoint(_boomEffect.transform.position));
            _boomEffectScreenPos.z = 0;
            // The widget's background movement control is used later to stop the scroll, speed it
            // up, and pick the item that carries the scene.
            _sceneWidget = AddWidget<ZhuiZhu_PeachStreamWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
            _sceneWidget.CloseForeground();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            // Unhooks the per-frame callback registered in InitGameData.
            _sceneObj.UnHandleUpdateEvent(UpdateCallback);
        }

        private void UpdateCallback()
        {
            // One-shot end check: once the scene's x drops below the end point, the background
            // stops over 1 and the scene is parked under the end point.
            if (_isInEnd == true && _targetPointTran.position.x < _endPointTran.position.x)
            {
                _isInEnd = false;
                _sceneWidget.backgroundAutoMoveCtrl.OnStop(() => { _targetPointTran.SetParent(_endPointTran); }, 1f);
            }

            if (!_isfinish)
            {
                // The splash restarts below 0.19 and can only fire again after the bone rises
                // above 0.25. The gap stops repeated triggers while the oar hovers near one
                // threshold.
                if (_duobaoQuantPoint.localPosition.y < 0.19f && _isInWaterDuobao == false)
                {
                    _isInWaterDuobao = true;
                    // Hide then Show restarts the effect from its beginning instead of leaving a
                    // running instance.
                    App.Main.EffectManager.HideHolders(_oarEffect.name, _oarEffect);
                    App.Main.EffectManager.ShowHolders(_oarEffect.name, _oarEffect);
                }

                if (_duobaoQuantPoint.localPosition.y > 0.25f && _isInWaterDuobao == true)
                {
                    _isInWaterDuobao = false;
                }
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            // The item effect is deactivated, moved to the answered item and reactivated, so it
            // restarts from there before flying.
            var itemEffect = _itemEffectTrans[0];
            itemEffect.gameObject.SetActive(false);
            itemEffect.position = item.CurrentTrans.position;
            itemEffect.gameObject.SetActive(true);
            PlayMagicCircleItemEffectSound(MagicCircleType.风魔法阵);
            // Everything after the 1-second flight runs in this callback, so the round count only
            // rises once the effect arrives.
            itemEffect.DOMove(_boomEffectScreenPos, 1f, false).OnComplete(() =>
            {
                PlayPursueFlyFeedbackEffectSound();
                _currentRoundCount++;
                // Last-round branch; it returns early, so the normal speed-up below runs only for
                // earlier rounds.
                if (_currentRoundCount == RoundCount)
                {
                    if (_sceneWidget.backgroundAutoMoveCtrl.BgItems.Length > 0)
                    {
                        // Finds the background item farthest from its MovingRangeMin. For example,
                        // distances 2, 5 and 3 give index 1. Strict > keeps the lowest index on
                        // ties.
                        var MovingRange = Mathf.Abs(_sceneWidget.backgroundAutoMoveCtrl.BgItems[0].MovingRangeMin -
                                                    _sceneWidget.backgroundAutoMoveCtrl.BgItems[0].transform.position
                                                        .x);
                        var index = 0;
                        for (int i = 0; i < _sceneWidget.backgroundAutoMoveCtrl.BgItems.Length; i++)
                        {
                            var value = Mathf.Abs(_sceneWidget.backgroundAutoMoveCtrl.BgItems[i].MovingRangeMin -
                                                  _sceneWidget.backgroundAutoMoveCtrl.BgItems[i].transform.position.x);
                            if (value > MovingRange)
                            {
                                MovingRange = value;
                                index = i;
                            }
                        }

                        // The scene now moves with that background item until UpdateCallback sees
                        // it pass the end point.
                        _targetPointTran.SetParent(_sceneWidget.backgroundAutoMoveCtrl.BgItems[index].transform);
                        _isInEnd = true;
                    }
                    else
                    {
                        // Without background items, the scene is tweened straight to the end point
                        // over 5. The timeout of 5 stops the background and reparents the scene
                        // when that move is done.
                        AddTimeOut(() =>
                        {
                            _sceneWidget.backgroundAutoMoveCtrl.OnStop(
                                () => { _targetPointTran.SetParent(_endPointTran); }, 1f);
                        }, 5);
                        _targetPointTran.DOMove(_endPointTran.position, 5).SetEase(Ease.InOutQuad)
                            .SetLink(_targetPointTran.gameObject);
                    }

                    EffectManager.HideHolders(_speedUpEffect.name, _speedUpEffect);
                    EffectManager.ShowHolders(_speedUpEffect.name, _speedUpEffect);
                    PlayLoopOarsSpeedUpSound(true);
                    PlayLoopOarsSound(false);
                    // SpeedUp ramps 0 to 1 over 1, holds there, and the next tween brings it back
                    // to 0 after a delay of 4.
                    DOTween.To(() => 0f, x =>
                        {
                            _boatAnimator.SetFloat("SpeedUp", x);
                            _oarAnimator.SetFloat("SpeedUp", x);
                            _characterAni.SetFloat("SpeedUp", x);
                        }, 1f, 1f)
                        .SetLink(_characterAni.gameObject).SetLink(_boatAnimator.gameObject)
                        .SetLink(_oarAnimator.gameObject);
                    DOTween.To(() => 1f, x =>
                        {
                            _boatAnimator.SetFloat("SpeedUp", x);
                            _oarAnimator.SetFloat("SpeedUp", x);
                            _characterAni.SetFloat("SpeedUp", x);
                        }, 0f, 1f)
                        .SetDelay(4f)
                        .OnComplete(() =>
                        {
                            // Rowing is over, so the splash check in UpdateCallback is switched
                            // off before the effects are hidden.
                            _isfinish = true;
                            EffectManager.HideHolders(_oarEffect.name, _oarEffect);
                            _normalEffect.SetActive(false);
                            EffectManager.HideHolders(_speedUpEffect.name, _speedUpEffect);
                            PlayLoopOarsSpeedUpSound(false);
                            _characterAni.SetTrigger("放");
                            _boatAnimator.SetTrigger("放");
                            _oarAnimator.SetTrigger("放");
                            // Waits 3 after the "放" triggers before the jump sequence starts.
                            AddTimeOut(() =>
                            {
                                // The character turns toward the camera end point about Y only,
                                // then shifts 0.3 along local X.
                                _characterAni.transform.DOLookAt(_cameraEndPoint.position, 0.3f,
                                        AxisConstraint.Y, null).SetLink(_characterAni.gameObject);
                                _characterAni.transform.DOLocalMoveX(-0.3f, 0.2f).SetRelative(true)
                                    .SetLink(_characterAni.gameObject);
                                _characterAni.SetTrigger("跳");
                                Vector3[] path = new Vector3[2];
                                // Arc path: the first point is the midpoint between the character
                                // and the jump position, raised 0.5; the path ends at the jump
                                // position.
                                path[0] = (_characterAni.transform.position + _duoBaoJumpPos.position) * .5f;
                                path[0].y += 0.5f;
                                path[1] = _duoBaoJumpPos.position;
                                // The 0.3 delay lets the 0.3 turn finish before the jump moves the
                                // character.
                                _characterAni.transform.DOPath(path, .4f)
                                    .SetDelay(0.3f)
                                    .OnComplete(() =>
                                    {
                                        PlayDuoBaoHappySound();
                                        GameObjectExtension.SetLayer(_boatAnimator.gameObject, 0, true);
                                        _shadowCameraOne.SetActive(false);
                                        _shadowCameraTwo.SetActive(true);
                                        _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f)
                                            .SetLink(_targetCamera.gameObject);
                                        // The base right-answer handling runs only after the whole
                                        // final sequence, including the camera move, has started.
                                        base.OnAnswerRight(item);
                                    })
                                    .SetLink(_characterAni.gameObject);
                            }, 3f);
                        })
                        .SetLink(_characterAni.gameObject).SetLink(_boatAnimator.gameObject)
                        .SetLink(_oarAnimator.gameObject);
                    return;
                }

                // Earlier rounds: speed up the background, swap to the speed-up loop sound and
                // ramp SpeedUp to 1.
                _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(null, 3);
                PlayLoopOarsSound(false);
                PlayLoopOarsSpeedUpSound(true);
                DOTween.To(() => 0f, x =>
                    {
                        _boatAnimator.SetFloat("SpeedUp", x);
                        _oarAnimator.SetFloat("SpeedUp", x);
                        _characterAni.SetFloat("SpeedUp", x);
                    }, 1f, 1f)
                    .SetLink(_characterAni.gameObject).SetLink(_boatAnimator.gameObject).SetLink(_oarAnimator.gameObject);
                EffectManager.HideHolders(_speedUpEffect.name, _speedUpEffect);
                EffectManager.ShowHolders(_speedUpEffect.name, _speedUpEffect);
                // After 3, the rowing returns to normal: the effect is hidden, the sounds are
                // swapped back and SpeedUp eases to 0 over 1.5.
                AddTimeOut(() =>
                {
                    EffectManager.HideHolders(_speedUpEffect.name, _speedUpEffect);
                    PlayLoopOarsSound(true);
                    PlayLoopOarsSpeedUpSound(false);
                    DOTween.To(() => 1f, x =>
                        {
                            _boatAnimator.SetFloat("SpeedUp", x);
                            _oarAnimator.SetFloat("SpeedUp", x);
                            _characterAni.SetFloat("SpeedUp", x);
                        }, 0f, 1.5f).SetEase(Ease.InOutQuad)
                        .SetLink(_characterAni.gameObject).SetLink(_boatAnimator.gameObject)
                        .SetLink(_oarAnimator.gameObject);
                    // The base handler runs at the end of this delay, not when the answer is first
                    // given.
                    base.OnAnswerRight(item);
                }, 3);
            }).SetLink(itemEffect.gameObject);
        }
    }
}
