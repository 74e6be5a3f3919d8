/*
 * Runs a chase round game in which each correct answer makes the character sprint ahead of a
 * fleeing enemy, and the final answer plays a scripted catch. FindGameObject and InitData look up
 * the animators, camera and effect objects, Load swaps in the chase animator controller, and
 * InitItems places the four answer items. OnAnswerRight increments _currentRoundCount and compares
 * it with RoundCount. Before the last round it moves the character forward and then back through
 * SlowDown, and only then calls the base handler. On the last round it hands control to the
 * GoCatch coroutine, which calls the base handler itself once the catch animation ends.
 */
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsYueFei0502Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsYueFei0502Block);

        private Animator _characterAni;
        private Animator _enemyAnima;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private GameObject _breatheEffect;
        private GameObject _normalRunEffect;
        private GameObject _enemyRunEffect;
        private GameObject _fastRunEffect;
        private GameObject _boomEffect;
        private ZhuiZhu_Snow1Widget _sceneWidget;

        /// <summary>
        /// SlowDown uses this duration to move the character back by _chaseDistance, so each
        /// non-final round ends with the character where it started.
        /// </summary>
        private readonly float _backTime = 2f;
        private readonly float _chaseTime = 1.5f;
        private readonly float _chaseDistance = 2f;
        /// <summary>
        /// GoCatch adds 1 to this value, so the final dash covers 3.1 units in _chaseTime * 0.6 =
        /// 0.9 s.
        /// </summary>
        private readonly float _catchDistance = 2.1f;
        private readonly float _breatheTime = 1.5f;
        

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _enemyAnima = FindObjectInGame<Animator>("小寒_NOani_0");
            _enemyAnima.SetTrigger("Run");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _breatheEffect = FindObjectInGame("小寒_NOani_0/喘气特效");
            _enemyRunEffect = FindObjectInGame("小寒_NOani_0/走路特效");

            _normalRunEffect= FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }
        

        protected override void InitData()
        {
            base.InitData();
            // A single pursue effect instance is used for every answer and is always reached as
            // _itemEffectTrans[0].
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
            _characterAni = FindObjectInGame<Animator>("多宝_NOani_0");
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();

            // The loaded controller is wrapped in an AnimatorOverrideController. It is skipped if
            // the load failed or the block was destroyed while awaiting, and the character then
            // keeps its existing controller.
            var anim = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/多宝跑步追逐.controller", Token);
            if (anim.IsLoaded && !Destroyed)
            {
                var overrideController = new AnimatorOverrideController(anim.Result);
                _characterAni.runtimeAnimatorController = overrideController;    
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhuiZhu_Snow1Widget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }

        protected override void InitItems(List<string> words)
        {
            // These set the parents of the first four items before base.InitItems runs, so Items
            // must hold at least four entries by this point.
            Items[0].transform.parent.localPosition = new Vector3(-200, 530, 0);
            Items[1].transform.parent.localPosition = new Vector3(0, 440, 0);
            Items[2].transform.parent.localPosition = new Vector3(75, 245, 0);
            Items[3].transform.parent.localPosition = new Vector3(0, 50, 0);
            base.InitItems(words);
        }

        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound(true);
            // Parks the effect at the point OnSetPos gives for the boost effect under the scene
            // camera. OnAnswerRight's From() tween uses this position as its destination.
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
            // Hiding and then showing the holders restarts the boost effect instead of leaving a
            // running one untouched. Toggling the object below does the same for the item effect.
            App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            Transform trans = _itemEffectTrans[0];
            GameObject obj = trans.gameObject;
            obj.SetActive(false);
            obj.SetActive(true);
            
            // From() makes the item's position the tween's start, so the effect flies from the
            // answered item back to its parked spot over 1 s.
            trans.DOMove(item.transform.position, 1).From().OnComplete(() =>
            {
                PlayPursueFlyFeedbackEffectSound();
                AddTimeOut(() =>
                {
                    App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                    App.Main.EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                    // Ramps the RunSpeed parameter from 0 to 1 over 0.5 s and fires the reach
                    // trigger once it reaches full speed.
                    DOTween.To(() => 0f, x => _characterAni.SetFloat("RunSpeed", x), 1f, 0.5f).SetEase(Ease.InOutQuad).OnComplete(() =>
                    {
                        _characterAni.SetTrigger("伸手");
                    }).SetLink(_characterAni.gameObject);
                    PlayLoopRunSound(false);
                    PlayRunSpeedUpSound();
                    
                    // On the final round the chase and SlowDown are skipped, and the return keeps
                    // base.OnAnswerRight from running here because GoCatch calls it at the end.
                    if ( _currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                        return;
                    }

                    AddTimeOut(() => { PlayLoopRunSound(); }, 2.228f);
                    _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime)
                        .SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
                    // The next round starts only after the background speed-up callback and the
                    // full SlowDown back-move have finished.
                    _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
                    {
                        SlowDown(_chaseDistance, _backTime, () =>
                        {
                            base.OnAnswerRight(item);
                        });
                    }, 2, 1);
                }, 0.5f);
            }).SetLink(obj);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }

        /// <summary>
        /// Waits _breatheTime, then loops forever with the effect shown for 0.6 s and hidden for 1
        /// s, a 1.6 s cycle.
        /// </summary>
        IEnumerator PlayBreatheEffect()
        {
            yield return Coro.Wait(_breatheTime);
            while (true)
            {
                App.Main.EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(0.6f);
                App.Main.EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(1f);
            }
        }

        /// <summary>
        /// Ramps RunSpeed from 1 to 0 while moving the character left by dis over the same time.
        /// The callback fires on completion of the move, and SetLink kills both tweens with the
        /// character's object.
        /// </summary>
        void SlowDown(float dis,float time,System.Action action)
        {
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            DOTween.To(() => 1f, x => _characterAni.SetFloat("RunSpeed", x), 0f, time).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -dis, time).SetEase(Ease.InOutQuad).OnComplete(()=>
            {
                action?.Invoke();
            }).SetLink(_characterAni.gameObject);
        }
        
        /// <summary>
        /// The sequence runs in order: the background stops, the enemy drifts 1 unit and collapses,
        /// and the camera moves to the end point. The character then brakes, dashes 3.1 units, and
        /// celebrates facing −z, about 5.1 s of waits in all before the base handler.
        /// </summary>
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f);
            }, 1,1);
            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right * 1f, 1f)
                .SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_enemyAnima.gameObject);
            _enemyRunEffect.SetActive(false);
            yield return Coro.Wait(1f);
            _enemyAnima.SetTrigger("累趴");
            AddCoroutine(PlayBreatheEffect());
            PlayLoopRunSound(false);
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
            yield return Coro.Wait(0.5f);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(0.5f);
            _characterAni.gameObject.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance+1), _chaseTime * 0.6f)
                .SetEase(Ease.Linear).SetLink(_characterAni.gameObject);
            // Waits the 0.9 s dash plus 0.2 s so the dash has finished before the run effects are
            // hidden.
            yield return Coro.Wait(_chaseTime * 0.6f+0.2f);
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            App.Main.EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // Looking at a point 10 units along −z turns the character to face that direction over
            // 0.3 s.
            _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0, 0, -10), 0.3f).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);
            base.OnAnswerRight(item);
        }
    }
}
