/*
 * Runs a chase round in which each right answer sends the item effect flying from the tapped item
 * back to the runner, ramps the runner's RunSpeed animator parameter up and then takes one of two
 * paths. On non-final rounds GoChase does a short dash forward and back. On the final round the
 * GoCatch coroutine runs the catch sequence. Either way, base.OnAnswerRight is only called once
 * that path's last tween or wait has finished. Load wraps the chase controller in an
 * AnimatorOverrideController for the runner found in InitData, and FindGameObject supplies the
 * enemy, camera and effect objects these paths use.
 */
using System;
using System.Collections;
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
  {
    public class HsCheYin0102Block : HsGameBaseBlock
    {
        public const string NAME ="HsCheYin0102Block";
        private Animator _characterAni;
        private Animator _enemyAni;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private GameObject _boomEffect;
        private GameObject _normalRunEffect;
        private GameObject _enemyMoveEffect;
        private GameObject _fastRunEffect;
        private GameObject _breatheEffect;
        /// <summary>
        /// Only GoCatch uses this: the runner moves right _catchDistance + 1 = 3.1 units over
        /// _chaseTime * 0.6 = 0.9 s.
        /// </summary>
        private readonly float _catchDistance = 2.1f;
        /// <summary>
        /// In GoChase the runner moves right 2 units in _chaseTime (1.5 s) and then back 2 units in
        /// _backTime (2 s), so a non-final round leaves it where it started.
        /// </summary>
        private readonly float _chaseDistance = 2f;
        private readonly float _chaseTime = 1.5f;
        private readonly float _backTime = 2f;
        private ZhuiZhu_FieldWidget _sceneWidget;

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
            _sceneWidget = AddWidget<ZhuiZhu_FieldWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/多宝跑步追逐.controller", Token);
            // Returns if the load failed or the block was destroyed during the await, so the
            // animator is not touched after teardown.
            if(!res.IsLoaded || Destroyed) return;
            var controller= new AnimatorOverrideController(res.Result);
            _characterAni.runtimeAnimatorController = controller;
        }

        protected override void InitItems(System.Collections.Generic.List<string> words)
        {
            // Sets the parents of Items[0] to Items[3] before base.InitItems runs, so at least
            // four items must exist.
            Items[0].transform.parent.localPosition = new Vector3(-200f,530f,0f);
            Items[1].transform.parent.localPosition = new Vector3(0f,440f,0f);
            Items[2].transform.parent.localPosition = new Vector3(75f,245f,0f);
            Items[3].transform.parent.localPosition =  new Vector3(0f,50f,0f);
            base.InitItems(words);
        }

        protected override void OnFirstInitItem()
        {
            base.OnFirstInitItem();
            PlayLoopRunSound(true);
            // Places the single item-effect transform at the boom effect's position as converted
            // by OnSetPos; OnAnswerRight later tweens from this point.
            _itemEffectTrans[0].position = OnSetPos(_boomEffect.transform.position);
        }

        protected override void  PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // The counter is raised before the delayed callbacks run, so the final-round check
            // below already includes this answer.
            _currentRoundCount++;
            PlayPursueFlyTrailEffectSound();
            // Hiding and then showing the holders restarts the boom effect on every right answer.
            EffectManager.HideHolders(_boomEffect.name,_boomEffect);
            EffectManager.ShowHolders(_boomEffect.name,_boomEffect);
            Transform effect = _itemEffectTrans[0];
            // Toggling the object off and on restarts the item effect before it flies.
            effect.gameObject.SetActive(false);
            effect.gameObject.SetActive(true);
            // With From(), the effect starts at the tapped item and travels 1 s back to its
            // current spot near the runner.
            effect.DOMove(item.CurrentTrans.position, 1f).From().OnComplete((() =>
            {
                PlayPursueFlyFeedbackEffectSound();
                AddTimeOut(() =>
                {
                    EffectManager.HideHolders(_fastRunEffect.name,_fastRunEffect);
                    EffectManager.ShowHolders(_fastRunEffect.name,_fastRunEffect);
                    // RunSpeed goes from 0 to 1 over 0.5 s and then fires the reach trigger;
                    // SetUpdate(true) keeps the ramp running on unscaled time.
                    DOTween.To((() => 0f),(x=>_characterAni.SetFloat("RunSpeed",x)),1f,0.5f).OnComplete((()=>_characterAni.SetTrigger("伸手")))
                        .SetEase(Ease.InOutQuad)
                        .SetLink(_characterAni.gameObject)
                        .SetUpdate(true);
                    PlayLoopRunSound(false);
                    PlayRunSpeedUpSound();
                    // Only the round that makes _currentRoundCount equal RoundCount takes the
                    // catch path; base.OnAnswerRight is deferred into GoCatch or GoChase.
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                    }
                    else
                    {
                        GoChase(item);
                    }
                },0.5f);
            })).SetLink(effect.gameObject);
        }
        
        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }
        
        public void GoChase(HsGameItemBaseWidget item)
        {
            // The loop run sound is stopped in OnAnswerRight and restarted here 2.228 s later.
            AddTimeOut((() =>
            {
                PlayLoopRunSound(true);
            }),2.228f);
            // Blendable moves add to one another, so this 0.4 s-delayed forward dash and the later
            // return cancel out without overwriting each other.
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
            // The callback runs after the background speed change. It hides the fast-run effect,
            // eases RunSpeed from 1 to 0 over 2 s, moves the runner back and only then hands off
            // to the base right-answer logic.
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed((() =>
            {
                EffectManager.HideHolders(_fastRunEffect.name,_fastRunEffect);
                DOTween.To((() => 1f),(x=>_characterAni.SetFloat("RunSpeed",x)),0f,_backTime).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject)
                    .SetUpdate(true);
                _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * - _chaseDistance, _backTime).SetEase(Ease.InOutQuad) .OnComplete((() =>
                {
                    base.OnAnswerRight(item);
                })).SetLink(_characterAni.gameObject);
            }),2f,1f);
        }

        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            // The background speeds up, and its callback stops it over 0.2 s.
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed((()=>_sceneWidget.backgroundAutoMoveCtrl.OnStop(null,0.2f)),1f,1f);
            _enemyAni.transform.DOBlendableLocalMoveBy(Vector3.right * 0.8f, 1f).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_enemyAni.gameObject);
            // The waits add up to 1 + 0.5 + 0.5 + (0.2 + 0.9) + 1.5 = 4.6 s before
            // base.OnAnswerRight runs.
            yield return Coro.Wait(1f);
            _enemyMoveEffect.SetActive(false);
            _enemyAni.SetTrigger("累趴");
            EffectManager.ShowHolders(_breatheEffect.name,_breatheEffect);
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject);
            yield return Coro.Wait(0.5f);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(0.5f);
            // 0.9 s linear move; the next wait adds 0.2 s so the move finishes before the run
            // effects are turned off.
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance+1), _chaseTime * 0.6f).SetEase(Ease.Linear).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(0.2f + _chaseTime * 0.6f);
            PlayLoopRunSound(false);
            _normalRunEffect.SetActive(false);
            _fastRunEffect.SetActive(false);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // Looking at a point 10 units along -z turns the runner to face -z within 0.3 s.
            _characterAni.transform.DOLookAt(_characterAni.transform.position+new Vector3(0f,0f,-10f),0.3f).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);
            base.OnAnswerRight(item);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _enemyAni = FindObjectInGame<Animator>("汉字@车胤_互动_跑步");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _breatheEffect = FindObjectInGame("汉字@车胤_互动_跑步/喘气特效");
            _enemyMoveEffect = FindObjectInGame("汉字@车胤_互动_跑步/走路特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }

        protected override void OnRemoved()
        {
            base.OnRemoved();
            // Stops the looping run sound in case the block is removed mid-chase.
            PlayLoopRunSound(false);
        }
    }  
  }
