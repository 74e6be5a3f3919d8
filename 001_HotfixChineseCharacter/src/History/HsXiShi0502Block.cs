/*
 * Runs a chase round in which a character runs over an auto-moving background after an enemy. A
 * right answer hides the item, flies an effect from the item to the character and then speeds the
 * character up. Every round before the last plays GoChase, a forward surge that drifts back to the
 * start, and the last round runs the GoCatch coroutine instead. Both paths call base.OnAnswerRight
 * only when their animation ends, so the round is not completed until the character has settled.
 * FindGameObject and InitData must have filled the animator, camera and effect fields before any
 * answer arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 史溪1-2-1
    /// 数量追逐
    /// </summary>
    public class HsXiShi0502Block : HsGameBaseBlock
    {
        /// <summary>
        /// Used as _catchDistance + 1 in GoCatch, so the final run covers 3.3 units to the right.
        /// </summary>
        private readonly float _catchDistance = 2.3f;
        /// <summary>
        /// The chase surge moves 1.8 units right and the return moves the same 1.8 units back, so
        /// the character ends each chase where it started.
        /// </summary>
        private readonly float _chaseDistance = 1.8f;
        /// <summary>
        /// Also scales the catch run: 1.5 * 0.6 gives a 0.9 s run in GoCatch.
        /// </summary>
        private readonly float _chaseTime = 1.5f;
        /// <summary>
        /// Duration of both the RunSpeed fall from 1 to 0 and the slide back in GoChase.
        /// </summary>
        private readonly float _backTime = 2f;

        public const string NAME = "HsXiShi0502Block";

        //角色
        private Animator _characterAni;
        private Animator _enemyAni;
        //场景中的相机
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        //背景Widget
        private ZhuiZhu_RiverSideWidget _sceneWidget;
        //爆炸特效
        private GameObject _boomEffect;
        private GameObject _normalRunEffect;
        private GameObject _enemyMoveEffect;
        private GameObject _fastRunEffect;
        private GameObject _breatheEffect;
        
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonPursueItemEffectPath();
            // Only one item effect is set up, which is why this class only ever uses
            // _itemEffectTrans[0].
            _itemEffectNum = 1;
            _characterAni = FindObjectInGame<Animator>("多宝_NOani_0");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhuiZhu_RiverSideWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }

        protected override async UniTask Load()
        {
            // Cancellation from the base load is suppressed, so the controller below is still
            // requested; the Destroyed check afterwards keeps a torn-down block from touching the
            // animator.
            await base.Load().SuppressCancellationThrow();
            var result = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/多宝跑步追逐.controller",
                Token);
            if (result.IsLoaded && !Destroyed)
            {
                // The loaded controller is wrapped in an override controller before it is
                // assigned, and the character's "RunSpeed" float and triggers are then driven
                // through it.
                AnimatorOverrideController overrideController = 
                    new AnimatorOverrideController(result.Result);
                _characterAni.runtimeAnimatorController = overrideController;
            }
        }

        protected override void InitItems(List<string> words)
        {
            // Parents are positioned before base.InitItems, so Items must already hold at least
            // four entries or these lines throw.
            Items[0].transform.parent.localPosition = new Vector3(-200, 530, 0);
            Items[1].transform.parent.localPosition = new Vector3(0, 440, 0);
            Items[2].transform.parent.localPosition = new Vector3(75, 245, 0);
            Items[3].transform.parent.localPosition = new Vector3(0, 50, 0);
            base.InitItems(words);
        }

        protected override void OnFirstInitItem()
        {
            base.OnFirstInitItem();
            PlayLoopRunSound();
            // Parks the fly effect at the boost effect's converted position; the From() move in
            // OnAnswerRight later ends at this spot.
            _itemEffectTrans[0].position = OnSetPos(_boomEffect.transform.position);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // The count is raised before the effects start, so the check against RoundCount in the
            // delayed callback already sees this answer.
            _currentRoundCount++;
            PlayPursueFlyTrailEffectSound();
            
            // Hiding and then showing the holders restarts the effect even if it is still playing
            // from the previous answer.
            App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            //飞行的特效
            Transform fx = _itemEffectTrans[0];
            // Toggling the object off and on restarts the fly effect's particles before the tween.
            fx.gameObject.SetActive(false);
            fx.gameObject.SetActive(true);
            // From() makes the effect travel from the item's position back to where it was parked,
            // taking 1 s.
            fx.DOMove(item.CurrentTrans.position, 1.0f).From().OnComplete(() =>
            {
                PlayPursueFlyFeedbackEffectSound();
                
                // The speed-up starts 0.5 s after the fly effect lands.
                AddTimeOut(() =>
                {
                    App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                    App.Main.EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                    
                    // SetUpdate(true) runs this tween independently of Time.timeScale; RunSpeed
                    // goes 0 to 1 over 0.5 s and the trigger "伸手" fires when it ends.
                    DOTween.To(() => 0f, x => _characterAni.SetFloat("RunSpeed", x), 1f, 0.5f).SetEase(Ease.InOutQuad).OnComplete(
                        () => { _characterAni.SetTrigger("伸手"); }).SetLink(_characterAni.gameObject).SetUpdate(true);
                    
                    PlayLoopRunSound(false);
                    PlayRunSpeedUpSound();
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
        
                    }
                    else
                    {
                        GoChase(item);
                    }
                }, 0.5f);
            }).SetLink(fx.gameObject);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }

        /// <summary>
        /// 追逐
        /// </summary>
        /// <param name="item"></param>
        public void GoChase(HsGameItemBaseWidget item)
        {
            //快结束行走声音
            
            AddTimeOut(() =>
            {
                PlayLoopRunSound();
            },2.228f);
            // Starts 0.4 s after the call and lasts 1.5 s; the blendable move adds to any move
            // still running on the same transform instead of replacing it.
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
            // The callback given to OnSpeed ramps RunSpeed back down, slides the character back by
            // the same 1.8 units and only then completes the round through base.OnAnswerRight.
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() => {
                App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                DOTween.To(() => 1f, x => _characterAni.SetFloat("RunSpeed", x), 0f, _backTime)
                    .SetEase(Ease.InOutQuad)
                    .SetLink(_characterAni.gameObject)
                    .SetUpdate(true);
                _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -_chaseDistance, _backTime).SetEase(Ease.InOutQuad).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                }).SetLink(_characterAni.gameObject);
            },2,1);
        }

        /// <summary>
        /// 抓住
        /// </summary>
        /// <param name="item"></param>
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            // The background's OnSpeed callback stops the auto-move, passing 0.2f to OnStop.
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() => {
                _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f);
            },1,1);
            //怪物逃跑
            _enemyAni.transform.DOBlendableLocalMoveBy(Vector3.right * 0.8f, 1).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_enemyAni.gameObject);
            // The waits in this coroutine add up to 1 + 0.5 + 0.5 + 1.1 + 1.5 = 4.6 s before the
            // round is completed.
            yield return Coro.Wait(1);
            _enemyMoveEffect.SetActive(false);
            _enemyAni.SetTrigger("累趴");
            // Started as its own coroutine so the breathing loop keeps running while this sequence
            // goes on.
            AddCoroutine(PlayBreatheEffect());
            // Rotation and position are tweened together over 1 s so the camera arrives at the end
            // point's pose in a single move.
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
            yield return Coro.Wait(0.5f);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(0.5f);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance+1), _chaseTime * 0.6f).SetEase(Ease.Linear).SetLink(_characterAni.gameObject);
            // Waits out the 0.9 s run plus 0.2 s before switching to the happy state.
            yield return Coro.Wait(0.2f + _chaseTime*0.6f);
            PlayLoopRunSound(false);
            _normalRunEffect.SetActive(false);
            _fastRunEffect.SetActive(false);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // Turns the character toward a point 10 units along -Z from where it stands.
            _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0, 0, -10), 0.3f).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);
            base.OnAnswerRight(item);
        }

        /// <summary>
        /// After a 0.6 s delay it repeats a 1.5 s cycle: the effect is shown for 0.5 s and hidden
        /// for 1 s.
        /// </summary>
        private IEnumerator PlayBreatheEffect()
        {
            yield return Coro.Wait(0.6f);
            // The loop has no exit condition, so the cycle repeats for as long as the coroutine
            // keeps being run.
            while (true)
            {
                App.Main.EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
                App.Main.EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(0.5f);
                App.Main.EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(1f);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _enemyAni = FindObjectInGame<Animator>("心月狐_NOani_0");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _breatheEffect = FindObjectInGame("心月狐_NOani_0/喘气特效");
            _enemyMoveEffect = FindObjectInGame("心月狐_NOani_0/走路特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }

        protected override void OnRemoved()
        {
            base.OnRemoved();
            // Passing false stops the looping run sound so it does not outlive the block.
            PlayLoopRunSound(false);
        }
    }
}
