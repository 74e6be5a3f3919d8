/*
 * Runs a chase round game: the character runs after an enemy over an auto-moving background. Each
 * right answer restarts a boost effect and flies the item effect back from the item to it. It then
 * speeds up the character's run and moves it forward. On rounds before the last, the background
 * speed-up callback eases the character back by the same distance and then calls the base
 * right-answer handling. The last round runs GoCatch instead, which stops the background, makes
 * the enemy collapse and brings the character up to it. Load replaces the character's animator
 * controller with an override built from a loaded controller.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using DG.Tweening;
using UnityEngine;


namespace Hotfix.ChineseCharacter.History
{
    public class HsJingKe0502Block : HsGameBaseBlock
    {
        private readonly float _breatheTime1f;
        private Animator _characterAni;
        private ZhuiZhu_StreetChunQiuWidget _sceneWidget;
        public new const string NAME = "HsJingKe0502Block";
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
            _characterAni = FindObjectInGame<Animator>("多宝_NOani_0");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhuiZhu_StreetChunQiuWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }
        
        protected override void InitItems(List<string> words)
        {
            // Gives the four item slots a fixed layout before base setup, so Items needs at least
            // four entries.
            Items[0].transform.parent .localPosition = new Vector3(-200, 530, 0);
            Items[1].transform.parent .localPosition = new Vector3(0, 440, 0);
            Items[2].transform.parent .localPosition = new Vector3(75, 245, 0);
            Items[3].transform.parent .localPosition = new Vector3(0, 50, 0);
            base.InitItems(words);
        }
        
        protected override async UniTask Load()
        {
            // Cancellation of the base load is suppressed rather than thrown, so loading always
            // goes on to the controller. The IsLoaded and Destroyed check then keeps a block
            // destroyed during the await from being touched.
            await base.Load().SuppressCancellationThrow();
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/多宝跑步追逐.controller", Token);
            if (res.IsLoaded && !Destroyed)
            {
                var animatorOverrideController = new AnimatorOverrideController(res.Result);    //这一步是内部添加一个新的的动画覆盖。
                _characterAni.runtimeAnimatorController = animatorOverrideController;  //赋值进去动画控制器
            }
        }

        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound(true);
            // Parks the item effect at the screen point of the boost effect. OnAnswerRight tweens
            // it From the item to this spot, so this position is where each flight ends.
            _itemEffectTrans[0].position = OnSetPos(_boomEffect.transform.position, _sceneCamera);
        }
        
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        /// <summary>
        /// Chase distances and times in local units and seconds: a round moves forward 2 over 1.5 s
        /// and back 2 over 2 s, and the catch covers 2.1 + 1 = 3.1.
        /// </summary>
        private readonly float _catchDistance = 2.1f;
        private readonly float _chaseDistance = 2f;
        private readonly float _chaseTime = 1.5f;
        private readonly float _backTime = 2f;
        
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            _currentRoundCount++;
            PlayPursueFlyTrailEffectSound();
            // Hiding and then showing the holders, and turning the object off and on, restarts
            // effects that may still be playing from the previous round.
            EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            
            var effectTrans = _itemEffectTrans[0];
            var effectObj = effectTrans.gameObject;
            effectObj.SetActive(false);
            effectObj.SetActive(true);
            effectTrans.DOMove(item.transform.position, 1).From().OnComplete(delegate
            {
                PlayPursueFlyFeedbackEffectSound();
                AddTimeOut(delegate
                {
                    EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                    EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                    // Ramps RunSpeed from 0 to 1 over 0.5 s, then fires the "伸手" trigger.
                    DOTween.To(() => 0.0f, x => { _characterAni.SetFloat("RunSpeed", x); }, 1f, .5f)
                        .SetEase(Ease.InOutQuad).OnComplete(() => { _characterAni.SetTrigger("伸手"); })
                        .SetLink(_characterAni.gameObject);
                    PlayLoopRunSound(false);
                    PlayRunSpeedUpSound();
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                    }
                    else
                    {
                        // The looping run sound stopped just above comes back after 2.228 s on
                        // rounds that continue the chase.
                        AddTimeOut(() => { PlayLoopRunSound(true); }, 2.228f);
                        // The tweens are blendable, so this forward move and the later move back
                        // in SlowDown add together. Once both finish, the character's local x is
                        // back where the round started.
                        _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime)
                            .SetDelay(0.4f)
                            .SetEase(Ease.InOutQuad)
                            .SetLink(_characterAni.gameObject); //追
                        // This callback calls OnAnswerRight of the base class, so it does not
                        // re-enter this override. Change with care.
                        _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(()=> SlowDown(_chaseDistance, _backTime, () => base.OnAnswerRight(item)), 2f);
                    }
                }, 0.5f);
            }).SetLink(effectObj);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }

        /// <summary>
        /// Starts after 0.9 s and then cycles every 1.6 s: shown for 0.6 s, hidden for 1 s. The
        /// loop has no exit of its own.
        /// </summary>
        IEnumerator PlayBreatheEffect()                 //累趴后播放喘气特效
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
        /// Ramps RunSpeed from 1 to 0 and moves the character back by dis, both over time. The
        /// action runs when the move completes and may be null.
        /// </summary>
        private void SlowDown(float dis, float time, System.Action action)
        {
            EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            DOTween.To(()=> 1f, x=> { _characterAni.SetFloat("RunSpeed", x); }, 0f, time).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (-dis), time).SetEase(Ease.InOutQuad).OnComplete(()=> { action?.Invoke(); }).SetLink(_characterAni.gameObject);
        }
        
        /// <summary>
        /// Timeline: the enemy moves right by 1 after 0.4 s and collapses at 1 s. The camera moves
        /// to the end point, and the brake trigger fires at 1.5 s. From 2 s the character closes
        /// 3.1 units in 0.9 s and turns toward negative z at 3.1 s. Base handling runs at 4.6 s.
        /// </summary>
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(()=> _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f), 1f, 1);
            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right, 1f)
                .SetDelay(0.4f)
                .SetEase(Ease.InOutQuad)
                .SetLink(_enemyAnima.gameObject); //追
            
            _enemyRunEffect.SetActive(false);   
            yield return Coro.Wait(1f); 
            _enemyAnima.SetTrigger("累趴");
            _enemyAnima.SetFloat("DownSpeed", 1);
            AddCoroutine(PlayBreatheEffect());
            
            PlayLoopRunSound(false);
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
            yield return Coro.Wait(0.5f);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(0.5f);
            
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1f), _chaseTime * 0.6f)
                .SetEase(Ease.Linear)
                .SetLink(_characterAni.gameObject); //跑路靠近立秋
            yield return Coro.Wait(_chaseTime * 0.6f + 0.2f);
            
            EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();

            // Looks at a point 10 units along negative z from the character, so the turn lasts 0.3
            // s whatever its current facing.
            _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0f, 0f, -10f),  0.3f).SetLink(_characterAni.gameObject);   //抓到后朝向玩家
            yield return Coro.Wait(1.5f);
            base.OnAnswerRight(item);
        }
        
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _enemyAnima = FindObjectInGame<Animator>("立秋_NOani_0");
            // The enemy is triggered to run as soon as it is found, before any round begins.
            _enemyAnima.SetTrigger("Run");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _breatheEffect = FindObjectInGame("立秋_NOani_0/喘气特效");
            _enemyRunEffect = FindObjectInGame("立秋_NOani_0/走路特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }
    }
}
