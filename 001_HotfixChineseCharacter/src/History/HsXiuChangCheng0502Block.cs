/*
 * Runs a chase mini-game round: each right answer flies a reward effect from the chosen item to
 * the character, speeds up its run and the scrolling background, and then eases it back before the
 * next round starts. FindGameObject, InitData, InitGameData and Load gather the scene objects,
 * effects, desert widget and a loaded animator controller that the answer handlers later drive. On
 * the last round, GoCatch replaces the chase-and-return with a staged ending: the background
 * stops, the enemy collapses, the camera moves and the character brakes, dashes and celebrates
 * before the base answer handling runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXiuChangCheng0502Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsXiuChangCheng0502Block);
        private Animator _characterAni;
        /// <summary>
        /// Used only in GoCatch, where the final dash covers _catchDistance + 1 = 3.3 units.
        /// </summary>
        private readonly float _catchDistance = 2.3f;
        /// <summary>
        /// On a non-final right answer the character moves 1.8 units right over _chaseTime and then
        /// the same 1.8 units back over _backTime, so its position is unchanged between rounds.
        /// </summary>
        private readonly float _chaseDistance = 1.8f;
        private readonly float _chaseTime = 1.5f;
        private readonly float _backTime = 1.5f;
        private readonly float _moveMore = 0.8f;
        private readonly float _endEffectDelayTime = 0.7f;

        private ZhuiZhu_DesertWidget _sceneWidget;
        private Animator _enemyAnima;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private GameObject _breatheEffect;
        private GameObject _normalRunEffect;
        private GameObject _enemyRunEffect;
        private GameObject _fastRunEffect;
        private GameObject _boomEffect;
        
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _enemyAnima = FindObjectInGame<Animator>("奎木狼_NOani_0");
            // The enemy is put into its run state as soon as it is found, before any answer.
            _enemyAnima.SetTrigger("Run");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _breatheEffect = FindObjectInGame("奎木狼_NOani_0/喘气特效");
            _enemyRunEffect = FindObjectInGame("奎木狼_NOani_0/走路特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }

        protected override void InitData()
        {
            base.InitData();
            // Only one effect instance is requested, and every answer reuses _itemEffectTrans[0].
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
            _characterAni = FindObjectInGame<Animator>("多宝_NOani_0");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhuiZhu_DesertWidget>(_sceneObj.transform);
            // Starts the background scrolling that OnAnswerRight and GoCatch later speed up and
            // stop through backgroundAutoMoveCtrl.
            _sceneWidget.InitBackgroundAutoMove();
        }

        protected override void InitItems(List<string> words)
        {
            // Positions are set on the item parents before base.InitItems runs, and this indexing
            // assumes at least four items.
            Items[0].transform.parent.localPosition = new Vector3(-200, 530, 0);
            Items[1].transform.parent.localPosition = new Vector3(0, 440, 0);
            Items[2].transform.parent.localPosition = new Vector3(75, 245, 0);
            Items[3].transform.parent.localPosition = new Vector3(0, 50, 0);
            base.InitItems(words);
        }
        

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/多宝跑步追逐.controller", Token);
            // The block may be destroyed while the controller loads, so nothing is assigned to
            // _characterAni afterwards in that case.
            if (Destroyed)
            {
                return;
            }

            if (res.IsLoaded)
            {
                // If the load does not succeed, the character keeps whatever controller it already
                // had.
                var newController = new AnimatorOverrideController(res.Result);
                _characterAni.runtimeAnimatorController = newController;
            }
        }

        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound(true, true);
            // Parks the reward effect at the boom effect's position mapped through the scene
            // camera; OnAnswerRight tweens it From the item, so it always lands back here.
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
            // The round is counted before the animations, so the later check against RoundCount
            // sees the already incremented value.
            _currentRoundCount++;
            PlayPursueFlyTrailEffectSound();
            // Hiding and then showing restarts the boom effect; toggling the effect object off and
            // on below restarts it the same way.
            App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            Transform effectTrans = _itemEffectTrans[0];
            var go = effectTrans.gameObject;
            go.SetActive(false);
            go.SetActive(true);

            // With From(), the effect jumps to the item's position and flies back over 1 s to
            // where it was parked.
            effectTrans.DOMove(item.transform.position, 1).From().OnComplete(() =>
            {
                PlayPursueFlyFeedbackEffectSound();
                AddTimeOut(() =>
                {
                    App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                    App.Main.EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                    // RunSpeed rises from 0 to 1 over 0.5 s before the trigger fires; SetLink ties
                    // the tween to the character so it is killed if the character is destroyed.
                    DOTween.To(() => 0f, x => { _characterAni.SetFloat("RunSpeed", x); }, 1f, 0.5f).SetEase(Ease.InOutQuad).OnComplete(() =>
                    {
                        _characterAni.SetTrigger("伸手");
                    }).SetLink(_characterAni.gameObject);
                    PlayLoopRunSound(false, true);
                    PlayRunSpeedUpSound();

                    // Only the last round switches to the catch sequence; every other round does a
                    // chase-and-return.
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                    }
                    else
                    {
                        AddTimeOut(() =>
                        {
                            PlayLoopRunSound(true, true);
                        }, 2.228f);
                        // The forward move starts 0.4 s after the speed-up and lasts _chaseTime.
                        _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);

                        // When the background speed change reports back, SlowDown returns the
                        // character, and base.OnAnswerRight is called only after that return, so
                        // the next round starts from the original spot.
                        _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
                        {
                            SlowDown(_chaseDistance, _backTime, () =>
                            {
                                base.OnAnswerRight(item);
                            });
                        }, 2f, 1f);
                    }
                }, 0.5f);
            }).SetLink(go);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }

        /// <summary>
        /// Waits 0.9 s, then shows the breathe effect for 0.6 s and hides it for 1 s, repeating
        /// every 1.6 s with no exit condition.
        /// </summary>
        IEnumerator PlayBreatheEffect()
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
        /// Reverses the speed-up: hides the fast-run effect, eases RunSpeed from 1 to 0 and moves
        /// the character dis units left over time, then invokes action when the move completes.
        /// </summary>
        void SlowDown(float dis, float time, Action action)
        {
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            DOTween.To(() => 1f, x => { _characterAni.SetFloat("RunSpeed", x); }, 0f, time).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -dis, time).SetEase(Ease.InOutQuad).OnComplete(() =>
            {
                action?.Invoke();
            }).SetLink(_characterAni.gameObject);
        }

        /// <summary>
        /// Final-round sequence; the waits add up to about 4.6 s before base.OnAnswerRight runs for
        /// the last item.
        /// </summary>
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            // The background speeds up once more and, when that completes, stops over 0.2 s.
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() => { _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f); }, 1f, 1f);
            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right, 1f).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_enemyAnima.gameObject);
            _enemyRunEffect.SetActive(false);

            yield return Coro.Wait(1f);

            _enemyAnima.SetTrigger("累趴");
            AddCoroutine(PlayBreatheEffect());
            PlayLoopRunSound(false, true);

            // The camera rotates and moves to the end point over 1 s while the following steps
            // run.
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);

            yield return Coro.Wait(0.5f);

            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(0.5f);
            // The dash covers 3.3 units in _chaseTime * 0.6 = 0.9 s, and the wait below adds 0.2 s
            // so the move finishes first.
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1), _chaseTime * 0.6f).SetEase(Ease.Linear).SetLink(_characterAni.gameObject);
            
            yield return Coro.Wait(_chaseTime * 0.6f + 0.2f);

            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            App.Main.EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
            
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // Turns the character over 0.3 s to face a point 10 units along negative z from
            // itself.
            _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0, 0, -10), 0.3f).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);

            base.OnAnswerRight(item);
        }
    }
}
