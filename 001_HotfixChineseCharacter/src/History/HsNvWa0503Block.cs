/*
 * Runs a chasing mini-game in which the rowing boat closes on the creature by one boost per
 * correct answer. OnFirstInitItem starts the rowing and swimming animations and starts the
 * ShowOarsEffect poller, which watches the oar tip to time splashes and the oar sound. Each
 * correct answer in OnAnswerRight flies the item effect into the boat, speeds up the three rowing
 * animators, and pushes the boat forward and then back before calling the base handler. The final
 * round runs GoCatch instead, which ends the chase, stops the poller and the oar loop, and then
 * calls the base handler. InitGameData depends on _characteraAni, which InitData finds.
 */
using System;
using System.Collections;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using UnityEngine;
using XPI;
using static XPI.Res;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.History
{
    public class HsNvWa0503Block : HsGameBaseBlock
    {
        public const string NAME = "HsNvWa0503Block";

        private ZhuiZhu_SeaWidget _sceneWidget;

        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Animator _characteraAni;
        public Animator _boatAnimator;
        public Animator _oarAnimator;
        private Animator _enemyAnima;
        private GameObject _animalMoveEffect;
        private GameObject _boomEffect;
        private GameObject _boatMoveEffect;
        private GameObject _speedUpEffect;
        private Transform _oarPoint;
        private GameObject _oarEffect;
        /// <summary>
        /// Used only in GoCatch's last approach, which moves the boat 6.2 * 0.5 + 2 + 2.5 = 7.6
        /// units to the right.
        /// </summary>
        private readonly float _catchDistance = 6.2f;
        /// <summary>
        /// In a normal round the boat goes 1.8 units right over _chaseTime (2 s) and comes back
        /// over _backTime (2.5 s), so it ends each round where it started.
        /// </summary>
        private readonly float _chaseDistance = 1.8f;
        private readonly float _chaseTime = 2f;
        private readonly float _backTime = 2.5f;
        private Transform _boat;
        /// <summary>
        /// Gives the splash a hysteresis: the oar counts as entering the water below 0.2 and
        /// leaving it above 0.25, so each dip shows one splash and not one per poll.
        /// </summary>
        private bool _isInWater;
        /// <summary>
        /// Set at start and 2.64 s after each feedback sound; ShowOarsEffect clears it and restarts
        /// the oar loop once the oar rises above 0.2.
        /// </summary>
        private bool _isNeedReplayOarsSound;
        /// <summary>
        /// Kept so GoCatch can remove the endless ShowOarsEffect loop at the finish.
        /// </summary>
        private ILRSCoroutine.CoroutineID _showOarsEffectId;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;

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
            _enemyAnima = FindObjectInGame<Animator>("鳌_NOani_0");
            _animalMoveEffect = FindObjectInGame("鳌_NOani_0/游泳水波特效");
            _boomEffect = FindObjectInGame("划船/加速能量反馈特效");
            _boatMoveEffect = FindObjectInGame("划船/划船水波特效");
            _speedUpEffect = FindObjectInGame("划船/划船加速特效");

        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhuiZhu_SeaWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
            // The character's parent is the object that also holds the boat and oar animators, so
            // moving _boat moves all three together.
            _boat = _characteraAni.transform.parent;
            PlayLoopSeaSound(true, true);
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();

            // The second controller is loaded only if the first loaded and the block is still
            // alive; the boat and oar animators share one override controller instance.
            var res1 = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/多宝划船.controller", Token);
            if (res1.IsLoaded && !Destroyed)
            {
                var overrideClip = new AnimatorOverrideController(res1.Result);
                _characteraAni.runtimeAnimatorController = overrideClip;
                var res2 = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/追逐船和船桨.controller", Token);
                if (res2.IsLoaded && !Destroyed)
                {
                    var overrideClip2 = new AnimatorOverrideController(res2.Result);
                    _boatAnimator.runtimeAnimatorController = overrideClip2;
                    _oarAnimator.runtimeAnimatorController = overrideClip2;
                }
            }
        }

        protected override void InitItems(System.Collections.Generic.List<string> words)
        {
            // The four item parents are placed before base.InitItems runs, so Items must already
            // hold at least four entries here.
            Items[0].transform.parent.localPosition = new Vector3(-200, 530);
            Items[1].transform.parent.localPosition = new Vector3(0, 440);
            Items[2].transform.parent.localPosition = new Vector3(75, 245);
            Items[3].transform.parent.localPosition = new Vector3(0, 50);
            base.InitItems(words);
        }
        protected override void OnFirstInitItem()
        {
            base.OnFirstInitItem();
            // Places the single item effect at the boost effect's position, passed through
            // OnSetPos with the scene camera, so that spot is where the fly-in tween ends.
            _itemEffectTrans[0].position = OnSetPos(_boomEffect.transform.position, _sceneCamera);
            _boat.gameObject.SetActive(true);
            _enemyAnima.gameObject.SetActive(true);
            _characteraAni.SetTrigger("划船");
            _boatAnimator.SetTrigger("划船");
            _oarAnimator.SetTrigger("划船");
            _enemyAnima.SetTrigger("Swim");
            _showOarsEffectId = AddCoroutine(ShowOarsEffect());
            _isNeedReplayOarsSound = true;
        }

        /// <summary>
        /// Polls every 0.1 s and never exits on its own; it stops only when it is removed through
        /// _showOarsEffectId.
        /// </summary>
        private System.Collections.IEnumerator ShowOarsEffect()
        {
            while (true)
            {
                if (!_isInWater && _oarPoint.localPosition.y < 0.2f)
                {
                    _isInWater = true;
                    // Hiding and then showing the holder restarts the splash even if the previous
                    // one is still playing.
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
                    PlayLoopOarsSound(true, true);
                }
                yield return Coro.Wait(0.1f);
            }
        }

        /// <summary>
        /// Timeline of a correct answer: the effect flies for 1 s, the speed-up starts 0.5 s later,
        /// and the oar sound is re-armed 2.64 s after the fly ends. A normal round then moves the
        /// boat out and back before the base handler runs; the last round hands over to GoCatch.
        /// </summary>
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayPursueFlyTrailEffectSound();
            App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            var itemEffect = _itemEffectTrans[0].gameObject;
            // Deactivating and then reactivating restarts the effect's particles from the
            // beginning.
            itemEffect.SetActive(false);
            itemEffect.SetActive(true);

            // With From(), the effect starts at the answered item and flies to its current
            // position at the boost effect.
            itemEffect.transform.DOMove(item.CurrentTrans.position, 1f).From().OnComplete(() =>
            {
                PlayPursueFlyFeedbackEffectSound();
                AddTimeOut(() =>
                {
                    _isNeedReplayOarsSound = true;
                }, 2.64f);
                AddTimeOut(() =>
                {
                    App.Main.EffectManager.HideHolders(_speedUpEffect.name, _speedUpEffect);
                    App.Main.EffectManager.ShowHolders(_speedUpEffect.name, _speedUpEffect);
                    PlayLoopOarsSound(false, true);
                    PlayOarsSpeedUpSound();
                    // Ramps each animator's SpeedUp from 0 to 1 over 0.5 s, ignoring
                    // Time.timeScale; each tween is linked so it dies with its animator's object.
                    DOTween.To(() => { return 0.0f; }, x => { _characteraAni.SetFloat("SpeedUp", x); }, 1f, 0.5f).SetEase(Ease.InOutQuad).SetLink(_characteraAni.gameObject).SetUpdate(true);
                    DOTween.To(() => { return 0.0f; }, x => { _boatAnimator.SetFloat("SpeedUp", x); }, 1f, 0.5f).SetEase(Ease.InOutQuad).SetLink(_boatAnimator.gameObject).SetUpdate(true);
                    DOTween.To(() => { return 0.0f; }, x => { _oarAnimator.SetFloat("SpeedUp", x); }, 1f, 0.5f).SetEase(Ease.InOutQuad).SetLink(_oarAnimator.gameObject).SetUpdate(true);
                    // The counter is incremented only here, and the exact equality picks the
                    // single final round that plays the catch sequence.
                    _currentRoundCount += 1;
                    item.transform.localScale = Vector3.zero;
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                    }
                    else
                    {
                        // The forward move starts after 0.4 s and takes 2 s. The OnSpeed callback
                        // later eases SpeedUp back to 0 and returns the boat the same 1.8 units,
                        // so it ends where it started.
                        _boat.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_boat.gameObject);
                        _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
                        {
                            App.Main.EffectManager.HideHolders(_speedUpEffect.name, _speedUpEffect);
                            DOTween.To(() => { return 1.0f; }, x => { _characteraAni.SetFloat("SpeedUp", x); }, 0f, _chaseTime).SetEase(Ease.InOutQuad).SetLink(_characteraAni.gameObject).SetUpdate(true);
                            DOTween.To(() => { return 1.0f; }, x => { _boatAnimator.SetFloat("SpeedUp", x); }, 0f, _chaseTime).SetEase(Ease.InOutQuad).SetLink(_boatAnimator.gameObject).SetUpdate(true);
                            DOTween.To(() => { return 1.0f; }, x => { _oarAnimator.SetFloat("SpeedUp", x); }, 0f, _chaseTime).SetEase(Ease.InOutQuad).SetLink(_oarAnimator.gameObject).SetUpdate(true);
                            _boat.DOBlendableLocalMoveBy(Vector3.right * -_chaseDistance, _backTime).SetEase(Ease.InOutQuad).OnComplete(() =>
                            {
                                // Base handling for a normal round waits until the boat is back in
                                // place.
                                base.OnAnswerRight(item);
                            }).SetLink(_boat.gameObject);
                        }, 2f, 1f);
                    }
                }, 0.5f);
            }).SetLink(itemEffect);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        public System.Collections.IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            // Speeds the background up and then stops it through the callback, so the scenery
            // halts while the catch plays out.
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f);
            }, 1.3f, 1f);
            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right, 1.5f).SetEase(Ease.InOutQuad).SetLink(_enemyAnima.gameObject);
            // The two blendable tweens add up: the boat drifts -1 and -2.5, a total of 3.5 units
            // left, over 1.5 s while the creature moves 1 unit right.
            _boat.DOBlendableLocalMoveBy(-Vector3.right, 1.5f).SetEase(Ease.InOutQuad).SetLink(_boat.gameObject);
            _boat.DOBlendableLocalMoveBy(Vector3.right * (-2.5f), 1.5f).SetEase(Ease.InQuad).SetLink(_boat.gameObject);
            yield return Coro.Wait(1.5f);
            App.Main.EffectManager.HideHolders(_speedUpEffect.name, _speedUpEffect);
            // Copying the creature's height into the camera position keeps DOLookAt to a turn
            // about the vertical axis, with no tilt toward the camera.
            var lookAtPos = _sceneCamera.transform.position;
            lookAtPos.y = _enemyAnima.transform.position.y;
            _animalMoveEffect.SetActive(false);
            _enemyAnima.transform.DOLookAt(lookAtPos, 0.3f).OnComplete(() =>
            {
                _enemyAnima.SetTrigger("累趴");
            }).SetLink(_enemyAnima.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject);
            // Moving 7.6 units over 3 s leaves the boat 4.1 units right of where GoCatch began;
            // the wait of 3.2 s lets this tween and the camera move finish first.
            _boat.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance * 0.5f + 2f + 2.5f), _chaseTime + 1f).SetEase(Ease.InOutQuad).SetLink(_boat.gameObject);
            yield return Coro.Wait(_chaseTime + 1.2f);
            _characteraAni.SetTrigger("BoatHappy");
            _boatAnimator.SetTrigger("BoatHappy");
            _oarAnimator.SetTrigger("BoatHappy");
            // Stops the splash poller so no oar sound is restarted after the oar loop is switched
            // off on the next line.
            if (_showOarsEffectId != null)
                SGlobal.CurrentScene.Coroutine.Remove(_showOarsEffectId);
            PlayLoopOarsSound(false, true);
            PlayDuoBaoHappySound();
            _boatMoveEffect.SetActive(false);
            yield return Coro.Wait(1.5f);
            base.OnAnswerRight(item);
        }

        /// <summary>
        /// Both looping sounds are switched off so they do not keep playing after the block is
        /// removed.
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();
            PlayLoopSeaSound(false, true);
            PlayLoopOarsSound(false, true);
        }
    }
}
