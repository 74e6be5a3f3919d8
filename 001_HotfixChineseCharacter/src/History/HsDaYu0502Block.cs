/*
 * Runs a rowing-chase round in which a boat rows after a swimming creature and each right answer
 * speeds the boat up. InitData and FindGameObject look up the scene objects, Load swaps in the
 * rowing animator controllers, and OnFirstInitItem starts the rowing and the oar-polling
 * coroutine. Each right answer flies an effect from the item to the boat and plays a speed-up
 * surge. When the last round is reached, GoCatch replaces the surge with a catch sequence. Both
 * paths defer base.OnAnswerRight until their animation ends. ShowOarsEffect shares _isInWater and
 * _isNeedReplayOarsSound with OnAnswerRight, which sets the sound flag for the polling loop to
 * consume.
 */
using System.Collections;
using System.Collections.Generic;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsDaYu0502Block : HsGameBaseBlock
    {
        private ZhuiZhu_SeaWidget _sceneWidget;
        /// <summary>
        /// Its parent transform becomes _boat in InitGameData, so the character must stay a direct
        /// child of the boat root.
        /// </summary>
        private Animator _characteraAni;
        public Animator _boatAnimator;
        public Animator _oarAnimator;

        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _boat;
        private Animator _enemyAnima;

        private GameObject _animalMoveEffect;
        private GameObject _boomEffect;
        private GameObject _boatMoveEffect;
        private GameObject _speedUpEffect;

        private GameObject _breatheEffect;

        private Transform _oarPoint;
        private GameObject _oarEffect;

        /// <summary>
        /// Tracks whether the oar tip is currently below the water line, so one stroke spawns one
        /// splash instead of one per poll.
        /// </summary>
        private bool _isInWater;

        /// <summary>
        /// Only half of this is used, as part of the forward move in GoCatch (4.7 * 0.5 = 2.35).
        /// </summary>
        private readonly float _catchDistance = 4.7f;
        /// <summary>
        /// Each non-final round moves the boat forward by this much and then back by the same
        /// amount, so the boat returns to where it started.
        /// </summary>
        private readonly float _chaseDistance = 1.8f;
        private readonly float _chaseTime = 2f;
        private readonly float _backTime = 2.5f;

        public const string NAME = nameof(HsDaYu0502Block);


        /// <summary>
        /// Set when the oar loop sound should restart; ShowOarsEffect consumes it on its next poll
        /// with the oar above 0.2.
        /// </summary>
        private bool _isNeedReplayOarsSound;

        /// <summary>
        /// Kept so GoCatch can stop the oar-polling loop once the boat has caught up.
        /// </summary>
        private ILRSCoroutine.CoroutineID _showOarsEffectId;


        protected override void InitData()
        {
            base.InitData();
            this._itemEffectPath = GetCommonPursueItemEffectPath();
            this._itemEffectNum = 1;
            // These animators are looked up here because Load assigns their controllers and
            // InitGameData reads the character's parent.
            _characteraAni = FindObjectInGame<Animator>("划船/多宝_NOani_0");
            _boatAnimator = FindObjectInGame<Animator>("划船/船_NOani_0");
            _oarAnimator = FindObjectInGame<Animator>("划船/船桨_NOani_0");
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _oarPoint = FindObjectInGame<Transform>("划船/船桨_NOani_0/chuanjiang_00/chuanjiang_01/chuanjiang_002");
            _oarEffect = FindObjectInGame("划船/船桨_NOani_0/舀水特效");
            _enemyAnima = FindObjectInGame<Animator>("亢金龙_NOani_0");
            _animalMoveEffect = FindObjectInGame("亢金龙_NOani_0/游泳水波特效");
            _breatheEffect = FindObjectInGame("亢金龙_NOani_0/喘气特效");
            _boomEffect = FindObjectInGame("划船/加速能量反馈特效");
            _boatMoveEffect = FindObjectInGame("划船/划船水波特效");
            _speedUpEffect = FindObjectInGame("划船/划船加速特效");
        }


        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhuiZhu_SeaWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();

            _boat = _characteraAni.transform.parent;
            PlayLoopSeaSound(true);
        }

        protected override async UniTask Load()
        {
            //异步加载动画
            await base.Load().SuppressCancellationThrow();

            var anim1 = await AppCore.Res.LoadAsync<RuntimeAnimatorController>(
                    "historystory.seg/animator/多宝划船.controller",
                    token: Token);

            // If the first controller fails to load or the block is already destroyed, the boat
            // and oar controllers are never replaced either.
            if (!anim1.IsLoaded || Destroyed)
                return;

            //修改人物动画
            AnimatorOverrideController animator1 = new AnimatorOverrideController(anim1.Result);
            // The loaded controller is wrapped in an override controller rather than assigned
            // directly.
            _characteraAni.runtimeAnimatorController = animator1;

            var anim2 = await AppCore.Res.LoadAsync<RuntimeAnimatorController>(
                    "historystory.seg/animator/追逐船和船桨.controller",
                    token: Token);

            if (anim2.IsLoaded && !Destroyed)
            {
                //修改船和船桨动画
                AnimatorOverrideController animator2 = new AnimatorOverrideController(anim2.Result);
                _boatAnimator.runtimeAnimatorController = animator2;
                // The boat and the oar share one override controller instance, so both respond to
                // the same trigger and float names.
                _oarAnimator.runtimeAnimatorController = animator2;
            }
        }

        protected override void InitItems(List<string> words)
        {
            // The parent containers are placed before base.InitItems runs; at least four items
            // must exist or the indexing throws.
            Items[0].transform.parent.localPosition = new Vector3(-200, 530, 0);
            Items[1].transform.parent.localPosition = new Vector3(0, 440, 0);
            Items[2].transform.parent.localPosition = new Vector3(75, 245, 0);
            Items[3].transform.parent.localPosition = new Vector3(0, 50, 0);
            base.InitItems(words);
        }

        protected override void OnFirstInitItem()
        {
            base.OnFirstInitItem();
            // Projects the world position of the boost effect through the scene camera, so the
            // flying effect lands where the boat's boost appears on screen.
            _itemEffectTrans[0].position =
                OnSetPos(_boomEffect.transform.position, _sceneCamera); //飞行特效
            _boat.gameObject.SetActive(true);

            _enemyAnima.gameObject.SetActive(true);

            _characteraAni.SetTrigger("划船");
            _boatAnimator.SetTrigger("划船");
            _oarAnimator.SetTrigger("划船");

            _enemyAnima.SetTrigger("Swim");

            // The handle is stored so GoCatch can remove this coroutine later.
            _showOarsEffectId = AddCoroutine(ShowOarsEffect());
            _isNeedReplayOarsSound = true;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayPursueFlyTrailEffectSound();
            // The holders are hidden and then shown again so the boost effect fires again even if
            // it is still showing from an earlier answer.
            App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);

            var go = _itemEffectTrans[0].gameObject;
            // Switching the object off and back on re-enables it even if it is already active.
            go.SetActive(false);
            go.SetActive(true);

            // From() makes the effect start at the tapped item and travel to the position set in
            // OnFirstInitItem.
            go.transform.DOMove(item.CurrentTrans.position, 1f).From().OnComplete(() =>
            {
                PlayPursueFlyFeedbackEffectSound();
                
                AddTimeOut(() =>
                {
                    // After 2.64 s, the polling loop is asked to restart the oar loop sound that
                    // the surge below stops at 0.5 s.
                    _isNeedReplayOarsSound = true;
                }, 2.64f);

                //追逐
                AddTimeOut(() =>
                {
                    App.Main.EffectManager.HideHolders(_speedUpEffect.name, _speedUpEffect);
                    App.Main.EffectManager.ShowHolders(_speedUpEffect.name, _speedUpEffect);
                    PlayLoopOarsSound(false);
                    PlayOarsSpeedUpSound();
                    // The three "SpeedUp" floats ramp from 0 to 1 over 0.5 s on unscaled time, and
                    // each tween is killed with its animator's object.
                    DOTween.To(() => 0f,
                        x => _characteraAni.SetFloat("SpeedUp", x), 1f,
                        0.5f).SetEase(Ease.InOutQuad).SetLink(_characteraAni.gameObject).SetUpdate(true);
                    DOTween.To(() => 0f,
                        x => _boatAnimator.SetFloat("SpeedUp", x), 1f,
                        0.5f).SetEase(Ease.InOutQuad).SetLink(_boatAnimator.gameObject).SetUpdate(true);
                    DOTween.To(() => 0f,
                        x => _oarAnimator.SetFloat("SpeedUp", x), 1f,
                        0.5f).SetEase(Ease.InOutQuad).SetLink(_oarAnimator.gameObject).SetUpdate(true);

                    // The round count rises only after the fly tween and the 0.5 s delay, so a
                    // quick second answer is counted late.
                    _currentRoundCount++;
                    item.transform.localScale = Vector3.zero;
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                    }
                    else
                    {
                        // This chase tween is blendable and additive: +1.8 over 2 s after a 0.4 s
                        // delay, then −1.8 over 2.5 s in the callback below, for a net move of 0.
                        _boat.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance,
                            _chaseTime).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_boat.gameObject);
                        _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
                        {
                            App.Main.EffectManager.HideHolders(_speedUpEffect.name, _speedUpEffect);

                            DOTween.To(() => 1f,
                                x => _characteraAni.SetFloat("SpeedUp", x), 0f,
                                _chaseTime).SetEase(Ease.InOutQuad).SetLink(_characteraAni.gameObject).SetUpdate(true);
                            DOTween.To(() => 1f,
                                x => _boatAnimator.SetFloat("SpeedUp", x), 0f,
                                _chaseTime).SetEase(Ease.InOutQuad).SetLink(_boatAnimator.gameObject).SetUpdate(true);
                            DOTween.To(() => 1f,
                                x => _oarAnimator.SetFloat("SpeedUp", x), 0f,
                                _chaseTime).SetEase(Ease.InOutQuad).SetLink(_oarAnimator.gameObject).SetUpdate(true);

                            // Only when the boat has drifted back does the base right-answer
                            // handling run, so the next round waits for the whole surge.
                            _boat.DOBlendableLocalMoveBy(Vector3.right * -_chaseDistance,
                                    _backTime).SetEase(Ease.InOutQuad)
                                .OnComplete(() => { base.OnAnswerRight(item); })
                                .SetLink(_boat.gameObject);
                        }, 2, 1);
                    }
                }, 0.5f);
            }).SetLink(go);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();

            PlayItemEffectRightSound();
        }

        private IEnumerator ShowOarsEffect()
        {
            while (true)
            {
                // The oar enters the water below 0.2 and leaves it above 0.25. The gap stops
                // jitter around one threshold from firing repeated splashes.
                if (!_isInWater && _oarPoint.localPosition.y < 0.2f)
                {
                    _isInWater = true;
                    App.Main.EffectManager.HideHolders(_oarEffect.name, _oarEffect);
                    App.Main.EffectManager.ShowHolders(_oarEffect.name, _oarEffect);
                }

                if (_oarPoint.localPosition.y > 0.25f && _isInWater)
                {
                    _isInWater = false;
                }

                if (_isNeedReplayOarsSound && _oarPoint.localPosition.y > 0.2f)
                {
                    _isNeedReplayOarsSound = false;
                    PlayLoopOarsSound();
                }

                // Polling every 0.1 s means a fast stroke can dip below 0.2 and back up between
                // two checks without producing a splash.
                yield return Coro.Wait(0.1f);
            }
        }

        /// <summary>
        /// Used only for the final round. It ends the chase with the creature tiring and the boat
        /// catching up, then runs the deferred base right-answer handling.
        /// </summary>
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            //背景加速
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() => { _sceneWidget.backgroundAutoMoveCtrl.OnStop(null); },
                1.3f, 1);

            //亢金龙靠近
            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right, 1.5f).SetEase(Ease.InOutQuad)
                .SetLink(_enemyAnima.gameObject);
            // These two blendable tweens add together: −1 and −2.5 over the same 1.5 s pull the
            // boat back by 3.5 while the creature moves forward by 1.
            _boat.DOBlendableLocalMoveBy(-Vector3.right, 1.5f).SetEase(Ease.InOutQuad).SetLink(_boat.gameObject);
            _boat.DOBlendableLocalMoveBy(Vector3.right * -2.5f, 1.5f).SetEase(Ease.InQuad).SetLink(_boat.gameObject);

            yield return Coro.Wait(1.5f);
            App.Main.EffectManager.HideHolders(_speedUpEffect.name, _speedUpEffect);

            // The creature keeps its own height and only turns horizontally to face the camera.
            var lookAtPoint = _sceneCamera.transform.position;
            lookAtPoint.y = _enemyAnima.transform.position.y;

            _animalMoveEffect.SetActive(false);
            _enemyAnima.transform.DOLookAt(lookAtPoint, 0.3f).OnComplete(() =>
            {
                _enemyAnima.SetTrigger("累趴");
                // The breathing loop starts only after the creature has turned and received the
                // "累趴" trigger.
                AddCoroutine(PlayBreatheEffect());
            }).SetLink(_enemyAnima.gameObject);

            //摇镜
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
            //追赶一段时间
            _boat.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance * 0.5f + 2 + 2.5f),
                _chaseTime + 1f).SetEase(Ease.InOutQuad).SetLink(_boat.gameObject);
            // The forward move is 2.35 + 2 + 2.5 = 6.85 over 3 s, leaving the boat 3.35 ahead of
            // where GoCatch began. The extra 0.2 s lets that tween finish before the celebration
            // starts.
            yield return Coro.Wait(_chaseTime + 1.2f);
            _characteraAni.SetTrigger("BoatHappy");
            _boatAnimator.SetTrigger("BoatHappy");
            _oarAnimator.SetTrigger("BoatHappy");

            if (_showOarsEffectId != null)
            {
                // Stopping the polling loop here prevents further splashes and stops the replay
                // flag from restarting the oar sound after it is silenced below.
                SGlobal.CurrentScene.Coroutine.Remove(_showOarsEffectId);
            }

            PlayLoopOarsSound(false);
            PlayDuoBaoHappySound();

            _boatMoveEffect.SetActive(false);
            
            yield return Coro.Wait(1.5f);

            base.OnAnswerRight(item);
        }

        private IEnumerator PlayBreatheEffect()
        {
            // The first puff waits 0.9 s, then the effect repeats as 0.6 s shown and 0.6 s hidden,
            // a 1.2 s cycle.
            yield return Coro.Wait(0.9f);
            while (true)
            {
                App.Main.EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(0.6f);
                App.Main.EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(0.6f);
            }
        }

        public override void OnRemove()
        {
            base.OnRemove();
            // The sea sound started in InitGameData and the oar loop sound are stopped here, after
            // the base removal.
            PlayLoopSeaSound(false);
            PlayLoopOarsSound(false);
        }
    }
}
