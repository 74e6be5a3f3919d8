/*
 * Runs a chase round in which each right answer fuels the character's pursuit of a running enemy.
 * A right answer restarts the boom effect and flies the single item effect from it to the chosen
 * item. The character then speeds up and advances, and SlowDown brings it back before the next
 * round. On the last round GoCatch plays a scripted catch instead. FindGameObject must fill the
 * effect, camera and animator fields before OnFirstInitItem, OnAnswerRight or GoCatch use them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using ILRuntime.Redstone;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiBai0102Block : HsGameBaseBlock
    {
        //多宝追逐部分
        private Animator _characterAni;
        /// <summary>
        /// Scrolls the river background; OnAnswerRight and GoCatch change its speed through
        /// backgroundAutoMoveCtrl.
        /// </summary>
        private ZhuiZhu_RiverSideWidget _sceneWidget;

        public const string NAME = "HsLiBai0102Block";
        private Animator _enemyAnima;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private GameObject _breatheEffect;
        private GameObject _normalRunEffect;
        private GameObject _enemyRunEffect;
        private GameObject _fastRunEffect;
        private GameObject _boomEffect;
        
        protected override void InitData()
        {
            base.InitData();
            // Only one item effect is requested, so every later use reads index 0 of
            // _itemEffectTrans.
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
            // Load, the RunSpeed tweens and every trigger use this animator.
            _characterAni = FindObjectInGame<Animator>("多宝_NOani_0");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhuiZhu_RiverSideWidget>(_sceneObj.transform);
            // Starts the background scrolling, which the answer handlers later speed up or stop.
            _sceneWidget.InitBackgroundAutoMove();
        }

        protected override void InitItems(List<string> words)
        {
            // Parent positions are set before base.InitItems runs, and at least four Items must
            // exist.
            Items[0].transform.parent.localPosition = new Vector3(-300, 530, 0);
            Items[1].transform.parent.localPosition = new Vector3(-100, 440, 0);
            Items[2].transform.parent.localPosition = new Vector3(-25, 245, 0);
            Items[3].transform.parent.localPosition = new Vector3(-100, 50, 0);
            base.InitItems(words);
        }

        protected override async UniTask Load()
        {
            // Suppressing cancellation lets the controller load below run even when the base load
            // is cancelled.
            await base.Load().SuppressCancellationThrow();
            var coro = await AppCore.Res.LoadAsync<RuntimeAnimatorController>(
                "historystory.seg/animator/多宝跑步追逐.controller", Token);
            // The controller is applied only if it loaded and the block was not destroyed while
            // awaiting.
            if (coro.IsLoaded && !Destroyed)
            {
                // Wrapping the loaded controller in an override controller gives this animator its
                // own instance.
                var ao = new AnimatorOverrideController(coro.Result);
                _characterAni.runtimeAnimatorController = ao;
            }
        }

        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound(true, true);
            // Places the item effect at the point OnSetPos derives from the boom effect's world
            // position and the scene camera, which is the same start point OnAnswerRight tweens
            // from.
            _itemEffectTrans[0].position = OnSetPos(_boomEffect.transform.position, _sceneCamera);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }
        
        /// <summary>
        /// Catch dash is _catchDistance + 1 = 3.1 units over _chaseTime * 0.6 = 0.9 s. Each
        /// ordinary round moves 2 units forward in 1.5 s and 2 units back in 2 s, for a net offset
        /// of zero.
        /// </summary>
        private readonly float _catchDistance = 2.1f;
        private readonly float _chaseDistance = 2f;
        private readonly float _chaseTime = 1.5f;
        private readonly float _backTime = 2f;

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            _currentRoundCount += 1;
            PlayPursueFlyTrailEffectSound();
            // Hiding before showing restarts the effect even if it is still playing from the
            // previous round.
            App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            var itemEffectTran = _itemEffectTrans[0];
            var go = itemEffectTran.gameObject;
            // Toggling the object off and on re-enables it, so the flight effect starts over.
            go.SetActive(false);
            go.SetActive(true);
            // Flies for 1 s from the boom effect's projected point to the item. SetLink kills the
            // tween if the effect object is destroyed.
            itemEffectTran.DOMove(item.transform.position, 1).From(OnSetPos(_boomEffect.transform.position, _sceneCamera)).OnComplete(() =>
                {
                    PlayPursueFlyFeedbackEffectSound();
                    // Waits 0.5 s after the effect reaches the item before the speed-up starts.
                    AddTimeOut(() =>
                    {
                        App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                        App.Main.EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                        // Ramps RunSpeed from 0 to 1 over 0.5 s and then fires the grab trigger.
                        DOTween.To(() => 0f, x =>
                            {
                                _characterAni.SetFloat("RunSpeed", x);
                            }, 1, 0.5f).SetEase(Ease.InOutQuad)
                            .OnComplete(() => { _characterAni.SetTrigger("伸手"); })
                            .SetLink(_characterAni.gameObject);
                        //跑步声
                        PlayLoopRunSound(false, true);
                        PlayRunSpeedUpSound();
                        // On the final round the catch coroutine replaces the normal
                        // advance-and-return, so the steps below are skipped.
                        if (_currentRoundCount == RoundCount)
                        {
                            AddCoroutine(GoCatch(item));
                            return;
                        }
                        
                        // Switches back to the looped run sound 2.228 s later.
                        AddTimeOut(() =>
                        {
                            PlayLoopRunSound(true, true);
                        }, 2.228f);
                        // Moves forward 2 units over 1.5 s after a 0.4 s delay. SlowDown later
                        // undoes exactly this distance.
                        _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime)
                            .SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
                        _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
                        {
                            // base.OnAnswerRight runs only after the character has moved back, so
                            // the next round starts from the original spot.
                            SlowDown(_chaseDistance, _backTime, () => { base.OnAnswerRight(item); });
                        }, 2, 1);
                    }, 0.5f);
                }
            ).SetLink(go);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
             // Only the animator trigger is added to the base wrong-answer handling.
             _characterAni.SetTrigger("答错");
        }

        
        /// <summary>
        /// After 0.9 s, blinks the breathing effect: 0.6 s on, 1 s off, a 1.6 s cycle that repeats
        /// for as long as the coroutine is kept running.
        /// </summary>
        private IEnumerator PlayBreatheEffect()
        {
            yield return Coro.Wait(0.9f);
            while (true)
            {
                App.Main.EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(0.6f);
                App.Main.EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(1f );
            }
        }
        
        /// <summary>
        /// Hides the fast-run effect, then ramps RunSpeed from 1 to 0 while moving left by dis over
        /// the same time. The action runs when the move completes, and the animator's link kills
        /// both tweens if its object is destroyed.
        /// </summary>
        private void SlowDown(float dis, float time, Action action)
        {
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            DOTween.To(() => 1f, x =>
                {
                    _characterAni.SetFloat("RunSpeed", x);
                }, 0, time).SetEase(Ease.InOutQuad)
                .SetLink(_characterAni.gameObject);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -dis, time)
                .SetEase(Ease.InOutQuad).OnComplete(() =>
                {
                    action?.Invoke();
                }).SetLink(_characterAni.gameObject);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            // These lookups must succeed before any handler runs, since nothing later checks them
            // for null.
            _enemyAnima = FindObjectInGame<Animator>("汉字@李白_互动_跑步");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _breatheEffect = FindObjectInGame("汉字@李白_互动_跑步/喘气特效");
            _enemyRunEffect = FindObjectInGame("汉字@李白_互动_跑步/走路特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }
        
        /// <summary>
        /// Timeline: 0 s, the background stops and the enemy moves 1 unit. 1 s, the enemy collapses
        /// and the camera moves to CameraEnd over 1 s. 1.5 s, brake. 2 s, a 3.1-unit dash. 3.1 s,
        /// trails hidden and celebration. 4.6 s, base.OnAnswerRight ends the round.
        /// </summary>
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f);
            }, 1, 1);
            // The 0.4 s delay plus 1 s tween overruns the 1 s wait below, so the enemy is still
            // moving when it is told to collapse.
            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right, 1).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_enemyAnima.gameObject);
            yield return Coro.Wait(1f);
            //敌方停止
            _enemyRunEffect.SetActive(false);
            _enemyAnima.SetTrigger("累趴");
            AddCoroutine(PlayBreatheEffect());
            PlayLoopRunSound(false, true);
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
            yield return Coro.Wait(0.5f);
            //多宝停止
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(0.5f);
            //向前冲刺
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1), _chaseTime * 0.6f).SetEase(Ease.Linear)
                .SetLink(_characterAni.gameObject);
            yield return Coro.Wait(_chaseTime * 0.6f + 0.2f);
            //停止拖尾
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            App.Main.EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
            //播放抓中成功动画
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // Turns the character toward a point 10 units along negative z from where it stands.
            _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0, 0, -10), 0.3f)
                .SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);
            base.OnAnswerRight(item);
        }
    }
}
