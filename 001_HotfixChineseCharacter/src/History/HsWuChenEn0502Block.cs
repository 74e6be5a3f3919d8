/*
 * Runs a chase answer game: 多宝_NOani_0 runs after 申猴_NOani_0 over an auto-scrolling street
 * background. Each right answer flies a trail effect between the answered item and the boost icon
 * and speeds up the run animation. It then pushes the character forward and, when the background
 * speed callback fires, eases it back before handing off to the base answer handling. The last
 * right answer instead starts GoCatch, which stops the background, topples the enemy, moves the
 * camera to its end pose and plays the catch and celebration. Timing comes from linked DOTween
 * tweens, AddTimeOut calls and coroutine waits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;
using Cysharp.Threading.Tasks;
using Object = UnityEngine.Object;
using DG.Tweening;
using App.Main;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWuChenEn0502Block : HsGameBaseBlock
    {
        public const string NAME = "HsWuChenEn0502Block";

        private Animator _characterAni;

        private Animator _enemyAnima;

        private Camera _sceneCamera;

        private Transform _cameraEndPoint;

        private ZhuiZhu_Street1Widget _sceneWidget;

        private GameObject _breatheEffect;//申猴_NOani_0/喘气特效
        private GameObject _normalRunEffect;//多宝_NOani_0/YiFuOBJ/走路特效
        private GameObject _enemyRunEffect;//申猴_NOani_0/走路特效
        private GameObject _fastRunEffect;//多宝_NOani_0/YiFuOBJ/加速跑
        private GameObject _boomEffect;//多宝_NOani_0/YiFuOBJ/加速能量反馈特效

        /// <summary>
        /// Distances are in local x units and times are in seconds. A normal right answer moves the
        /// character 2 forward over 1.5 s and 2 back over 2 s. The catch moves it _catchDistance +
        /// 1 = 4 units over 1.5 * 0.6 = 0.9 s.
        /// </summary>
        private readonly float _catchDistance = 3;
        private readonly float _chaseDistance = 2;
        private readonly float _chaseTime = 1.5f;
        private readonly float _backTime = 2;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
            // Load later gives this animator a new override controller once the chase controller
            // has loaded.
            _characterAni = FindObjectInGame<Animator>("多宝_NOani_0");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhuiZhu_Street1Widget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }

        protected override void InitItems(List<string> words)
        {
            // The parents of the first four items are repositioned before base.InitItems runs, so
            // at least four items must exist.
            Items[0].transform.parent.localPosition = new Vector3(-300, 530, 0);
            Items[1].transform.parent.localPosition = new Vector3(-100, 440, 0);
            Items[2].transform.parent.localPosition = new Vector3(-25, 245, 0);
            Items[3].transform.parent.localPosition = new Vector3(-100, 50, 0);
            base.InitItems(words);
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            var go = await AppCore.Res.LoadAsync<RuntimeAnimatorController>
                ("historystory.seg/animator/多宝跑步追逐.controller",Token);
            // On a failed load, or if the block was destroyed, the character keeps its current
            // controller.
            if (!go.IsLoaded||Destroyed)
            {
                return;
            }
            // Wraps the loaded controller in a newly created AnimatorOverrideController and
            // assigns that to the character.
            AnimatorOverrideController ani=new AnimatorOverrideController(go.Result);
            _characterAni.runtimeAnimatorController=ani;
        }

        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound(true);
            // Maps the boost icon's world position through the scene camera so that the trail
            // effect sits over the icon.
            _itemEffectTrans[0].position =
                OnSetPos(_boomEffect.transform.position, _sceneCamera);//根据加速能量图标位置摆放拖尾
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

            // Hiding and then showing the holders, and turning the trail object off and on,
            // restarts these effects from the start on every right answer.
            EffectManager.HideHolders(_boomEffect.name,_boomEffect);
            EffectManager.ShowHolders(_boomEffect.name,_boomEffect);
            
            var tran = _itemEffectTrans[0];
            var effect = tran.gameObject;
            effect.SetActive(false);
            effect.SetActive(true);

            // Because of From(), the trail starts at the answered item and travels for 1 s back to
            // its resting spot over the boost icon.
            tran.DOMove(item.transform.position, 1).From().OnComplete(() =>
            {
                PlayPursueFlyFeedbackEffectSound();
                AddTimeOut(() =>
                {
                    EffectManager.HideHolders(_fastRunEffect.name,_fastRunEffect);
                    EffectManager.ShowHolders(_fastRunEffect.name,_fastRunEffect);
                    
                    // RunSpeed rises from 0 to 1 over 0.5 s, and SlowDown later brings it from 1
                    // back to 0.
                    DOTween.To(() => { return 0f; }, x =>
                    {
                        _characterAni.SetFloat("RunSpeed", x);
                    }, 1f, 0.5f).SetEase(Ease.OutSine).OnComplete(() =>
                    {
                        _characterAni.SetTrigger("伸手");
                    }).SetLink(_characterAni.gameObject);
                    
                    PlayLoopRunSound(false);
                    PlayRunSpeedUpSound();

                    // The last round skips the forward-and-back chase and the delayed loop sound,
                    // because GoCatch calls base.OnAnswerRight itself.
                    if (_currentRoundCount==RoundCount)//吃完最后一颗宝石
                    {
                        AddCoroutine(GoCatch(item));
                        return;
                    }
                    
                    AddTimeOut( ()=>PlayLoopRunSound(true),2.228f);//指令加速音效后后的速度
                    _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right*_chaseDistance, _chaseTime)
                        .SetDelay(0.4f).SetEase(Ease.OutSine).SetLink(_characterAni.gameObject);//追逐
                    
                    // The character moves +2 here and SlowDown moves it -2 later, so each normal
                    // round ends where it started. base.OnAnswerRight runs only after that return
                    // tween completes.
                    _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
                    {
                        SlowDown(_chaseDistance,_backTime,()=>base.OnAnswerRight(item));
                    },2,1);
                },0.5f);
            }).SetLink(effect);
        }
        
        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }

        /// <summary>
        /// After a 0.9 s delay, shows the breathing effect for 0.6 s and hides it for 1 s,
        /// repeating every 1.6 s with no exit condition.
        /// </summary>
        IEnumerator PlayBreatheEffect()//走路到终点后才有喘气特效
        {
            yield return Coro.Wait(0.9f);
            while (true)
            {
                EffectManager.ShowHolders(_breatheEffect.name,_breatheEffect);
                yield return Coro.Wait(0.6f);
                EffectManager.HideHolders(_breatheEffect.name,_breatheEffect);
                yield return Coro.Wait(1);
            }
        }
        
        /// <summary>
        /// Ramps RunSpeed from 1 to 0 and slides the character back by dis over the same time.
        /// action runs when the move finishes and may be null.
        /// </summary>
        void SlowDown(float dis,float time,Action action)//减速至普通奔跑
        {
            EffectManager.HideHolders(_fastRunEffect.name,_fastRunEffect);
            DOTween.To(()=>{ return 1f; }, x =>
            {
                _characterAni.SetFloat("RunSpeed", x);
            },0f,time).SetEase(Ease.OutSine).SetLink(_characterAni.gameObject);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right*-dis, time)
                .SetEase(Ease.OutSine).OnComplete(()=>action?.Invoke()).SetLink(_characterAni.gameObject);
        }
        
        /// <summary>
        /// The waits add up to 1 + 0.5 + 0.5 + 1.1 + 1.5 = 4.6 s before base.OnAnswerRight runs.
        /// The 1.1 s wait outlasts the 0.9 s catch move, so the run effects are hidden only after
        /// the character has arrived.
        /// </summary>
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            // Raises the background speed and, in its callback, stops the background over 0.2 s.
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(()=>_sceneWidget.backgroundAutoMoveCtrl.OnStop(null,0.2f),1,1);
            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right*2,1)
                .SetDelay(0.4f).SetEase(Ease.OutSine).SetLink(_enemyAnima.gameObject);
            _enemyRunEffect.SetActive(false);
            yield return Coro.Wait(1);
            _enemyAnima.SetTrigger("累趴");
            AddCoroutine(PlayBreatheEffect());
            PlayLoopRunSound(false);
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);//视角调整 走到终点
            yield return Coro.Wait(0.5f);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(0.5f);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right*(_catchDistance+1), _chaseTime*0.6f)
                .SetEase(Ease.Linear).SetLink(_characterAni.gameObject);//追逐
            yield return Coro.Wait(_chaseTime*0.6f+0.2f);
            EffectManager.HideHolders(_fastRunEffect.name,_fastRunEffect);
            EffectManager.HideHolders(_normalRunEffect.name,_normalRunEffect);//关闭跟随多宝的所有特效
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // Turns the character to face a point 10 units along negative z from its current
            // position.
            _characterAni.transform.DOLookAt(_characterAni.transform.position+new Vector3(0,0,-10), 0.3f).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);
            base.OnAnswerRight(item);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _enemyAnima=FindObjectInGame<Animator>("申猴_NOani_0");
            // The enemy starts its run animation as soon as it is found.
            _enemyAnima.SetTrigger("Run");
            _sceneCamera=FindObjectInGame<Camera>("Camera");
            _cameraEndPoint=FindObjectInGame<Transform>("CameraEnd");
            _breatheEffect=FindObjectInGame("申猴_NOani_0/喘气特效");
            _enemyRunEffect=FindObjectInGame("申猴_NOani_0/走路特效");
            _normalRunEffect=FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect=FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect=FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }
    }
}
