/*
 * Runs a chase round in which a correct answer speeds the character up and a wrong one plays a
 * miss animation. Each correct answer flies the single trail effect from the item to the boost
 * effect's screen spot. It then ramps the run animation up, moves the character forward and, after
 * a background speed-up, slides it back before the base answer handling runs. The shared
 * _currentRoundCount picks the branch: on the last round GoCatch runs the catch scene instead and
 * calls the base handler itself. Load swaps the character's animator controller for an override of
 * a separately loaded chase controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Animator = UnityEngine.Animator;
using AnimatorOverrideController = UnityEngine.AnimatorOverrideController;
using Camera = UnityEngine.Camera;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using GameObject = UnityEngine.GameObject;
using RuntimeAnimatorController = UnityEngine.RuntimeAnimatorController;
using Transform = UnityEngine.Transform;
using Vector3 = UnityEngine.Vector3;

using static DG.Tweening.Ease;
using static ILRuntime.Redstone.Coro;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLeiZu0502Block : HsGameBaseBlock
    {
        /// <summary>
        /// Times are seconds and distances local units. A non-final round runs forward
        /// _chaseDistance (2) over _chaseTime (1.5 s), then SlowDown moves back the same 2 over
        /// _backTime (2 s), so the character returns to where it started.
        /// </summary>
        private readonly float _catchDistance = 2.1f;
        private readonly float _chaseDistance = 2f;
        private readonly float _chaseTime = 1.5f;
        private readonly float _backTime = 2f;
        private readonly float _endEffectDelayTime = 0.9f;

        Animator _enemyAnima;
        Animator _characterAni;
        ZhuiZhu_ForestWidget _sceneWidget;

        public const string NAME = "HsLeiZu0502Block";

        Camera _sceneCamera;
        Transform _cameraEndPoint;

        GameObject _breatheEffect;
        GameObject _normalRunEffect;
        GameObject _fastRunEffect;
        GameObject _boomEffect;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
            // Found here rather than in FindGameObject; Load later replaces this animator's
            // controller.
            _characterAni = FindObjectInGame<UnityEngine.Animator>("多宝_NOani_0");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // backgroundAutoMoveCtrl on this widget drives the speed-ups used in OnAnswerRight and
            // GoCatch.
            _sceneWidget = AddWidget<ZhuiZhu_ForestWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }

        protected override void InitItems(List<string> words)
        {
            // Items is indexed 0 to 3, so at least four items are needed; their parents are placed
            // before the base fills in the words.
            Items[0].transform.parent.localPosition = new Vector3(-200, 530, 0);
            Items[1].transform.parent.localPosition = new Vector3(0, 440, 0);
            Items[2].transform.parent.localPosition = new Vector3(75, 245, 0);
            Items[3].transform.parent.localPosition = new Vector3(0, 50, 0);
            base.InitItems(words);
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            var animController = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/多宝跑步追逐.controller", Token);
            // Skips the swap if loading failed or the block was destroyed while awaiting.
            if (animController.IsLoaded && !Destroyed)
            {
                var animOverrideController = new AnimatorOverrideController(animController.Result);
                _characterAni.runtimeAnimatorController = animOverrideController;
            }
        }

        /// <summary>
        /// Final-round catch sequence, run as a coroutine. The background speeds up and then stops
        /// over 0.2 s while the enemy drifts right. After 1 s the enemy collapses, the breathing
        /// loop starts and the camera moves to CameraEnd. The character brakes at 1.5 s and runs
        /// forward at 2 s. Waits total 1 + 0.5 + 0.5 + 1.1 + 1.5 = 4.6 s before the base handler
        /// runs.
        /// </summary>
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() => 
            {
                _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f);
            }, 1, 1);
            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right, 1f).SetDelay(0.4f).SetEase(InOutQuad).SetLink(_enemyAnima.gameObject);
            yield return Wait(1f);
            _enemyAnima.SetTrigger("累趴");
            AddCoroutine(PlayBreatheEffect());
            PlayLoopRunSound(false);
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject);

            yield return Wait(0.5f);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Wait(0.5f);
            // Covers _catchDistance + 1 = 3.1 units in _chaseTime * 0.6 = 0.9 s; the following
            // wait adds 0.2 s so the run finishes first.
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1f), _chaseTime * 0.6f).SetEase(Linear).SetLink(_characterAni.gameObject);
            yield return Wait(_chaseTime * 0.6f + 0.2f);
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            App.Main.EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();

            // Looking at a point 10 units along -Z turns the character to face world -Z.
            _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0, 0, -10), 0.3f).SetLink(_characterAni.gameObject);

            yield return Wait(1.5f);
            // Calls the base version directly, since this class's override would fly the trail
            // effect again.
            base.OnAnswerRight(item);
        }

        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound(true);
            // Parks the trail effect at the boom effect's position converted by OnSetPos with the
            // scene camera; the From() tween in OnAnswerRight ends at this spot.
            _itemEffectTrans[0].position = OnSetPos(_boomEffect.transform.position, _sceneCamera);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // Counted before the delayed callbacks, so the check below sees this round already
            // included.
            _currentRoundCount++;
            PlayPursueFlyTrailEffectSound();
            // Hiding before showing re-triggers the boost effect even if it is still visible from
            // the previous round.
            App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            var t = _itemEffectTrans[0];
            var effectObj = t.gameObject;
            effectObj.SetActive(false);
            effectObj.SetActive(true);
            // From() makes the tween start at the item and end at the parked position, so the
            // effect flies from the answer to the character.
            t.DOMove(item.transform.position, 1).From().OnComplete(() =>
            {
                PlayPursueFlyFeedbackEffectSound();
                AddTimeOut(() =>
                {
                    App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                    App.Main.EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                    // Ramps RunSpeed from 0 to 1 over 0.5 s, then fires the "伸手" trigger.
                    DOTween.To(() => 0f, x => _characterAni.SetFloat("RunSpeed", x), 1f, 0.5f)
                        .SetEase(InOutQuad).OnComplete(() =>
                        _characterAni.SetTrigger("伸手")).SetLink(_characterAni.gameObject);
                    PlayLoopRunSound(false);
                    PlayRunSpeedUpSound();
                    // When this round is the last, GoCatch takes over and later calls the base
                    // handler; the return skips the forward run and SlowDown.
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                        return;
                    }
                    // Restarts the looping run sound 2.228 s after the speed-up sound.
                    AddTimeOut(() => {
                        PlayLoopRunSound(true);
                    }, 2.228f);
                    _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime).SetDelay(0.4f).SetEase(InOutQuad).SetLink(_characterAni.gameObject);
                    // When the background speed-up completes, SlowDown brings the character back
                    // and then hands off to the base handler.
                    _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
                    {
                        SlowDown(_chaseDistance, _backTime, () => base.OnAnswerRight(item)); 
                    }, 2, 1);
                }, 0.5f);
            }).SetLink(effectObj);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _enemyAnima = FindObjectInGame<UnityEngine.Animator>("惊蛰_NOani_0 (1)");
            _sceneCamera = FindObjectInGame<UnityEngine.Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<UnityEngine.Transform>("CameraEnd");
            _breatheEffect = FindObjectInGame("惊蛰_NOani_0 (1)/喘气特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }

        /// <summary>
        /// Waits 0.9 s, then toggles the breathing effect on for 0.6 s and off for 1 s. The loop
        /// has no exit, so it ends only when the coroutine is stopped from outside.
        /// </summary>
        IEnumerator PlayBreatheEffect()
        {
            yield return Wait(_endEffectDelayTime);
            while (true)
            {
                App.Main.EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
                yield return Wait(0.6f);
                App.Main.EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
                yield return Wait(1f);
            }
        }

        /// <summary>
        /// Reverses a forward run by ramping RunSpeed from 1 to 0 and moving left by dis over the
        /// same time. It invokes action when the move completes; with (2, 2) it moves back 2 units
        /// over 2 s.
        /// </summary>
        void SlowDown(float dis, float time, Action action)
        {
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            DOTween.To(() => 1f, x => _characterAni.SetFloat("RunSpeed", x), 0f, time).SetEase(InOutQuad).SetLink(_characterAni.gameObject);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -dis, time).SetEase(InOutQuad).OnComplete(() => action?.Invoke()).SetLink(_characterAni.gameObject);
        }
    }
}
