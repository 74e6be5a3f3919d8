/*
 * Runs a chase round in which the character runs after an enemy, one step per right answer.
 * FindGameObject caches the scene objects, and Load swaps in an override of the loaded run
 * controller. On each right answer an effect flies from the answered item to the character. The
 * character then speeds up, moves forward, and SlowDown brings it back before the base handler
 * runs. The final right answer runs GoCatch instead. It stops the background, tires the enemy out,
 * moves the camera and lets the character close in, and only then calls the base handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XAudio = XPI.Aud;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhengHe0402Block: HsGameBaseBlock
    {
        private readonly float _endEffectDelayTime = 0.7f;
        /// <summary>
        /// Distances are local units and times are seconds. In the final catch the character moves
        /// _catchDistance + 1 = 3.1 units.
        /// </summary>
        private readonly float _catchDistance = 2.1f;
        /// <summary>
        /// Each non-final round moves the character forward by this distance over _chaseTime (1.5
        /// s). SlowDown then moves it back by the same distance over _backTime (2 s), so it ends
        /// each round where it started.
        /// </summary>
        private readonly float _chaseDistance = 2f;
        private readonly float _chaseTime = 1.5f;
        private readonly float _backTime = 2f;
        
        private Animator _characterAni;

        private ZhuiZhu_ForestWidget _sceneWidget;

        public const string NAME = "HsZhengHe0402Block";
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
            // Only one shared pursue effect is used, and it is reused for every item.
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
            _characterAni = FindObjectInGame<Animator>("多宝_NOani_0");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            
            _sceneWidget = AddWidget<ZhuiZhu_ForestWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }

        protected override void InitItems(List<string> words)
        {
            // Places the parents of the first four item widgets before the base sets them up, so
            // there must be at least four Items.
            Items[0].transform.parent.localPosition = new Vector3(-200, 530, 0);
            Items[1].transform.parent.localPosition = new Vector3(0, 440, 0);
            Items[2].transform.parent.localPosition = new Vector3(75, 245, 0);
            Items[3].transform.parent.localPosition = new Vector3(0, 50, 0);
            base.InitItems(words);
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            // The controller is applied only if it loaded and the block was not destroyed during
            // the await. It is wrapped in a new AnimatorOverrideController before being assigned.
            if (await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/多宝跑步追逐.controller", Token) is {IsLoaded: true} res && !Destroyed)
            {
                var overrideController = new AnimatorOverrideController(res.Result);
                _characterAni.runtimeAnimatorController = overrideController;
            }
        }

        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound(true, true);
            // Puts the item effect at the screen position of _boomEffect, converted through the
            // scene camera. It relies on FindGameObject having already filled _boomEffect and
            // _sceneCamera.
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
            // The count goes up before the check further down, so the answer that brings it to
            // RoundCount takes the catch path.
            _currentRoundCount += 1;
            PlayPursueFlyTrailEffectSound();
            // Hiding and then showing restarts the feedback effect even if it is still playing.
            App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            var tran = _itemEffectTrans[0];
            var effect = tran.gameObject;
            // Switching it off and on restarts the fly effect's particles before each flight.
            effect.SetActive(false);
            effect.SetActive(true);
            // With From(), the tween starts at the item and ends at the effect's current spot,
            // which is the boom position set when the first item was set up. The speed-up starts
            // 0.5 s after it lands.
            tran.DOMove(item.transform.position, 1f).From().OnComplete(delegate
            {
                PlayPursueFlyFeedbackEffectSound();
                AddTimeOut(delegate
                {
                    App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                    App.Main.EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                    // Ramps RunSpeed from 0 to 1 over 0.5 s, then fires the animator trigger.
                    DOTween.To(() => 0f, x =>
                            {
                                _characterAni.SetFloat("RunSpeed", x);
                            }, 1f, 0.5f)
                                    .SetEase(Ease.InOutQuad).OnComplete(() =>
                                    {
                                        _characterAni.SetTrigger("伸手");
                                    }).SetLink(_characterAni.gameObject);
                    PlayLoopRunSound(false, true);
                    PlayRunSpeedUpSound();
                    // On the last round GoCatch takes over and calls base.OnAnswerRight itself, so
                    // this path must not also run SlowDown.
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                        return;
                    }
                    // Restarts the looping run sound 2.228 s after the speed-up sound.
                    AddTimeOut(() =>
                    {
                        PlayLoopRunSound(true, true);
                    }, 2.228f);
                    // Forward move starts after 0.4 s. DOBlendableLocalMoveBy adds to any other
                    // move tween still running instead of replacing it.
                    _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime)
                                 .SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
                    
                    // The callback given to OnSpeed runs SlowDown, and the completion of SlowDown
                    // is what finally calls base.OnAnswerRight for this item.
                    _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
                    {
                        SlowDown(_chaseDistance, _backTime, () => base.OnAnswerRight(item));
                    }, 2, 1);
                }, 0.5f);
            }).SetLink(effect);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }
        
        /// <summary>
        /// Shows the effect, waits 0.6 s, then cycles 0.5 s shown and 1 s hidden. There is no exit,
        /// so it runs until its coroutine is stopped.
        /// </summary>
        private IEnumerator PlayBreatheEffect()
        {
            App.Main.EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
            yield return Coro.Wait(0.6f);
            while(true)
            {
                App.Main.EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(0.5f);
                App.Main.EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(1);
            }
        }
        
        /// <summary>
        /// Hides the speed effect, ramps RunSpeed from 1 down to 0 over time, and moves the
        /// character back by dis. action runs when the move finishes.
        /// </summary>
        private void SlowDown(float dis, float time, Action action)
        {
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            DOTween.To(() => 1f, x =>
                    {
                        _characterAni.SetFloat("RunSpeed", x);
                    }, 0, time)
                    .SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
           
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -dis, time).SetEase(Ease.InOutQuad).OnComplete(() =>
            {
                action?.Invoke();
            }).SetLink(_characterAni.gameObject);
        }

        /// <summary>
        /// Timeline: at 0 s the enemy starts a 1-unit move, delayed 0.4 s. At 1 s the enemy is
        /// triggered, the breathing starts and the camera moves to CameraEnd over 1 s. The brake
        /// comes at 1.5 s and the 3.1-unit move over 0.9 s at 2 s. The happy turn comes at 3.1 s
        /// and base.OnAnswerRight at 4.6 s.
        /// </summary>
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f);
            }, 1, 1);
            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right, 1f)
                       .SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_enemyAnima.gameObject);
            // The enemy's run effect is switched off directly, not through EffectManager.
            _enemyRunEffect.SetActive(false);
            yield return Coro.Wait(1f);
            _enemyAnima.SetTrigger("累趴");
            AddCoroutine(PlayBreatheEffect());
            PlayLoopRunSound(false, true);
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject);
            
            yield return Coro.Wait(0.5f);

            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            
            yield return Coro.Wait(0.5f);
            // The move lasts 0.9 s, and the wait after it adds 0.2 s so the move is finished
            // before the effects are hidden.
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1), _chaseTime * 0.6f)
                         .SetEase(Ease.Linear).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(_chaseTime * 0.6f + 0.2f);
            
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            App.Main.EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
            
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // Turns the character over 0.3 s to look at a point 10 units along world -Z.
            _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0, 0, -10), 0.3f).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);
            base.OnAnswerRight(item);
        }
        
        #region override

        protected override void FindGameObject()
        {
            base.FindGameObject();
            // The Run trigger is set as soon as the enemy is found, so the enemy is running from
            // the start of the round.
            _enemyAnima = FindObjectInGame<Animator>("汉字@长颈鹿_互动_待机");
            _enemyAnima.SetTrigger("Run");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _breatheEffect = FindObjectInGame("汉字@长颈鹿_互动_待机/喘气特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _enemyRunEffect = FindObjectInGame("汉字@长颈鹿_互动_待机/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }

        #endregion
    }
}
