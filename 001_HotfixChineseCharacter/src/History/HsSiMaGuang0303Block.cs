/*
 * Runs a chase game in which the character pursues an enemy across an auto-scrolling background.
 * Each right answer flies the single pursue effect from the item to the point set in
 * OnFirstInitItem. After a 0.5-second pause, RunSpeed ramps from 0 to 1. A non-final round then
 * calls GoChase: the character runs forward, eases RunSpeed back to 0 and returns to where it
 * started. The final round runs the GoCatch coroutine instead: the enemy slides away, the camera
 * moves to its end point and the character celebrates. Each path calls base.OnAnswerRight only
 * when its sequence has finished.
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
    public class HsSiMaGuang0303Block : HsGameBaseBlock
    {
        private Animator _characterAni;
        private ZhuiZhu_SpaceWidget _sceneWidget;
        public const string NAME = "HsSiMaGuang0303Block";
        private Animator _enemyAnima; // 强盗
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private GameObject _normalRunEffect;
        private GameObject _enemyRunEffect;
        private GameObject _fastRunEffect;
        private GameObject _boomEffect;
        
        
        /// <summary>
        /// _chaseDistance is how far the character moves forward along local X in each chase round.
        /// _chaseTime is the length of that forward move, and _backTime is the length of the return
        /// move and of the RunSpeed fall. Moving back by the same distance leaves the character
        /// where it started for the next round.
        /// </summary>
        private readonly float _chaseDistance = 2f;
        private readonly float _chaseTime = 1.5f;
        private readonly float _backTime = 2f;
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonPursueItemEffectPath();
            // Only one effect instance exists, so every handler uses _itemEffectTrans[0].
            _itemEffectNum = 1;
            _characterAni = FindObjectInGame<Animator>("多宝_NOani_0");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhuiZhu_SpaceWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }

        protected override void InitItems(List<string> words)
        {
            // Four item parents are given fixed local positions before the base setup runs, so at
            // least four items must exist.
            Items[0].transform.parent.localPosition = new Vector3(20f, 530f, 0f);
            Items[1].transform.parent.localPosition = new Vector3(220f, 440f, 0f);
            Items[2].transform.parent.localPosition = new Vector3(280f, 245f, 0f);
            Items[3].transform.parent.localPosition = new Vector3(220f, 50f, 0f);
            base.InitItems(words);
            
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _enemyAnima = FindObjectInGame<Animator>("汉字@强盗_互动_移动");
            _enemyAnima.SetTrigger("Run");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _enemyRunEffect = FindObjectInGame("汉字@强盗_互动_移动/走路特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }

        protected override async UniTask Load()
        {
            // The base load runs first; the chase controller then loads on top of it.
            await base.Load().SuppressCancellationThrow();
            var resCase = await AppCore.Res.LoadAsync<RuntimeAnimatorController>(
            "historystory.seg/animator/多宝跑步追逐.controller", Token);
            // If the controller fails to load or the block is destroyed, the character keeps its
            // current controller.
            if (resCase.IsLoaded&&!Destroyed)
            {
                // The override controller is given no overrides, so it plays the loaded controller
                // unchanged.
                var over = new AnimatorOverrideController(resCase.Result);
                _characterAni.runtimeAnimatorController = over;
            }
        }

        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound();
            // The effect is moved to the boom effect's position, converted through the scene
            // camera. This point is where OnAnswerRight flies the effect to.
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
            // Hiding and then showing the holders, and toggling the object off and on, restart the
            // effect from its first frame.
            EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            var boomTrans = _itemEffectTrans[0];
            var boomObj = boomTrans.gameObject;
            boomObj.SetActive(false);
            boomObj.SetActive(true);
            // From() places the effect at the item's position and tweens it back to its current
            // position over one second.
            boomTrans.DOMove(item.transform.position,1).From().OnComplete((() =>
            {
                
                PlayPursueFlyFeedbackEffectSound();
                AddTimeOut(() =>
                {
                    EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect); 
                    EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect); 
                    // RunSpeed rises linearly from 0 to 1 over 0.5 seconds; GoChase later brings
                    // it back down to 0.
                    DOTween.To(() => 0f, x =>
                    {
                        _characterAni.SetFloat("RunSpeed",x);
                    }, 1f, 0.5f).SetEase(Ease.Linear)
                        .SetLink(_characterAni.gameObject);
                    PlayLoopRunSound(false);
                    PlayRunSpeedUpSound();
                    
                    // Returning here stops GoChase from also running on the final round.
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                        return;
                    }
                    GoChase(item);
                }, 0.5f);
            })).SetLink(boomObj);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }

        /// <summary>
        /// 强盗已经累趴
        /// </summary>
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(null, 1, 1);
            // The enemy waits 0.4 seconds, then moves 5 units toward negative X over 2 seconds.
            // The 2.4-second wait below matches that total.
            _enemyAnima.transform.DOBlendableLocalMoveBy(-Vector3.right * 5, 2).SetDelay(0.4f).SetEase(Ease.Linear)
                .SetLink(_enemyAnima.gameObject);
            yield return Coro.Wait(2.4f);
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f);
            }, 1, 1);
            _enemyAnima.gameObject.SetActive(false);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(1);
            // The camera turns and moves to the end point over one second. The run effects go off
            // halfway through, and "Happy" fires when the move ends.
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
            
            yield return Coro.Wait(0.5f);
            _enemyRunEffect.SetActive(false);
            _normalRunEffect.SetActive(false);
            _fastRunEffect.SetActive(false);
            yield return Coro.Wait(0.5f);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // The character turns to face negative Z. Counting every wait in this coroutine,
            // base.OnAnswerRight runs about 5.9 seconds after it starts.
            _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0, 0, -10), 0.3f).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);
            
            base.OnAnswerRight(item);
        }

        /// <summary>
        /// 强盗扑空继续追赶
        /// </summary>
        public void GoChase(HsGameItemBaseWidget item)
        {
            // The looped run sound, switched off in OnAnswerRight, starts again after a fixed
            // delay.
            AddTimeOut(() =>
            {
                PlayLoopRunSound();
            }, 2.228f);
            // After a 0.4-second delay the forward move lasts _chaseTime, so it finishes 1.9
            // seconds after this call.
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime).SetDelay(0.4f).SetEase(Ease.Linear)
                .SetLink(_characterAni.gameObject);
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                
                DOTween.To(() => 1f, x =>
                {
                    _characterAni.SetFloat("RunSpeed",x);
                }, 0, _backTime).SetEase(Ease.Linear)
                    .SetLink(_characterAni.gameObject);
                // The character moves back by the same distance it ran forward, so it ends where
                // it started. base.OnAnswerRight is called only once this move completes.
                _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -_chaseDistance, _backTime).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        base.OnAnswerRight(item);
                        
                    })
                    .SetLink(_characterAni.gameObject);
            }, 2, 1);
        }
    }
}
