/*
 * Runs a chase round in which the character pursues an enemy through a scrolling forest. Load
 * swaps the character's animator controller, and FindGameObject collects the enemy, camera and
 * effect objects that the answer handlers use later. Each right answer flies the item effect from
 * the chosen item to the character and ramps up the run speed. It then picks one of two paths by
 * the round count. A non-final round lunges forward and then drifts back through SlowDown. The
 * final round runs GoCatch. Either way, base.OnAnswerRight is called only once that animation has
 * finished.
 */
namespace Hotfix.ChineseCharacter.History
{
    using System.Collections;
    using UnityEngine;
    using XPI;
    using DG.Tweening;
    using static UnityEngine.Object;
    using App.Main;
    using Cysharp.Threading.Tasks;
    using ILRuntime.Redstone;
    using static Hotfix.Audio;

    public class HsMengMu0502Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsMengMu0502Block);

        private readonly float _moveMore = 0.8f;
        /// <summary>
        /// The final dash in GoCatch covers this plus 1, so 3.3 units in 0.9 seconds.
        /// </summary>
        private readonly float _catchDistance = 2.3f;
        /// <summary>
        /// On a non-final round the character moves forward by this distance and SlowDown moves it
        /// back by the same distance, so the net displacement per round is zero.
        /// </summary>
        private readonly float _chaseDistance = 1.8f;
        private readonly float _chaseTime = 1.5f;
        private readonly float _backTime = 2f;

        private Animator _characterAni;
        private ZhuiZhu_ForestWidget _sceneWidget;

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
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
            // Load assigns an override controller to this animator, so it has to be found before
            // Load runs.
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
            // Places the parents of four items at fixed local positions before the base setup
            // runs, so at least four items must exist.
            Items[0].transform.parent.localPosition = new Vector3(-200, 530, 0); 
            Items[1].transform.parent.localPosition = new Vector3(0, 440, 0);
            Items[2].transform.parent.localPosition = new Vector3(75 , 245, 0);
            Items[3].transform.parent.localPosition = new Vector3(0, 50, 0);
            base.InitItems(words);
        }
        protected override async UniTask Load()
        {
            // Cancellation of the base load is swallowed here. The IsLoaded and Destroyed checks
            // below then decide whether the controller is applied.
            await base.Load().SuppressCancellationThrow();
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/多宝跑步追逐.controller", Token); 
            if (res.IsLoaded && !Destroyed)
            {
                AnimatorOverrideController overrideController = new AnimatorOverrideController(res.Result); 
                _characterAni.runtimeAnimatorController = overrideController;
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _enemyAnima = FindObjectInGame<Animator>("氐土貉_NOani_0");
            // The enemy starts running as soon as it is found. GoCatch later stops it with the 累趴
            // trigger.
            _enemyAnima.SetTrigger("Run");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _breatheEffect = FindObjectInGame("氐土貉_NOani_0/喘气特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效"); 
            _enemyRunEffect = FindObjectInGame("氐土貉_NOani_0/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效"); 
        }

        protected override void OnFirstInitItem()
        { 
            PlayLoopRunSound(true, true);
            // Sets where the flying effect ends up. OnAnswerRight tweens it From the item's
            // position back to this point.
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
            // The count is raised before the tween chain starts, so the later check against
            // RoundCount sees the round that was just answered.
            _currentRoundCount ++; 
            PlayPursueFlyTrailEffectSound();
            // Hiding and then showing the holders restarts the effect rather than leaving a
            // running one untouched.
            EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            //播放特效轨迹
            var trans = _itemEffectTrans[0];
            var go = trans.gameObject;
            // Turning the effect object off and on again restarts it for this round.
            go.SetActive(false);
            go.SetActive(true);
            //播放小人到达特效
            trans.DOMove(item.transform.position, 1).From().OnComplete(() =>
            {
                PlayPursueFlyFeedbackEffectSound();
                // Waits 0.5 seconds after the effect arrives before the character speeds up.
                AddTimeOut(() =>
                {
                    EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                    EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                    // Tweens RunSpeed from 0 to 1 over 0.5 seconds, then fires the 伸手 trigger.
                    DOTween.To(() =>
                    {
                        return 0f;
                    }, x =>
                    {
                        _characterAni.SetFloat("RunSpeed", x);
                    }, 1, 0.5f).SetEase(Ease.InOutQuad).OnComplete(() =>
                    {
                        _characterAni.SetTrigger("伸手");
                    }).SetLink(_characterAni.gameObject);
                    PlayLoopRunSound(false, true);
                    PlayRunSpeedUpSound(); 

                    // Only the round whose count equals RoundCount goes to GoCatch; every other
                    // round plays the lunge-and-return.
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                    }
                    else
                    {
                        AddTimeOut(() =>
                        {
                            PlayLoopRunSound(true, true);
                        }, 2.228f);
                         
                        // After a 0.4 second delay the character moves 1.8 units over 1.5 seconds,
                        // so the lunge ends at 1.9 seconds.
                        _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
                        // When the background speed change completes, SlowDown brings the
                        // character back by the same 1.8 units over 2 seconds. Only after that
                        // does the base right-answer handling run.
                        _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() => { SlowDown(_chaseDistance, _backTime, () => { base.OnAnswerRight(item); }); }, 2, 1);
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
        /// Loops with no exit of its own: the effect is shown for 0.5 seconds and hidden for 1
        /// second, a 1.5 second cycle.
        /// </summary>
        private IEnumerator PlayBreatheEffect()
        {
            while (true)
            {
                EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(0.5f);
                EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(1f);
            }
        }

        /// <summary>
        /// Tweens RunSpeed from 1 down to 0 and moves the character left by dis, both over time
        /// seconds. The callback is tied to the move, not to the speed tween.
        /// </summary>
        private void SlowDown(float dis, float time, System.Action action)
        {
            EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            DOTween.To(() =>
            {
                return 1f;
            }, x =>
            {
                _characterAni.SetFloat("RunSpeed", x);
            }, 0, time).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -dis, time).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject)
                .OnComplete(() => { action?.Invoke(); });
        }

        /// <summary>
        /// Runs the catch timeline. The background stops and the enemy moves one unit and collapses
        /// at about 1 second. The camera then moves to CameraEnd and the character brakes at 1.5
        /// seconds, dashes from 2 to 2.9 seconds, and celebrates at 3.1 seconds. The base
        /// right-answer handling runs at about 4.6 seconds.
        /// </summary>
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
#region 确定好位置
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f);
            }, 1f, 1f); ;
#endregion

            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right , 1f).SetDelay(0.4f).
                SetEase(Ease.InOutQuad).SetLink(_enemyAnima.gameObject);
            _enemyRunEffect.SetActive(false);
            yield return Coro.Wait(1);
            _enemyAnima.SetTrigger("累趴");
            AddCoroutine(PlayBreatheEffect());
            PlayLoopRunSound(false, true);
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
            yield return Coro.Wait(0.5f);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(0.5f);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1), _chaseTime * 0.6f).
                SetEase(Ease.Linear).SetLink(_characterAni.gameObject);
            // Waits 0.9 + 0.2 = 1.1 seconds, so the dash has finished before the run effects are
            // hidden.
            yield return Coro.Wait(_chaseTime * 0.6f + 0.2f);
            EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // Turns the character toward a point 10 units along negative Z from where it stands.
            _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0, 0, -10), 0.3f).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);
            base.OnAnswerRight(item);
        }
    }
}
