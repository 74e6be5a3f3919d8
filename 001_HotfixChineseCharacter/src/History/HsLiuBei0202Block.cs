/*
 * Drives a street-chase round in which the background scrolls, and each correct answer flies the
 * pursuit effect from the tapped item to the lead character, who speeds up. A non-final answer
 * moves the lead forward and then back to the same spot before base OnAnswerRight runs. The final
 * answer starts the GoCatch coroutine, a timed catch sequence that calls base OnAnswerRight at its
 * end. Load swaps the enemy animator to an override controller, and wrong answers fire a trigger
 * on the lead.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiuBei0202Block : HsGameBaseBlock
    {
        /// <summary>
        /// Used only in GoCatch, where the lead advances _catchDistance + 1 = 3.1 units over
        /// _chaseTime * 0.6 = 0.9 s.
        /// </summary>
        private readonly float _catchDistance = 2.1f;
        private readonly float _chaseDistance = 2f;          //多宝靠近的距离
        private readonly float _chaseTime = 1.5f;            //多宝赶上的时间
        /// <summary>
        /// A non-final round moves 2 units forward over 1.5 s, then SlowDown moves 2 units back
        /// over 2 s, so the lead returns to its starting x each round.
        /// </summary>
        private readonly float _backTime = 2f;               //车减速的时间
        public const string NAME = "HsLiuBei0202Block";
        //动画主角
        private Animator _characterAni;

        //动画敌人
        private Animator _enemyAnima;

        private Camera _sceneCamera;

        private Transform _cameraEndPoint;

        private GameObject _breatheEffect;
        private GameObject _enemyRunEffect;
        private GameObject _boomEffect;

        private ZhuiZhu_Street2Widget _sceneWidget;   //街道场景

        public HsLiuBei0202Block()
        {
        }

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
            // The enemy animator is looked up here rather than in FindGameObject; Load later
            // replaces its controller.
            _enemyAnima = FindObjectInGame<Animator>("多宝_NOani_0");
        }


        protected override void InitGameData()
        {
            base.InitGameData(); 
            _sceneWidget = AddWidget<ZhuiZhu_Street2Widget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _characterAni = FindObjectInGame<Animator>("太一_NOani_0");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _breatheEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/喘气特效");
            _enemyRunEffect= FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _boomEffect = FindObjectInGame("太一_NOani_0/加速能量反馈特效");
        }
        protected override void InitItems(List<string> words)
        {
            // Item parents are placed before base.InitItems runs; this code needs at least four
            // Items.
            Items[0].transform.parent.localPosition = new Vector3(-200, 530, 0);
            Items[1].transform.parent.localPosition = new Vector3(0, 440, 0);
            Items[2].transform.parent.localPosition = new Vector3(75, 245, 0);
            Items[3].transform.parent.localPosition = new Vector3(0, 50, 0);
            base.InitItems(words);
        }
        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>
               ("historystory.seg/animator/多宝跑步追逐.controller", Token);
            // Skips the controller swap if the load failed or the block was destroyed during the
            // await.
            if (res.IsLoaded && !Destroyed)
            {
                // The loaded controller is wrapped in an AnimatorOverrideController rather than
                // assigned directly.
                var overrideAnimatorController = new AnimatorOverrideController(res.Result);
                _enemyAnima.runtimeAnimatorController = overrideAnimatorController;
            }
        }
        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound(true, true);
            // This position is where each flight ends, because OnAnswerRight tweens with From().
            _itemEffectTrans[0].position = OnSetPos(_boomEffect.transform.position,_sceneCamera);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
            
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // The count is incremented right away, so the final-round test inside the delayed
            // callbacks already includes this answer.
            _currentRoundCount++;
            // 播放箭头飞行特效相关声音
            PlayPursueFlyTrailEffectSound();
            // Hiding and then showing the holders restarts the boost effect for every answer.
            App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            var trans = _itemEffectTrans[0];
            var obj = trans.gameObject;
            // Deactivating and reactivating the object resets it before the tween starts.
            obj.SetActive(false);
            obj.SetActive(true);
            // From() makes the tween start at the item's position and end at the current position,
            // the one set in OnFirstInitItem.
            trans.DOMove(item.transform.position, 1f).From().OnComplete(
                () =>
                {
                    // 播放加速反馈特效相关音效
                    PlayPursueFlyFeedbackEffectSound();
                    AddTimeOut(() =>
                    {
                        // RunSpeed ramps from 0 to 1 over 0.5 s, and the reach trigger fires when
                        // the ramp ends.
                        DOTween.To(() => 0f, x => _characterAni.SetFloat("RunSpeed", x), 1,0.5f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject).OnComplete(() =>
                        {
                            _characterAni.SetTrigger("伸手");
                        });
                        PlayLoopRunSound(false, true);
                        PlayRunSpeedUpSound();
                        if (_currentRoundCount == RoundCount)
                        {
                            AddCoroutine(GoCatch(item));
                        }
                        else
                        {
                            AddTimeOut(() =>
                            {
                                // Restarts the looping run sound 2.228 s later, after it was
                                // stopped just above.
                                PlayLoopRunSound(true, true);
                            }, 2.228f);
                            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
                            // Base OnAnswerRight waits for both the OnSpeed callback and the
                            // SlowDown move that follows it.
                            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
                                   {
                                       SlowDown(_chaseDistance, _backTime, () =>
                                       {
                                           base.OnAnswerRight(item);
                                       });
                                   }, 2, 1);
                        }
                    }
                    , 0.5f);
                }
            ).SetLink(obj);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");

        }

        IEnumerator PlayBreatheEffect()
        {
            yield return Coro.Wait(0.9f);
            // The loop never exits; after an initial 0.9 s it repeats 0.6 s shown and 1 s hidden.
            while (true)
            {
                App.Main.EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(0.6f);
                App.Main.EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(1);
            }
        }

        private void SlowDown(float dis, float time, Action action)
        {
            // RunSpeed eases from 1 to 0 while the lead moves back dis units over the same time,
            // and the action runs when the move completes.
            DOTween.To(()=> 1f,x =>_characterAni.SetFloat("RunSpeed", x),0f,time).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -dis, time).SetEase(Ease.InOutQuad).OnComplete(() =>
            {
                action?.Invoke();
            }).SetLink(_characterAni.gameObject);
        }
        
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            // The background speeds up, and its completion callback stops it with 0.2.
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f);
            },1f,1f);
            // Timeline from the start: at 0 the enemy moves 1 unit after a 0.4 s delay; at 1 s it
            // collapses, breathes and the camera moves; at 1.5 s the lead brakes; at 2 s it
            // advances 3.1 units; at 3.1 s it celebrates; at 4.6 s base OnAnswerRight runs.
            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right * 1, 1f).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_enemyAnima.gameObject);
            // The enemy's run effect is turned off as it stops running.
            _enemyRunEffect.SetActive(false);
            yield return Coro.Wait(1);
            _enemyAnima.SetTrigger("累趴");
            AddCoroutine(PlayBreatheEffect());
            PlayLoopRunSound(false, true);
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject);
            yield return Coro.Wait(0.5f);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(0.5f);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1), _chaseTime * 0.6f).SetEase(Ease.Linear).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(_chaseTime * 0.6f + 0.2f);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // Turns the lead to face toward negative z, 10 units ahead of its position.
            _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0, 0, -10), 0.3f).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);
            base.OnAnswerRight(item);
        }
    }
}
