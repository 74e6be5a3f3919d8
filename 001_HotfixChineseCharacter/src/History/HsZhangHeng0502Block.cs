/*
 * Runs a chase round in which each correct answer launches an item effect toward the runner and
 * briefly speeds up both the runner and the scrolling background. On ordinary rounds the runner
 * surges forward by _chaseDistance and then eases back by the same amount, so it ends each round
 * where it started before the base answer handler runs. On the round where _currentRoundCount
 * reaches RoundCount, the GoCatch coroutine runs instead and plays a scripted capture before
 * calling the base handler. Load replaces the runner's animator controller with an override of a
 * separately loaded controller, so the "RunSpeed" parameter and the triggers used here come from
 * that asset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhangHeng0502Block : HsGameBaseBlock
    {
        private Animator _characterAni;
        /// <summary>
        /// Used only in GoCatch as (_catchDistance + 1), so the final dash covers 3.3 local units.
        /// </summary>
        private readonly float _catchDistance = 2.3f;
        /// <summary>
        /// Forward surge per ordinary round, undone by SlowDown with the same distance, so the net
        /// displacement per round is zero.
        /// </summary>
        private readonly float _chaseDistance = 1.8f;
        private readonly float _chaseTime = 1.5f;
        /// <summary>
        /// Duration of the return move and of the RunSpeed ramp down in SlowDown; it is longer than
        /// _chaseTime, so the runner drifts back more slowly than it surged.
        /// </summary>
        private readonly float _backTime = 2;
        private readonly float _moveMore = 0.8f;
        private ZhuiZhu_Street2Widget _sceneWidget;
        public const string NAME = nameof(HsZhangHeng0502Block);

        #region Object find

        private Animator _enemyAnima;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private GameObject _breatheEffect;
        private GameObject _normalRunEffect, _enemyRunEffect, _fastRunEffect, _boomEffect;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _enemyAnima = FindObjectInGame<Animator>("箕水豹_NOani_0");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _breatheEffect = FindObjectInGame("箕水豹_NOani_0/喘气特效");
            _enemyRunEffect = FindObjectInGame("箕水豹_NOani_0/走路特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }

        #endregion

        #region Init

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
            // The runner's Animator is looked up here because Load later assigns its controller.
            _characterAni = FindObjectInGame<Animator>("多宝_NOani_0");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhuiZhu_Street2Widget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }

        protected override void InitItems(List<string> words)
        {
            // Lays out four item anchors before the base setup runs, so Items must contain at
            // least four entries.
            Items[0].transform.parent.localPosition = new Vector3(-200, 530, 0);
            Items[1].transform.parent.localPosition = new Vector3(0, 440, 0);
            Items[2].transform.parent.localPosition = new Vector3(75, 245, 0);
            Items[3].transform.parent.localPosition = new Vector3(0, 50, 0);
            base.InitItems(words);
        }

        protected override async UniTask Load()
        {
            // Suppressing the cancellation exception lets the method continue to the Destroyed
            // check instead of throwing.
            await base.Load().SuppressCancellationThrow();
            var path = "historystory.seg/animator/多宝跑步追逐.controller";
            var result = await AppCore.Res.LoadAsync<RuntimeAnimatorController>(path, Token);
            // Skips the controller swap if the asset failed to load or the block was torn down
            // during the await.
            if (result.IsLoaded && !Destroyed)
            {
                var ctrl = new AnimatorOverrideController(result.Result);
                _characterAni.runtimeAnimatorController = ctrl;
            }
        }

        #endregion

        #region Logic

        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound(true, true);
            _enemyAnima.SetTrigger("Run");
            // Parks the flying effect at the boost effect's position, mapped through OnSetPos with
            // the scene camera; the From() tween in OnAnswerRight flies toward this stored spot.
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
            // The counter is raised before any animation, so the check below sees the new value;
            // with RoundCount 4, the fourth correct answer makes it 4 and takes the catch branch.
            _currentRoundCount++;
            PlayPursueFlyTrailEffectSound();
            // Hiding and then showing restarts the boost effect from its start rather than leaving
            // it mid-play.
            App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            Transform targetTrans = _itemEffectTrans[0];
            GameObject targetObj = targetTrans.gameObject;
            // Toggling active restarts whatever plays on the effect object.
            targetObj.SetActive(false);
            targetObj.SetActive(true);
            // From() swaps the ends, so the effect moves from the answer item to its parked
            // position over 1 second.
            targetTrans.DOMove(item.transform.position, 1)
                .From()
                .SetLink(targetObj)
                .OnComplete(() =>
                {
                    PlayPursueFlyFeedbackEffectSound();
                    AddTimeOut(() =>
                    {
                        App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                        App.Main.EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                        // Ramps RunSpeed from 0 to 1 over 0.5 s, then fires the hand-reach trigger
                        // once the ramp completes.
                        DOTween.To(() => 0f, x => { _characterAni.SetFloat("RunSpeed", x); }, 1f, .5f)
                            .SetEase(Ease.InOutQuad).OnComplete(() => { _characterAni.SetTrigger("伸手"); })
                            .SetLink(_characterAni.gameObject);
                        PlayLoopRunSound(false, true);
                        PlayRunSpeedUpSound();

                        if (_currentRoundCount == RoundCount)
                        {
                            // The final round ends here; GoCatch takes over and makes its own base
                            // call, so no surge or SlowDown is started.
                            AddCoroutine(GoCatch(item));

                            return;
                        }

                        AddTimeOut(() => { PlayLoopRunSound(true, true); }, 2.228f);
                        // Blendable, relative move: after a 0.4 s delay the runner gains 1.8 units
                        // over 1.5 s, combined with any other running move tweens.
                        _characterAni.transform
                            .DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime, false)
                            .SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
                        // When the background speed-up calls back, SlowDown pulls the runner back
                        // 1.8 units over 2 s, and only then does the base answer handler run.
                        _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
                        {
                            SlowDown(_chaseDistance, _backTime, () => { OnAnswerRightCallBack(item); });
                        }, 2f, 1f);
                    }, .5f);
                });
        }

        /// <summary>
        /// Gives the deferred callbacks a way to reach the base OnAnswerRight without re-entering
        /// this override.
        /// </summary>
        private void OnAnswerRightCallBack(HsGameItemBaseWidget item)
        {
            base.OnAnswerRight(item);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }

        /// <summary>
        /// Loops until the coroutine is stopped: after a 0.9 s lead-in, the breath effect shows for
        /// 0.6 s and hides for 1 s, a 1.6 s cycle.
        /// </summary>
        private IEnumerator PlayBreatheEffect() //喘气协程
        {
            yield return Coro.Wait(0.9f);
            while (true)
            {
                App.Main.EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(0.6f);
                App.Main.EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(1f);
            }
        }

        /// <summary>
        /// The speed ramp and the move share the duration and easing, so they end together; only
        /// the move's completion invokes the action.
        /// </summary>
        private void SlowDown(float dis, float time, Action action)
        {
            //减速效果
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            DOTween.To(() => 1f, x => { _characterAni.SetFloat("RunSpeed", x); }, 0f, time)
                .SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -dis, time, false).SetEase(Ease.InOutQuad)
                .OnComplete(() => { action?.Invoke(); }).SetLink(_characterAni.gameObject);
        }

        #endregion

        #region #捕捉过程

        /// <summary>
        /// Timeline: at 0 s the background is told to stop and the enemy slides 1 unit; at 1 s the
        /// enemy collapses and the camera moves to the end point over 1 s; at 1.5 s the runner
        /// brakes; at 2 s it dashes 3.3 units over 0.9 s; at 3.1 s it turns and celebrates; at 4.6
        /// s the base answer handler runs.
        /// </summary>
        public IEnumerator GoCatch(HsGameItemBaseWidget item) //捕捉过程
        {
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() => { _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f); }, 1, 1f);
            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right, 1f, false).SetDelay(0.4f).SetEase(Ease.InOutQuad)
                .SetLink(_enemyAnima.gameObject);
            // The enemy's run effect is switched off directly, while the runner's effects are
            // hidden through EffectManager later.
            _enemyRunEffect.SetActive(false);
            yield return Coro.Wait(1f);
            _enemyAnima.SetTrigger("累趴");
            AddCoroutine(PlayBreatheEffect());
            PlayLoopRunSound(false, true);
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
            yield return Coro.Wait(.5f);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(.5f);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1), _chaseTime * 0.6f, false)
                .SetEase(Ease.Linear).SetLink(_characterAni.gameObject);
            // Waits for the 0.9 s dash plus 0.2 s of slack before stopping the run effects.
            yield return Coro.Wait(_chaseTime * 0.6f + 0.2f);
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            App.Main.EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // Turns the runner toward a point 10 units along negative Z from itself over 0.3 s.
            _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0, 0, -10), 0.3f).
                SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);
            base.OnAnswerRight(item);
        }

        #endregion
    }
}
