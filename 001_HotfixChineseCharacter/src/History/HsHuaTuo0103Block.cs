/*
 * Runs a chase round: each right answer flies the item effect from the answered item into the
 * running character, which sprints ahead and drifts back while the scrolling background speeds up,
 * and only then passes the answer to the base class. InitData, FindGameObject and Load gather the
 * animators, camera, effects and a run animator controller, and InitGameData starts the background
 * scrolling. OnAnswerRight and GoCatch share the round counter. When it reaches RoundCount,
 * GoCatch ends the chase: the enemy collapses, the camera swings to its end point, and the
 * character closes in and celebrates.
 */
using UnityEngine;
using System.Collections;
using App.Main;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using Object = UnityEngine.Object;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.History
{
    public class HsHuaTuo0103Block : HsGameBaseBlock
    {
        public new const string NAME = "HsHuaTuo0103Block";
        
        /// <summary>
        /// Used only plus one: the final dash in GoCatch covers 3.3 + 1 = 4.3 units.
        /// </summary>
        private readonly float _catchDistance = 3.3f;
        /// <summary>
        /// The character sprints this far forward on each non-final right answer, and SlowDown
        /// moves it back the same distance, so its position is restored between rounds.
        /// </summary>
        private readonly float _chaseDistance = 2f;

        /// <summary>
        /// The forward sprint takes this long; GoCatch scales it by 0.6 for a 0.9 s final dash.
        /// </summary>
        private readonly float _chaseTime = 1.5f;
        private readonly float _backTime = 2f;

        private Animator _characterAni;
        private Animator _enemyAnima;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;

        private ZhuiZhu_FieldWidget _sceneWidget;

        private GameObject _breatheEffect;

        private GameObject _normalRunEffect;
        private GameObject _enemyRunEffect;
        private GameObject _fastRunEffect;
        private GameObject _boomEffect;

        public HsHuaTuo0103Block() : base()
        {
            
        }

        protected override void InitData()
        {
            base.InitData();
            
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;

            _characterAni = FindObjectInGame<Animator>("多宝_NOani_0");
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            
            _enemyAnima = FindObjectInGame<Animator>("汉字@小鹿_互动_跑步");
            // The enemy starts running as soon as it is found, before any answer.
            _enemyAnima.SetTrigger("Run");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            
            _breatheEffect = FindObjectInGame("汉字@小鹿_互动_跑步/喘气特效");
            _enemyRunEffect = FindObjectInGame("汉字@小鹿_互动_跑步/走路特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();

            //播放角色动画
            var resProvider = AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/多宝跑步追逐.controller", Token);
            var res = await resProvider;
            // The controller is applied only if loading succeeded and the block was not destroyed
            // during the await; otherwise the character keeps its current controller.
            if (res.IsLoaded && !Destroyed)
            {
                var animatorController = new AnimatorOverrideController(res.Result);
                _characterAni.runtimeAnimatorController = animatorController;
            }
            
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            // This widget holds the background auto-move controller that OnAnswerRight and GoCatch
            // use to speed up and stop the scenery.
            _sceneWidget = AddWidget<ZhuiZhu_FieldWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }

        protected override void InitItems(List<string> words)
        {
            //设置所有var的位置
            Items[0].transform.parent.localPosition = new Vector3(-200, 530, 0);
            Items[1].transform.parent.localPosition = new Vector3(0, 440, 0);
            Items[2].transform.parent.localPosition = new Vector3(75, 245, 0);
            Items[3].transform.parent.localPosition = new Vector3(0, 50, 0);
            // The item parents are placed before the base call; Items 0 to 3 are indexed, so at
            // least four items must exist.
            base.InitItems(words);
        }
        
        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound(true);
            // The single item effect rests at the boom effect's position converted by OnSetPos
            // through the scene camera; each right answer tweens it from the item back to this
            // spot.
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
            // The count is raised at once, and the RoundCount check inside the later callback sees
            // the updated value.
            _currentRoundCount++;
            PlayPursueFlyTrailEffectSound();
            EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            var itemTrans = _itemEffectTrans[0];
            var itemGO = itemTrans.gameObject;
            itemGO.SetActive(false);
            itemGO.SetActive(true);
            // From() starts the effect at the answered item and moves it for 1 s back to its
            // resting spot; the rest of the answer runs in the completion callback.
            itemTrans.DOMove(item.transform.position, 1f).From().OnComplete(() =>
            {
                PlayPursueFlyFeedbackEffectSound();
                AddTimeOut(()=> {
                    EffectManager.HideHolders(_fastRunEffect.name,_fastRunEffect);
                    EffectManager.ShowHolders(_fastRunEffect.name,_fastRunEffect);
                    // RunSpeed blends from 0 to 1 over 0.5 s, then the 伸手 trigger fires; SetLink
                    // kills the tween if the character object is destroyed.
                    DOTween.To(() => 0f, x => { _characterAni.SetFloat("RunSpeed", x); }, 1f, 0.5f).SetEase(Ease.InOutQuad).OnComplete(()=> { _characterAni.SetTrigger("伸手"); }).SetLink(_characterAni.gameObject);
                    
                    PlayLoopRunSound(false);
                    PlayRunSpeedUpSound();
                    
                    // On the last right answer the chase finishes in GoCatch instead of sprinting
                    // and returning.
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                    }
                    else
                    {
                        AddTimeOut(()=>
                        {
                            PlayLoopRunSound(true);
                        }, 2.228f);
                        // The character moves forward 2 units over 1.5 s after a 0.4 s delay;
                        // SlowDown later takes it back the same 2 units over 2 s.
                        _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
                        _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(()=>
                        {
                            // base.OnAnswerRight is deferred until the character has slid back to
                            // its start.
                            SlowDown(_chaseDistance, _backTime, () => base.OnAnswerRight(item));
                        },2f, 1f);
                    }
                }, 0.5f);

            }).SetLink(itemGO);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }

        private IEnumerator PlayBreatheEffect()
        {
            // After a 0.9 s lead-in the effect cycles 0.6 s on and 1 s off, a 1.6 s period, and
            // the loop has no exit of its own.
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
        /// Reverses a sprint. It hides the fast-run effect, eases RunSpeed from 1 to 0, and moves
        /// the character back by dis over the same time. It invokes action, which may be null, when
        /// the move completes.
        /// </summary>
        private void SlowDown(float dis, float time, System.Action action)
        {
            EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            DOTween.To(() => 1f, x => { _characterAni.SetFloat("RunSpeed", x); }, 0f, time).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -dis, time).SetEase(Ease.InOutQuad).OnComplete(() =>
            {
                action?.Invoke();
            }).SetLink(_characterAni.gameObject);
        }
        

        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(
                () => { _sceneWidget.backgroundAutoMoveCtrl.OnStop(null); }, 1f, 1f);
            // The enemy pulls 2.3 units ahead, then collapses after the 1 s wait below.
            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right * 2.3f, 1f).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_enemyAnima.gameObject);
            _enemyRunEffect.SetActive(false);
            yield return Coro.Wait(1);
            _enemyAnima.SetTrigger("累趴");
            AddCoroutine(PlayBreatheEffect());
            PlayLoopRunSound(false);
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject);
            yield return Coro.Wait(0.5f);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(0.5f);
            // Final dash: 4.3 units over 0.9 s; the wait below adds 0.2 s, so the dash ends before
            // the celebration.
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance+1), _chaseTime * 0.6f).SetEase(Ease.Linear).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(_chaseTime * 0.6f + 0.2f);
            EffectManager.HideHolders(_fastRunEffect.name,_fastRunEffect);
            EffectManager.HideHolders(_normalRunEffect.name,_normalRunEffect);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // Looking at a point 10 units toward negative z turns the character to face that way.
            _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0, 0, -10), 0.3f).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);
            // The answer reaches the base only after the whole sequence, 4.6 s of waits in total.
            base.OnAnswerRight(item);
        }
    }
}
