/*
 * Runs a chase round. Each right answer flies an effect from the chosen item to the runner and
 * briefly speeds up the runner and the forest background. The runner then slows back to its start
 * before the base class moves on. On the last right answer GoCatch takes over instead: it stops
 * the background, puts the pursued character into a tired pose with a looping breathing effect,
 * swings the camera to a fixed end point and closes the gap. Load swaps the runner's animator
 * controller, and the runner itself is found in InitData.
 */
using System;
using System.Collections;
using App.Main;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhuGeLiang0502Block : HsGameBaseBlock
    {
        public const string NAME = "HsZhuGeLiang0502Block";

        private readonly float _catchDistance = 2.1f;
        private readonly float _chaseDistance = 2f;

        private readonly float _chaseTime = 1.5f;
        private readonly float _backTime = 2f;
        private Animator _characterAni;
        private ZhuiZhu_ForestWidget _sceneWidget;

        private Animator _enemyAnima;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        
        private GameObject _breatheEffect;
        private GameObject _normalRunEffect;
        private GameObject _fastRunEffect;
        private GameObject _boomEffect;

        protected override void InitData()
        {
            base.InitData();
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

        protected override void InitItems(System.Collections.Generic.List<string> words)
        {
            // Each item's parent gets a fixed local position before base.InitItems runs, so Items
            // must hold at least four entries.
            Items[0].transform.parent.localPosition = new Vector3(-200, 530, 0f);
            Items[1].transform.parent.localPosition = new Vector3(0, 440, 0f);
            Items[2].transform.parent.localPosition = new Vector3(75, 245, 0);
            Items[3].transform.parent.localPosition = new Vector3(0, 50, 0f);
            base.InitItems(words);
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            var animCtrl = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/多宝跑步追逐.controller", Token);
            // If the controller failed to load or the block was destroyed meanwhile, the runner
            // keeps its existing controller. Otherwise the loaded controller is wrapped in a new
            // AnimatorOverrideController.
            if (!animCtrl.IsLoaded || Destroyed)
            {
                return;
            }
            var animOverCtrl = new AnimatorOverrideController(animCtrl.Result);
            _characterAni.runtimeAnimatorController = animOverCtrl;
        }
        
        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound(true, true);
            // Places the single item effect at the spot OnSetPos derives from the boom effect's
            // world position and the scene camera. OnAnswerRight later tweens the effect back to
            // this spot.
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
            // Hiding then showing restarts the boom effect, and toggling the item effect's object
            // off and on does the same for it, so every right answer replays both from the start.
            EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            var trans = _itemEffectTrans[0];
            var go = trans.gameObject;
            go.SetActive(false);
            go.SetActive(true);
            // From() starts the tween at the item's position and ends it at the effect's current
            // spot, so the effect flies from the item to the runner over 1 s.
            trans.DOMove(item.transform.position, 1F).SetLink(go).From().OnComplete(delegate
            {
                PlayPursueFlyFeedbackEffectSound();
                AddTimeOut(delegate
                {
                    EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                    EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                    // RunSpeed ramps from 0 to 1 over 0.5 s, and "伸手" fires when it reaches 1.
                    DOTween.To(() => 0f, x =>
                    {
                        _characterAni.SetFloat("RunSpeed", x);
                    }, 1f, 0.5f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject).OnComplete(() =>
                    {
                        _characterAni.SetTrigger("伸手");
                    });
                    PlayLoopRunSound(false, true);
                    PlayRunSpeedUpSound();
                    // The counter was raised at the top, so on the last right answer GoCatch runs
                    // and the round-trip path below is skipped.
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                        return;
                    }
                    AddTimeOut(()=>PlayLoopRunSound(true, true), 2.228f);
                    // The runner moves +_chaseDistance here and SlowDown moves it -_chaseDistance,
                    // so it ends each round at its starting x. Changing only one of the two
                    // distances would make it drift every round.
                    _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime).SetLink(_characterAni.gameObject).SetDelay(0.4f).SetEase(Ease.InOutQuad);
                    _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(delegate
                    {
                        SlowDown(_chaseDistance, _backTime, ()=>base.OnAnswerRight(item));
                    }, 2f, 1f);
                }, 0.5f);
            });
        }
        
        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }
        
        /// <summary>
        /// Waits 0.9 s, then loops forever: it shows the effect for 0.6 s and hides it for 1 s, a
        /// 1.6 s cycle with no exit of its own.
        /// </summary>
        private IEnumerator PlayBreatheEffect()
        {
            yield return Coro.Wait(0.9f);
            while (true)
            {
                EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(0.6f);
                EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(1F);
            }
        }
        
        /// <summary>
        /// Ramps RunSpeed from 1 to 0 while moving the runner back by dis over the same time.
        /// action runs when the move completes.
        /// </summary>
        private void SlowDown(float dis, float time, Action action)
        {
            EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            DOTween.To(() => 1f, x =>
            {
                _characterAni.SetFloat("RunSpeed", x);
            }, 0F, time).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -dis, time).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject).OnComplete(()=>action?.Invoke());
        }

        /// <summary>
        /// Timeline from entry: at 1 s the enemy drops to y 0 and plays "累趴" while the camera heads
        /// to the end point. The runner brakes at 1.5 s and starts its catch move at 2 s. The 1.1 s
        /// wait lets that move finish, and base.OnAnswerRight runs about 4.6 s after entry.
        /// </summary>
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(delegate
            {
                _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f);
            }, 1f, 1f);
            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right, 1F).SetLink(_enemyAnima.gameObject).SetDelay(0.4f).SetEase(Ease.InOutQuad);
            yield return Coro.Wait(1);
            _enemyAnima.transform.DOMoveY(0, 0.5f).SetLink(_enemyAnima.gameObject);
            _enemyAnima.SetTrigger("累趴");
            AddCoroutine(PlayBreatheEffect());
            PlayLoopRunSound(false, true);
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject);
            yield return Coro.Wait(0.5f);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(0.5f);
            // With current values this covers _catchDistance + 1 = 3.1 units in _chaseTime * 0.6 =
            // 0.9 s at linear speed.
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1), _chaseTime * 0.6f).SetEase(Ease.Linear).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(_chaseTime * 0.6f + 0.2f);
            EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // Looks at a point 10 units along -z from itself, which turns the runner to face -z.
            _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0, 0, -10), 0.3f).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);
            base.OnAnswerRight(item);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _enemyAnima = FindObjectInGame<Animator>("霜降_NOani_0");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _breatheEffect = FindObjectInGame("霜降_NOani_0/喘气特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }
    }
}
