/*
 * Runs a chase round in which a running character speeds up after each right answer and gains on a
 * fleeing one. An effect flies from the tapped item to the spot of the burst effect by the runner.
 * The runner's RunSpeed then rises, and it is pushed forward by _chaseDistance while the
 * background speeds up. SlowDown then brings it back and only afterwards calls the base
 * right-answer handling. On the round where _currentRoundCount reaches RoundCount, the GoCatch
 * coroutine replaces that push-and-return: it stops the scenery, moves the camera to CameraEnd,
 * runs the character up to its target and ends the round there.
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
    /// <summary>
    /// 快慢字
    /// </summary>
    public class HsSunBin0502Block : HsGameBaseBlock
    {        
        /// <summary>
        /// Found in InitData so that Load can replace its controller; all tweens on it are linked
        /// to its GameObject.
        /// </summary>
        private Animator _characterAni;
        private ZhuiZhu_ForestWidget _sceneWidget;
        /// <summary>
        /// 攻击距离
        /// </summary>
        private readonly float _catchDistance = 2.1f;
        /// <summary>
        /// 追击距离
        /// </summary>
        private readonly float _chaseDistance = 2.0f;
        /// <summary>
        /// 追击时间
        /// </summary>
        private readonly float _chaseTime = 1.5f;
        /// <summary>
        /// 返回时间
        /// </summary>
        private readonly float _backTime = 2f;
        
        public const string NAME = "HsSunBin0502Block";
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

        protected override void InitItems(List<string> words)
        {
            // Parent positions are set before base.InitItems runs; this needs at least four items,
            // since Items[3] is indexed directly.
            Items[0].transform.parent.localPosition = new Vector3(-200, 530, 0);
            Items[1].transform.parent.localPosition = new Vector3(0, 440, 0);
            Items[2].transform.parent.localPosition = new Vector3(75, 245, 0);
            Items[3].transform.parent.localPosition = new Vector3(0, 50, 0);
            base.InitItems(words);
        }
        
        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();

            var anim = AppCore.Res.LoadAsync<RuntimeAnimatorController>(
                    "historystory.seg/animator/多宝跑步追逐.controller", Token);
            var res = await anim;
            // The override controller is applied only if the load succeeded and the block was not
            // destroyed while waiting; otherwise the animator keeps its current controller.
            if (res is {IsLoaded: true} && !Destroyed)
            {
                var animatorOverrideController = new AnimatorOverrideController(res.Result);
                _characterAni.runtimeAnimatorController = animatorOverrideController;
            }
        }

        #region Base
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _enemyAnima = FindObjectInGame<Animator>("小满_NOani_0");
            _enemyAnima.SetTrigger("飞");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");

            // These must be found before OnFirstInitItem and OnAnswerRight run, since both read
            // _boomEffect's name and transform.
            _breatheEffect = FindObjectInGame("小满_NOani_0/喘气特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }

        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound(true, true);

            // The fly effect rests at _boomEffect's position converted through OnSetPos with the
            // scene camera; OnAnswerRight tweens toward this spot.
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
            // Counted before the fly tween, so the RoundCount check below already includes this
            // answer.
            _currentRoundCount ++;
            
            PlayPursueFlyTrailEffectSound();
            
            // Hide then show replays the burst holders, matching the SetActive(false) then
            // SetActive(true) restart of the fly object below.
            App.Main.EffectManager.HideHolders(_boomEffect.name,_boomEffect);
            App.Main.EffectManager.ShowHolders(_boomEffect.name,_boomEffect);
            var fly = _itemEffectTrans[0];
            var obj = fly.gameObject;
            obj.SetActive(false);
            obj.SetActive(true);

            // With From(), the effect starts at the tapped item and travels over one second to its
            // rest position near the character.
            fly.DOMove(item.transform.position, 1f).From().OnComplete(() =>
            {
                PlayPursueFlyFeedbackEffectSound();
                AddTimeOut(() =>
                {
                    App.Main.EffectManager.HideHolders(_fastRunEffect.name,_fastRunEffect);
                    App.Main.EffectManager.ShowHolders(_fastRunEffect.name,_fastRunEffect);
                    // RunSpeed rises from 0 to 1 over 0.5 s, and the 伸手 trigger fires when it
                    // ends.
                    DOTween.To(() => 0f, x => _characterAni.SetFloat("RunSpeed", x), 1f, 0.5f).SetEase(Ease.InOutQuad).OnComplete(() => _characterAni.SetTrigger("伸手")).SetLink(_characterAni.gameObject);
                    
                    PlayLoopRunSound(false, true);
                    PlayRunSpeedUpSound();
                    
                    // On the last round GoCatch takes over and the push-and-return below is
                    // skipped, so base.OnAnswerRight is called from GoCatch instead.
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                        return;
                    }
                    
                    // The loop run sound, switched off above, comes back 2.228 s later.
                    AddTimeOut(()=>PlayLoopRunSound(true, true),2.228f);
                    // After a 0.4 s delay the character moves 2.0 units right over 1.5 s; a
                    // blendable move adds to SlowDown's move rather than overriding it.
                    _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
                    _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
                    {
                        // When the background speed change calls back, SlowDown returns the
                        // character and only then does the base handling end the round.
                        SlowDown(_chaseDistance,_backTime,() => base.OnAnswerRight(item));
                    },2f,1);
                },0.5f);
            }).SetLink(obj);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }

        /// <summary>
        /// After a first 0.9 s wait, shows the breathe effect for 0.6 s and hides it for 1 s, over
        /// and over; the loop has no exit of its own.
        /// </summary>
        private IEnumerator PlayBreatheEffect()
        {
            yield return Coro.Wait(0.9f);
            while (true)
            {
                App.Main.EffectManager.ShowHolders(_breatheEffect.name,_breatheEffect);
                yield return Coro.Wait(0.6f);
                App.Main.EffectManager.HideHolders(_breatheEffect.name,_breatheEffect);
                yield return Coro.Wait(1f);
            }
        }

        /// <summary>
        /// Reverses the chase: RunSpeed falls from 1 to 0 and the character moves left by dis, both
        /// over time with the same ease; action runs when the move ends.
        /// </summary>
        private void SlowDown(float dis, float time, Action action)
        {
            App.Main.EffectManager.HideHolders(_fastRunEffect.name,_fastRunEffect);
            DOTween.To(() => 1f, x => _characterAni.SetFloat("RunSpeed", x), 0f, time).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -dis, time).SetEase(Ease.InOutQuad).OnComplete(()=>action?.Invoke()).SetLink(_characterAni.gameObject);
        }

        #endregion
        
        /// <summary>
        /// 追到小满
        /// </summary>
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            // The background speeds up and then stops from within the OnSpeed callback, so the
            // scenery halts for the catch.
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(()=> _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f),1,1);
            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right, 1f).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_enemyAnima.gameObject);
            //等待飞机飞
            yield return Coro.Wait(1f);
            _enemyAnima.SetTrigger("累趴");
            AddCoroutine(PlayBreatheEffect());
            PlayLoopRunSound(false, true);
            
            // 镜头移动至小满那
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject);
            //动画播完之后刹车
            yield return Coro.Wait(0.5f);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(0.5f);
            // Runs _catchDistance+1 = 3.1 units in _chaseTime*0.6 = 0.9 s; the linear ease keeps
            // the speed constant.
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance+1), _chaseTime * 0.6f).SetEase(Ease.Linear).SetLink(_characterAni.gameObject);
            //等多宝走到小满的时候
            yield return Coro.Wait(_chaseTime * 0.6f + 0.2f);
            App.Main.EffectManager.HideHolders(_fastRunEffect.name,_fastRunEffect);
            App.Main.EffectManager.HideHolders(_normalRunEffect.name,_normalRunEffect);
            
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // Looking at a point 10 units along -z turns the character toward -z over 0.3 s.
            _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0, 0, -10), 0.3f).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);
            // Base handling runs 1.5 s after the happy reaction and closes the final round.
            base.OnAnswerRight(item);
        }
    }
}
