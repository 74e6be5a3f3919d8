/*
 * Runs a round-based pursuit stage in which the runner on _characterAni speeds up after each right
 * answer while the background scrolls. Setup halves the scroll speed, places the four answer
 * items, loads the running controller, and finds the camera, the second animator and the effects
 * that later steps use. A right answer flies the item effect back to its parked spot. Before the
 * last round this leads to a surge and a SlowDown that return the runner to its start before the
 * next round. On the last round it leads to the GoCatch coroutine, which stops the background,
 * moves the camera and ends the stage.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using App.Main;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;



namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 多宝与老马赛跑
    /// 瞄准箭头
    /// </summary>
    public class HsBoLe0503Block : HsGameBaseBlock
    {
        /// <summary>
        /// Sets the last-round run in GoCatch, which moves this plus one, so 4 units.
        /// </summary>
        private readonly float _catchDistance = 3f;
        /// <summary>
        /// Each non-final right answer moves the runner this far right, and SlowDown moves it the
        /// same distance back, so its net offset per round is zero.
        /// </summary>
        private readonly float _chaseDistance = 2f;
        /// <summary>
        /// Duration of the surge move; GoCatch uses 0.6 of it, so its final run lasts 0.9 s.
        /// </summary>
        private readonly float _chaseTime = 1.5f;
        /// <summary>
        /// Duration of SlowDown after a surge, shared by the RunSpeed fade and the move back.
        /// </summary>
        private readonly float _backTime = 2f;
        public const string NAME = "HsBoLe0503Block";
        private Animator _characterAni;
        private ZhanGuoChunQiu_Prairie1Widget _sceneWidget;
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
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
            // This animator gets its controller swapped in Load and is driven by every answer
            // handler.
            _characterAni = FindObjectInGame<Animator>("多宝_NOani_0");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhanGuoChunQiu_Prairie1Widget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
            // Each background item's base speed is halved, and UpdateMoveSpeed is called right
            // after the change.
            foreach (var t in _sceneWidget.backgroundAutoMoveCtrl.BgItems)
            {
                t.OriSpeed *= 0.5f;
                t.UpdateMoveSpeed();
            }
        }

        protected override void InitItems(List<string> words)
        {
            // The four parents are set before base.InitItems runs, so the slots already sit at
            // fixed local positions stepping down from y 530 to y 50.
            Items[0].transform.parent.localPosition = new Vector3(-250f, 530f, 0);
            Items[1].transform.parent.localPosition = new Vector3(-50f, 440, 0);
            Items[2].transform.parent.localPosition = new Vector3(25f, 245f, 0);
            Items[3].transform.parent.localPosition = new Vector3(-50f, 50f, 0);
            base.InitItems(words);
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>(
                "historystory.seg/animator/多宝跑步追逐.controller",
              Token, ReleasePolicy.App); // 2025-08-12 修改，不能随便释放，会造成Playable graph has been destroyed
            // Stops if the load failed or the block was destroyed during the await, so no
            // controller is assigned after teardown.
            if (!res.IsLoaded || Destroyed)
            {
                return;
            }

            // The loaded controller is wrapped in a new AnimatorOverrideController instead of
            // being assigned directly.
            var aniCtrl = new AnimatorOverrideController(res.Result);
            _characterAni.runtimeAnimatorController = aniCtrl;
        }

        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound();
            // Needs _boomEffect and _sceneCamera from FindGameObject; the effect is parked at the
            // point OnSetPos derives from the feedback effect, which is where the fly tween in
            // OnAnswerRight ends.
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
            _currentRoundCount++;
            PlayPursueFlyTrailEffectSound();
            // 特效回调 等所有动作播完再播完所有特效，反馈特效因为有奖励动画的阻挡，所以稍微延后播放
            EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            var effectTf = _itemEffectTrans[0];
            var effectGo = effectTf.gameObject;
            // Deactivating and reactivating resets the effect object before its fly tween starts.
            effectGo.SetActive(false);
            effectGo.SetActive(true);
            var rightWordPos = item.transform.position; // 这里的 position是正确选项Widget中 rect的position此时做计算的选项位置
            // With From() the effect starts at the right item and flies for 1 s back to its parked
            // spot; everything after waits on this completion.
            _ = effectTf.DOMove(rightWordPos, 1f).From().OnComplete(() =>
            {
                PlayPursueFlyFeedbackEffectSound();
                // A further 0.5 s passes after the effect lands before the runner speeds up.
                AddTimeOut(() =>
                {
                    EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                    EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                    // RunSpeed ramps from 0 to 1 over 0.5 s, and the 伸手 trigger fires only when
                    // the ramp ends.
                    DOTween.To(() => 0f, x => { _characterAni.SetFloat("RunSpeed", x); }, 1f, 0.5f).SetEase(Ease.InOutQuad)
                        .OnComplete(() =>
                        {
                            _characterAni.SetTrigger("伸手");
                        }).SetLink(_characterAni.gameObject);
                    PlayLoopRunSound(false);
                    PlayRunSpeedUpSound();
                    // Checked after the increment above, so it holds on the answer that finishes
                    // the last round; with RoundCount 3, that is the third right answer.
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                    }
                    else
                    {
                        // The loop run sound resumes 2.228 s later, after the speed-up sound.
                        AddTimeOut(() =>
                        {
                            PlayLoopRunSound();
                        }, 2.228f);
                        // Surge of 2 units right over 1.5 s after a 0.4 s delay; the blendable
                        // move adds to other moves on the same transform instead of overriding
                        // them.
                        _ = _characterAni.transform
                            .DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime).SetDelay(0.4f)
                            .SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
                        // The callback given to OnSpeed runs SlowDown, whose completion calls
                        // base.OnAnswerRight, so the next round starts only after the runner is
                        // back at its start.
                        _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
                        {
                            SlowDown(_chaseDistance, _backTime, () =>
                            {
                                // 播放下一题
                                base.OnAnswerRight(item);
                            });
                        }, 2f);
                    }
                }, 0.5f);
            }).SetLink(effectGo);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }

        private IEnumerator PlayBreatheEffect()
        {
            // Waits 0.9 s, then loops without end: shown for 0.6 s and hidden for 1 s, a 1.6 s
            // cycle.
            yield return Coro.Wait(0.9f);
            while (true)
            {
                EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(0.6f);
                EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(1f);
            }
        }

        /// <summary>
        /// Undoes a surge by fading RunSpeed from 1 to 0 and moving left by dis over the same time,
        /// then calls action; a null action is skipped.
        /// </summary>
        private void SlowDown(float dis, float time, System.Action action)
        {
            EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            DOTween.To(() => 1f, x => { _characterAni.SetFloat("RunSpeed", x); }, 0f, time).SetEase(Ease.InOutQuad)
                .SetLink(_characterAni.gameObject);
            _ = _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -dis, time).SetEase(Ease.InOutQuad)
                .OnComplete(() => { action?.Invoke(); }).SetLink(_characterAni.gameObject);
        }

        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            // The background speeds up, and its OnSpeed callback stops it over 0.2 s.
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f);
            });
            // The second animator pulls 2 units ahead while its run effect is turned off.
            _ = _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right * 2f, 1f).SetDelay(0.4f).SetEase(Ease.InOutQuad)
              .SetLink(_enemyAnima.gameObject);
            _enemyRunEffect.SetActive(false);
            yield return Coro.Wait(1f);
            _enemyAnima.SetTrigger("累趴");
            AddCoroutine(PlayBreatheEffect());
            PlayLoopRunSound(false);
            // The camera turns and moves to CameraEnd over 1 s, running alongside the steps that
            // follow.
            _ = _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetLink(_sceneCamera.gameObject);
            _ = _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject);
            yield return Coro.Wait(0.5f);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(0.5f);
            // Final run of 3 + 1 = 4 units in 1.5 × 0.6 = 0.9 s, at linear ease.
            _ = _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right *
                                                               (_catchDistance + 1f), _chaseTime * 0.6f).SetEase(Ease.Linear)
              .SetLink(_characterAni.gameObject);
            // Waits 0.9 + 0.2 = 1.1 s so the run has ended before the effects are hidden.
            yield return Coro.Wait(_chaseTime * 0.6f + 0.2f);
            EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // Turns the runner toward a point 10 units along -z from its own position.
            _ = _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0f, 0f, -10f), 0.3f)
              .SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);
            // The base handler runs after about 1 + 0.5 + 0.5 + 1.1 + 1.5 = 4.6 s of waits.
            base.OnAnswerRight(item);
        }
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _enemyAnima = FindObjectInGame<Animator>("午马_NOani_0");
            // The second animator starts running as soon as it is found, before any answer.
            _enemyAnima.SetTrigger("Run");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            // These effects are children of the two animators; OnFirstInitItem and the answer
            // handlers read these fields, so this lookup has to run first.
            _breatheEffect = FindObjectInGame("午马_NOani_0/喘气特效");
            _enemyRunEffect = FindObjectInGame("午马_NOani_0/走路特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }
    }
}
