/*
 * Runs a chase round in which each correct answer flies the item effect from the tapped item to
 * the running character, speeds the character up, and then either plays a short chase-and-return
 * or, on the last round, the catch sequence. Setup is spread over the overrides the base block
 * calls: InitData and FindGameObject look up the animators, camera and effect objects,
 * InitGameData adds the scrolling street widget, and Load swaps in a run controller. OnAnswerRight
 * hands control back to base.OnAnswerRight only from a tween or timer callback, through SlowDown
 * on ordinary rounds or GoCatch on the last, so the next item waits for the animation.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsKongZi0102Block : HsGameBaseBlock
    {
        public const string NAME = "HsKongZi0102Block";
        
        /// <summary>
        /// Scene references filled by InitData and FindGameObject; the effect objects are switched
        /// through EffectManager under their own names.
        /// </summary>
        private Animator _enemyAnima;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Animator _characterAni;
        private GameObject _breatheEffect;
        private GameObject _normalRunEffect;
        private GameObject _fastRunEffect;
        private GameObject _boomEffect;
        private ZhuiZhu_Street2Widget _sceneWidget;
        
        private readonly float _endEffectDelayTime = 0.6f;
        /// <summary>
        /// Read only in GoCatch, where the final dash covers this plus 1, i.e. 3.1 units.
        /// </summary>
        private readonly float _catchDistance = 2.1f; // 追到的距离
        private readonly float _chaseDistance = 2f; // 追赶的距离
        private readonly float _chaseTime = 1.5f; // 追赶时间，大鹏鸟不动，多宝的移动值
        private readonly float _backTime = 2f; // 背景减速回去的时间
        
        public HsKongZi0102Block()
        { }

        protected override void InitData()
        {
            base.InitData();
            // With _itemEffectNum of 1, OnFirstInitItem and OnAnswerRight only ever use
            // _itemEffectTrans[0], reusing it every round.
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
            _characterAni = FindObjectInGame<Animator>("多宝_NOani_0");
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _enemyAnima = FindObjectInGame<Animator>("大鹏鸟_NOani_0");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");

            _breatheEffect = this.FindObjectInGame("大鹏鸟_NOani_0/喘气特效");
            _normalRunEffect = this.FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = this.FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = this.FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhuiZhu_Street2Widget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }

        protected override void InitItems(List<string> words)
        {
            // Item parents are placed before base.InitItems runs, so at least four items are
            // expected; they are stacked from (-200, 530) down to (0, 50).
            Items[0].transform.parent.localPosition = new Vector3(-200, 530, 0);
            Items[1].transform.parent.localPosition = new Vector3(0, 440, 0);
            Items[2].transform.parent.localPosition = new Vector3(75, 245, 0);
            Items[3].transform.parent.localPosition = new Vector3(0, 50, 0);
            base.InitItems(words);
        }

        protected override async UniTask Load()
        {
            // Cancellation of the base load is swallowed rather than thrown, so the controller
            // load below still runs, itself bound to Token.
            await base.Load().SuppressCancellationThrow();
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/多宝跑步追逐.controller", Token);
            // The block can be torn down during the await, and checking Destroyed keeps the
            // controller off a destroyed animator; on a failed load the animator keeps its current
            // controller.
            if (res.IsLoaded && !Destroyed)
            {
                var runtimeAnimatorController = new AnimatorOverrideController(res.Result);
                _characterAni.runtimeAnimatorController = runtimeAnimatorController;
            }
        }

        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound(true);
            _enemyAnima.SetTrigger("飞");
            // The shared effect is parked at the boom effect's position as mapped by OnSetPos, and
            // this spot is the end point of the From() tween in OnAnswerRight.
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
            // Hiding before showing makes each correct answer show the boost effect afresh, and
            // toggling the item effect's active state likewise re-runs its enable every round.
            EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            var itemEffect = _itemEffectTrans[0];
            itemEffect.gameObject.SetActive(false);
            itemEffect.gameObject.SetActive(true);
            // From() makes the effect start at the tapped item and travel back to its parked
            // position, the boom effect spot, over one second.
            itemEffect.DOMove(item.transform.position, 1).From().OnComplete(() =>
            {
                PlayPursueFlyFeedbackEffectSound();
                
                AddTimeOut(() =>
                {
                    EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                    EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                    // RunSpeed is eased from 0 to 1 over 0.5 s, and only then does the 伸手 trigger
                    // fire.
                    DOTween.To(() => 0f, x => _characterAni.SetFloat("RunSpeed", x), 1f, 0.5f)
                        .SetEase(Ease.InOutQuad).OnComplete(() => _characterAni.SetTrigger("伸手"))
                        .SetLink(_characterAni.gameObject);
                    
                    PlayLoopRunSound(false);
                    PlayRunSpeedUpSound();
                    // The counter was raised before the tween, so with a RoundCount of 3 the third
                    // correct answer goes to GoCatch and skips the chase-and-return below.
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                        return;
                    }
                    AddTimeOut(() =>
                    {
                        PlayLoopRunSound(true);
                    },2.228f);
                    // After 0.4 s the character moves 2 units right over 1.5 s, and SlowDown later
                    // moves it back by the same 2 units, so it rests at the same spot each round.
                    _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime)
                        .SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
                    _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
                    {
                        // Control returns to the base block only once the character has moved back
                        // into place.
                        SlowDown(_chaseDistance, _backTime, () =>
                        { 
                            base.OnAnswerRight(item);
                        });
                    }, 2f, 1f);
                }, 0.5f);
            }).SetLink(itemEffect.gameObject);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }

        /// <summary>
        /// Loops with no exit, showing the breathe effect for 0.6 s and then hiding it for 1 s, for
        /// as long as the coroutine keeps running.
        /// </summary>
        private IEnumerator PlayBreatheEffect()
        {
            yield return Coro.Wait(0.9f);
            while (true)
            {
                EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(0.6f);
                EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(1f);
            }
        }

        /// <summary>
        /// Reverses the speed-up: the fast-run effect goes off, and RunSpeed eases from 1 to 0
        /// while the character moves left by dis, both over time. action runs when the move
        /// completes.
        /// </summary>
        private void SlowDown(float dis, float time, System.Action action)
        {
            EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            DOTween.To(() => 1f, x => _characterAni.SetFloat("RunSpeed", x), 0f, time)
                .SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -dis, time).SetEase(Ease.InOutQuad)
                .OnComplete(() =>
                {
                    action?.Invoke();
                }).SetLink(_characterAni.gameObject);
        }

        /// <summary>
        /// Final-round sequence driven by timed waits: the background is sped up and then stopped,
        /// the enemy drifts forward and collapses, and the camera moves to CameraEnd. The character
        /// then brakes, dashes in and celebrates before the base is told the round is done.
        /// </summary>
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() => _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f), 1f, 1);
            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right, 1).SetDelay(0.4f).SetEase(Ease.InOutQuad)
                .SetLink(_enemyAnima.gameObject);
            yield return Coro.Wait(1);
            _enemyAnima.SetTrigger("累趴");
            AddCoroutine(PlayBreatheEffect());
            PlayLoopRunSound(false);
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
            yield return Coro.Wait(0.5f);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(0.5f);
            // The dash covers 3.1 units over 0.9 s (1.5 × 0.6), and the wait below adds 0.2 s so
            // the move has finished before the run effects are hidden.
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1f), _chaseTime * 0.6f)
                .SetEase(Ease.Linear).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(_chaseTime * 0.6f + 0.2f);
            EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();

            // Turns the character toward negative Z by looking at a point 10 units behind its
            // current position.
            _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0, 0, -10), 0.3f)
                .SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);
            base.OnAnswerRight(item);
        }
    }
}
