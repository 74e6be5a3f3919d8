/*
 * Runs a chase round in which each right answer flies a single item effect from the chosen item
 * back to the character, speeds the character up and then eases it back, until the last right
 * answer starts a scripted catch. InitData grabs the character animator and FindGameObject
 * resolves the enemy, camera, end point and effect objects. InitGameData starts the scrolling
 * background, and Load puts the loaded controller on the character. OnAnswerRight chains DOTween
 * callbacks and timeouts, then either calls base.OnAnswerRight itself after SlowDown or hands off
 * to the GoCatch coroutine, which calls it at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using Cysharp.Threading.Tasks.CompilerServices;
using DG.Tweening;
using Hotfix;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiuBei0502Block : HsGameBaseBlock
    {
        public const string NAME = "HsLiuBei0502Block";
    
        private Animator _characterAni;
        private Animator _enemyAnima;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
    
        private GameObject _breatheEffect;
        private GameObject _normalRunEffect;
        private GameObject _enemyRunEffect;
        private GameObject _fastRunEffect;
        private GameObject _boomEffect;

        private ZhuiZhu_PeachForestWidget _sceneWidget;
    
        /// <summary>
        /// Added to 1 for the final dash in GoCatch, so the character moves 3 + 1 = 4 units right.
        /// </summary>
        private readonly float _catchDistance = 3;
        /// <summary>
        /// Forward move on each non-final right answer; SlowDown later moves the character back by
        /// the same amount, so its net position is unchanged between rounds.
        /// </summary>
        private readonly float _chaseDistance = 2;
        /// <summary>
        /// Forward move duration on non-final rounds; GoCatch uses 60% of it, 0.9 seconds, for the
        /// final dash.
        /// </summary>
        private readonly float _chaseTime = 1.5f;
        /// <summary>
        /// Duration SlowDown uses both to move back and to ramp RunSpeed from 1 to 0.
        /// </summary>
        private readonly float _backTime = 2f;

        private readonly float _breatheTime1f;
        
        protected override void InitData()
        {
            base.InitData();
            
            // Only one item effect is loaded; OnFirstInitItem and OnAnswerRight both work on index
            // 0.
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
            _characterAni = this.FindObjectInGame<Animator>("多宝_NOani_0");
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _enemyAnima = this.FindObjectInGame<Animator>("卯兔_NOani_0");
            // The enemy starts running as soon as it is found; GoCatch later switches it to the
            // "累趴" trigger.
            _enemyAnima.SetTrigger("Run");
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEnd");
            
            _breatheEffect = FindObjectInGame("卯兔_NOani_0/喘气特效");
            _enemyRunEffect = FindObjectInGame("卯兔_NOani_0/走路特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            
            _sceneWidget = AddWidget<ZhuiZhu_PeachForestWidget>(_sceneObj.transform);
            // Starts the background scroll that OnAnswerRight and GoCatch later drive through
            // backgroundAutoMoveCtrl.
            _sceneWidget.InitBackgroundAutoMove();
        }

        protected override void InitItems(List<string> words)
        {
            // Positions are set on each item's parent before base.InitItems runs, and indices 0 to
            // 3 are used, so Items must hold at least four entries.
            Items[0].transform.parent.localPosition = new Vector3(-200, 530, 0);
            Items[1].transform.parent.localPosition = new Vector3(0, 440, 0);
            Items[2].transform.parent.localPosition = new Vector3(75, 245, 0);
            Items[3].transform.parent.localPosition = new Vector3(0, 50, 0);

            base.InitItems(words);
        }

        protected override async UniTask Load()
        {
            // Cancellation of the base load is swallowed so the controller load still runs; the
            // result is applied only if it loaded and the block was not destroyed meanwhile.
            await base.Load().SuppressCancellationThrow();
            var go = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/多宝跑步追逐.controller", Token).ToUniTask();
            if( go.IsLoaded && !Destroyed)
            {
                var over = new AnimatorOverrideController(go.Result);
                _characterAni.runtimeAnimatorController = over;
            }
        }

        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound(true, true);
            // OnSetPos maps the 3D boom effect position through the scene camera, so the item
            // effect rests where the character's feedback effect appears.
            _itemEffectTrans[0].position = OnSetPos(_boomEffect.transform.position, _sceneCamera);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight( HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            _currentRoundCount++;
            
            PlayPursueFlyTrailEffectSound();
            
            // Hide then show resets the boom effect holders before displaying them again for this
            // answer.
            App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            
            var itemEffectTran = _itemEffectTrans[0];
            
            var go = itemEffectTran.gameObject;
            // Toggling inactive then active re-runs the object's OnEnable behaviour before the
            // flight tween starts.
            go.SetActive(false);
            go.SetActive(true);

            // From() makes the effect fly from the clicked item to its resting spot over 1 second;
            // SetLink kills the tween if that object is destroyed.
            itemEffectTran.DOMove(item.transform.position, 1f).From().OnComplete(() =>
            {
                PlayPursueFlyFeedbackEffectSound();
                // Half a second after the effect lands the character speeds up: RunSpeed ramps
                // from 0 to 1 over 0.5 seconds, then the "伸手" trigger fires.
                AddTimeOut(() =>
                {
                    App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                    App.Main.EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                    DOTween.To(() => 0f, x =>
                    {
                        _characterAni.SetFloat("RunSpeed", x);
                        
                    }, 1, 0.5f).SetEase(Ease.InOutQuad).OnComplete(() =>
                    {
                        _characterAni.SetTrigger("伸手");
                    }).SetLink(_characterAni.gameObject);

                    PlayLoopRunSound(false, true);
                    PlayRunSpeedUpSound();
                    // On the last round GoCatch finishes the round; otherwise the character surges
                    // forward and the base handler runs only after SlowDown has moved it back.
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                    }
                    else
                    {
                        // The loop run sound, stopped just above, resumes after 2.228 seconds.
                        AddTimeOut(()=> PlayLoopRunSound(true, true), 2.228f);
                        // Moves 2 units over 1.5 seconds after a 0.4 second delay, ending about
                        // 1.9 seconds in; a blendable move combines with the SlowDown move instead
                        // of replacing it.
                        _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
                        // SlowDown, and through it base.OnAnswerRight, runs from the background
                        // controller's callback.
                        _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
                        {
                            SlowDown(_chaseDistance, _backTime, () =>
                            {
                                base.OnAnswerRight(item);
                            });
                        },2,1);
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
        /// Loops until the coroutine is stopped: after a 0.9 second start delay the breathe effect
        /// shows for 0.6 seconds and hides for 1 second, a 1.6 second cycle.
        /// </summary>
        private IEnumerator PlayBreatheEffect()
        {
            yield return Coro.Wait(0.9f);
            while (true)
            {
                App.Main.EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(0.6f);
                App.Main.EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(1);
            }
        }

        /// <summary>
        /// Reverses the speed-up by ramping RunSpeed from 1 to 0 and moving the character left by
        /// dis over the same time, invoking action when the move ends; from OnAnswerRight that is 2
        /// units over 2 seconds.
        /// </summary>
        private void SlowDown(float dis, float time, Action action)
        {
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            DOTween.To(() => 1f, x =>
            {
                _characterAni.SetFloat("RunSpeed", x);
                    
            }, 0f, time).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -dis, time).SetEase(Ease.InOutQuad).OnComplete(()=> action?.Invoke()).SetLink(_characterAni.gameObject);
        }

        /// <summary>
        /// Final-round sequence paced by fixed waits: the enemy runs 2 units ahead and drops, the
        /// camera moves to CameraEnd, the character brakes, dashes 4 units, turns and celebrates.
        /// The waits add up to 1 + 0.5 + 0.5 + 1.1 + 1.5 = 4.6 seconds before base.OnAnswerRight
        /// runs.
        /// </summary>
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f);
            }, 1, 1);
            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right * 2, 1f).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_enemyAnima.gameObject);
            _enemyRunEffect.SetActive(false);
            yield return Coro.Wait(1);
            _enemyAnima.SetTrigger("累趴");
            // PlayBreatheEffect never ends on its own, so it is started as a separate coroutine
            // rather than yielded here.
            AddCoroutine(PlayBreatheEffect());
            
            PlayLoopRunSound(false, true);

            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f, RotateMode.Fast).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject);
            yield return Coro.Wait(0.5f);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(0.5f);
            
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1), _chaseTime * 0.6f).SetEase(Ease.Linear).SetLink(_characterAni.gameObject);
            
            // Waits for the 0.9 second dash plus 0.2 seconds before hiding the run effects.
            yield return Coro.Wait(_chaseTime * 0.6f + 0.2f);
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            App.Main.EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // Looks at a point 10 units along world -Z from the character, turning it to face that
            // way over 0.3 seconds.
            _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0,0,-10), 0.3f).SetLink(_characterAni.gameObject);

            yield return Coro.Wait(1.5f);

            base.OnAnswerRight(item);
        }
    }
}
