/*
 * Runs a chase scene as a round-based game. The character runs after an enemy while the background
 * scrolls by itself. On each right answer an effect flies from the answered item to the boost
 * effect's spot, and the run animation speeds up. Earlier rounds then make a short lunge forward
 * and slow back to the start before the round completes; the final round runs the GoCatch
 * coroutine instead. In GoCatch the enemy collapses, the camera swings to an end point and the
 * character catches up and celebrates. Load swaps the character's animator controller once the
 * base load finishes, and the timed sequences rely on Coro.Wait, AddTimeOut and DOTween delays.
 */
using App.Main;
using UnityEngine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using static Hotfix.AppCore;
using System.Collections;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCaoChong0502Block : HsGameBaseBlock
    {
        /// <summary>
        /// Final catch run covers _catchDistance + 1 = 4 units; a normal lunge moves 2 units over
        /// 1.5s and returns over 2s.
        /// </summary>
        private readonly float _catchDistance = 3f;
        private readonly float _chaseDistance = 2.0f;
        private readonly float _chaseTime = 1.5f; 
        private readonly float _backTime = 2f; 
        public const string NAME = nameof(HsCaoChong0502Block);
        private Animator _characterAni;
        private ZhuiZhu_StreetChunQiuWidget _sceneWidget;
        private Animator _enemyAnima;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private GameObject _breatheEffect;//寒露喘气特效 
        private GameObject _normalRunEffect; //普通跑步音效
        private GameObject _enemyRunEffect; //寒露拖步点地音效
        private GameObject _fastRunEffect; //多宝加速跑音效
        private GameObject _boomEffect; //爆炸特效

        protected override void InitData()
        {
            base.InitData();
            // One shared item effect, used later as the flying effect via _itemEffectTrans[0].
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
            _characterAni = FindObjectInGame<Animator>("多宝_NOani_0");
        }
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _enemyAnima = FindObjectInGame<Animator>("寒露_NOani_0");
            // The enemy starts running as soon as it is found.
            _enemyAnima.SetTrigger("Run");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _breatheEffect = FindObjectInGame("寒露_NOani_0/喘气特效");
            _enemyRunEffect = FindObjectInGame("寒露_NOani_0/走路特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhuiZhu_StreetChunQiuWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();//背景可以自动移动
        }
        protected override void InitItems(System.Collections.Generic.List<string> words)
        {
            // Fixed layout for the four item parents, set before the base setup runs; Items must
            // hold at least four entries.
            Items[0].transform.parent.localPosition = new Vector3(-200f, 530f, 0f);
            Items[1].transform.parent.localPosition = new Vector3(0f, 440f, 0f);
            Items[2].transform.parent.localPosition = new Vector3(75f, 245f, 0f);
            Items[3].transform.parent.localPosition = new Vector3(0f, 50f, 0f);
            base.InitItems(words);
        }
        protected override async UniTask Load()
        {
            //把预制体更换成可以播放动画的预制体
            await base.Load().SuppressCancellationThrow();
            // Base load cancellation is swallowed, so the controller swap still checks IsLoaded
            // and Destroyed before touching the character.
            var res = await Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/多宝跑步追逐.controller", Token);
            if (res.IsLoaded && !Destroyed)
            {
                AnimatorOverrideController overrideVer = new AnimatorOverrideController(res.Result);
                _characterAni.runtimeAnimatorController = overrideVer;
            }
        }
        protected override void OnFirstInitItem()
        {
            // The flying effect is parked at the camera-mapped position of the boost effect, where
            // each flight ends.
            PlayLoopRunSound(true, true);//播放奔跑音效
            //将爆炸特效的位置设置为气泡位置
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

            // Hiding then showing restarts the holder effect; the SetActive toggle below does the
            // same for the flying effect.
            EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            EffectManager.ShowHolders(_boomEffect.name, _boomEffect);

            var flyItem = _itemEffectTrans[0];
            var flyEffect = flyItem.gameObject;
            flyEffect.SetActive(false);
            flyEffect.SetActive(true);
            // From() makes the effect travel from the answered item back to its parked position
            // over 1s.
            flyItem.DOMove(item.transform.position, 1f).From().OnComplete(()=>{
                //播放喷气音效
                PlayPursueFlyFeedbackEffectSound();
                AddTimeOut(() =>
                {
                    EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                    EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                    // RunSpeed ramps 0 to 1 over 0.5s, then the 伸手 trigger fires.
                    DOTween.To(() => 0f, x =>
                    {
                        _characterAni.SetFloat("RunSpeed", x);
                    }, 1f, 0.5f).SetEase(Ease.InOutQuad).OnComplete(() =>
                         {
                             _characterAni.SetTrigger("伸手");
                         }).SetLink(_characterAni.gameObject);
                    PlayLoopRunSound(false, true);
                    PlayRunSpeedUpSound();//加速播放背景音
                    if (_currentRoundCount == RoundCount)
                    {
                        //多宝伸手出场景抓住
                        AddCoroutine(GoCatch(item));
                    }
                    else
                    {
                        //播放跑步音效
                        AddTimeOut(()=>PlayLoopRunSound(true, true),2.228f);
                        // Blendable move lets this +2 lunge stack with SlowDown's −2, so the
                        // character ends where it started.
                        _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
                        //背景与追逐同步移动
                        _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
                        {
                            // Round completion waits until the slow-down finishes.
                            SlowDown(_chaseDistance, _backTime, () => base.OnAnswerRight(item));
                        }, 2, 1);
                    }
                }, 0.5f);
            }).SetLink(flyEffect);
        }
        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }

        #region BreatheEffect
        /// <summary>
        /// After 0.9s it shows the breath effect for 0.6s and hides it for 1s, a 1.6s cycle that
        /// never ends on its own.
        /// </summary>
        IEnumerator PlayBreatheEffect()
        {
            yield return Coro.Wait(0.9f);
            while (true)
            {
                //播放呼吸
                EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(0.6f);
                EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(1f);
            }
        }
        #endregion

        #region Speed
        /// <summary>
        /// Ramps RunSpeed from 1 to 0 while moving back by dis over the same time; with dis 2 and
        /// time 2 the character returns 2 units in 2s, and the callback runs only once the move
        /// completes.
        /// </summary>
        private void SlowDown(float dis, float time, System.Action action)
        {
            EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            DOTween.To(() => 1f, x =>
            {
                _characterAni.SetFloat("RunSpeed", x);
            }, 0f, time).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);

            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -dis, time).SetEase(Ease.InOutQuad).OnComplete(() =>
            {
                action?.Invoke();
            }).SetLink(_characterAni.gameObject);
        }
        #endregion

        //多宝伸手出场景抓住
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            //背景停止
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                _sceneWidget.backgroundAutoMoveCtrl.OnStop(null,0.2f);
            }, 1, 1);

            // Starts at 0.4s and lasts 1s, so the enemy stops just after the 1s wait when it
            // collapses.
            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right * 2f, 1f).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_enemyAnima.gameObject);
            _enemyRunEffect.SetActive(false);
            yield return Coro.Wait(1f);
            _enemyAnima.SetTrigger("寒露累趴");
            //播放听力时播放的特效
            AddCoroutine(PlayBreatheEffect());

            PlayLoopRunSound(false, true);

            // The camera moves to the end point from 1s to 2s; the brake fires at 1.5s.
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject);
            yield return Coro.Wait(0.5f);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();//播放刹车音效

            yield return Coro.Wait(0.5f);
            // From 2s the character runs 4 units linearly over 0.9s; the next wait of 1.1s leaves
            // 0.2s after it stops.
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1), _chaseTime * 0.6f).SetEase(Ease.Linear).SetLink(_characterAni.gameObject);

            yield return Coro.Wait(_chaseTime * 0.6f + 0.2f);
            EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);

            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // Looking at a point 10 units along −z turns the character to face that direction.
            _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0f, 0f, -10f), 0.3f).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);
            // The round completes 1.5s after the celebration starts, about 4.6s into the
            // coroutine.
            base.OnAnswerRight(item);
        }
    }
}
