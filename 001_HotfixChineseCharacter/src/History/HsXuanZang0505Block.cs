/*
 * Stages a word round as a snow chase: a character runs ahead of a pursuer while the background
 * scrolls. Load swaps in a chase animator controller, and OnFirstInitItem starts the looping run
 * sound and parks the item effect over the boost effect. Each right answer flies that effect in
 * from the tapped item, restarts the boost and ramps RunSpeed up. Before the last round the
 * character surges right by _chaseDistance, and SlowDown then moves it back the same distance
 * before base.OnAnswerRight runs. On the last round GoCatch takes over: the pursuer collapses, the
 * camera moves to CameraEnd and the character runs past and celebrates.
 */
namespace Hotfix.ChineseCharacter.History
{
    using App.Main;
    using Cysharp.Threading.Tasks;
    using DG.Tweening;
    using ILRuntime.Redstone;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using static XPI.Res;
    public class HsXuanZang0505Block:HsGameBaseBlock
    {
        public const string NAME = nameof(HsXuanZang0505Block);
        private Animator _enemyAnima;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private GameObject _breatheEffect;
        private GameObject _normalRunEffect;
        private GameObject _enemyRunEffect;
        private GameObject _fastRunEffect;
        private GameObject _boomEffect;
        private Animator _characterAni;
        private ZhuiZhu_Snow1Widget _sceneWidget;
        // 追逐距离
        private readonly float _catchDistance = 2.3f;
        //被追后 一次追逐的距离
        private readonly float _chaseDistance = 1.8f;
        // 追逐的时间
        private readonly float _chaseTime = 1.5f;
        // 逃跑的时间
        private readonly float _backTime = 2f;
        // 超越大雪的距离
        private readonly float _moveMore = 0.8f;
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _enemyAnima = FindObjectInGame<Animator>("大雪_NOani_0");
            // The pursuer starts its run animation as soon as it is found, before any round
            // begins.
            _enemyAnima.SetTrigger("Run");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _breatheEffect = FindObjectInGame("大雪_NOani_0/喘气特效");
            _enemyRunEffect = FindObjectInGame("大雪_NOani_0/走路特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
            // Load assigns the override controller to this animator, and every answer handler
            // drives its triggers and RunSpeed.
            _characterAni = FindObjectInGame<Animator>("多宝_NOani_0");
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            // The widget scrolls the background; its backgroundAutoMoveCtrl is sped up on each
            // answer and stopped in GoCatch.
            _sceneWidget = AddWidget<ZhuiZhu_Snow1Widget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }
        protected override void InitItems(List<string> words)
        {
            Items[0].transform.parent.localPosition = new Vector3(-200f, 530, 0);
            Items[1].transform.parent.localPosition = new Vector3(0f, 440, 0);
            Items[2].transform.parent.localPosition = new Vector3(75f, 245, 0);
            Items[3].transform.parent.localPosition = new Vector3(0, 50, 0);
            base.InitItems(words);
        }
        /// <summary>
        /// 动态换连
        /// </summary>
        /// <returns></returns>
        protected override async UniTask Load()
        {
            // SuppressCancellationThrow returns instead of throwing when the base load is
            // cancelled, so the controller load still starts, and the Destroyed check decides
            // whether to apply it.
            await base.Load().SuppressCancellationThrow();
            //加载覆盖的controller动画
            var overrideAnimControllerRes = await AppCore.Res.LoadAsync<RuntimeAnimatorController>(
                "historystory.seg/animator/多宝跑步追逐.controller", Token);
            if (!Destroyed && overrideAnimControllerRes.IsLoaded)
            {
                var overrideAnimController = new AnimatorOverrideController(overrideAnimControllerRes.Result);
                _characterAni.runtimeAnimatorController = overrideAnimController;
            }
        }
        protected override void OnFirstInitItem()
        {
            //第一次进入播放一次非消耗循环音效
            PlayLoopRunSound();
            // Sets the single item effect to the boost effect's position as converted by OnSetPos;
            // each right answer tweens it from the tapped item back to here.
            _itemEffectTrans[0].position = OnSetPos(_boomEffect.transform.position, _sceneCamera);
        }
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            //正确改成不可点击
            item.SpecialHide();
            // Counted before the tweens start, so the delayed check against RoundCount already
            // includes this answer.
            _currentRoundCount += 1;
            //音频播放
            PlayPursueFlyTrailEffectSound();
            //隐藏多宝加速特效
            App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            //显示多宝加速特效
            App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            var earthEffectTrans = _itemEffectTrans[0];
            var earthEffectObj = earthEffectTrans.gameObject;
            earthEffectObj.SetActive(false);
            earthEffectObj.SetActive(true);

            // From() makes the tween start at the item's position and end at the effect's current
            // position, so the effect flies from the item to the boost point.
            earthEffectTrans.DOMove(item.transform.position, 1f)
                .From()
                 .OnComplete(() =>
                 {
                     PlayPursueFlyFeedbackEffectSound();
                     AddTimeOut(() =>
                     {
                         //隐藏加速跑特效
                         App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                         //显示加速跑特效
                         App.Main.EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                         //跑步速度动画
                         DOTween.To(() => 0f, x => {
                             _characterAni.SetFloat("RunSpeed", x);
                         }, 1f, 0.5f).SetEase(Ease.InOutQuad).OnComplete(() => 
                         {
                             _characterAni.SetTrigger("伸手");
                         }).SetLink(_characterAni.gameObject);
                         PlayLoopRunSound(false);
                         PlayRunSpeedUpSound();
                         // Only the final round goes to GoCatch; earlier rounds surge and fall
                         // back so the character ends each round where it started.
                         if (_currentRoundCount == RoundCount)
                         {
                             AddCoroutine(GoCatch(item));
                         }
                         else
                         {
                             // The looping run sound, stopped just above, is restarted 2.228 s
                             // later.
                             AddTimeOut(() =>
                             {
                                 PlayLoopRunSound();
                             }, 2.228f);

                             // Moves the character right by 1.8 units over 1.5 s, starting after
                             // 0.4 s; SlowDown later moves it back by the same amount.
                             _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance
                             , _chaseTime)
                                 .SetEase(Ease.InOutQuad).SetDelay(0.4f).SetLink(_characterAni.gameObject);
                             // The callback given to OnSpeed runs SlowDown, and SlowDown's
                             // completion finally hands the answer to the base class.
                             _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
                             {
                                 SlowDown(_chaseDistance, _backTime,()=>
                                 {
                                     base.OnAnswerRight(item);
                                 });
                             }, 2, 1);
                         }
                     }, 0.5f);
                 })
                 .SetLink(earthEffectObj);
        }
        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }
        /// <summary>
        /// 大雪追逐结束
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            // The background is sped up, and its callback stops the scroll with 0.2, while the
            // pursuer drifts 1 unit right over 1 s after a 0.4 s delay.
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                //减缓速度
                _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f);
            }, 1f, 1f);
            //敌人速度变快
             _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right, 1f)
                .SetEase(Ease.InOutQuad).SetDelay(0.4f).SetLink(_enemyAnima.gameObject);
            // The pursuer's walking effect is turned off as it starts to tire.
            _enemyRunEffect.SetActive(false);
            yield return Coro.Wait(1f);
            _enemyAnima.SetTrigger("累趴");
            // Runs in parallel, so the breathing loop keeps going while the rest of the ending
            // plays.
            AddCoroutine(PlayBreatheEffect());
            PlayLoopRunSound(false);
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles,1f).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position,1).SetLink(_sceneCamera.gameObject);
            yield return Coro.Wait(0.5f);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(0.5f);
            // Runs the character 2.3 + 1 = 3.3 units in 1.5 × 0.6 = 0.9 s; the wait adds 0.2 s so
            // the run ends before the run effects are hidden.
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1), _chaseTime * 0.6f)
                .SetEase(Ease.Linear).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(_chaseTime * 0.6f + 0.2f);
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            App.Main.EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);

            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // Turns the character over 0.3 s toward a point 10 units back along -z.
            _characterAni.transform.DOLookAt(_characterAni.transform.position +
                new Vector3(0, 0.0f, -10f), 0.3f).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);
            // The base right-answer handling is delayed until the celebration has played for 1.5
            // s.
            base.OnAnswerRight(item);
        }
        /// <summary>
        /// 减速
        /// </summary>
        private void SlowDown(float dis,float time,System.Action action)
        {
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            DOTween.To(() => 1f, x => {
                _characterAni.SetFloat("RunSpeed", x);
            }, 0f, time).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -dis, time)
                .SetEase(Ease.InOutQuad).OnComplete(() =>
                {
                    action?.Invoke();
                })
                .SetLink(_characterAni.gameObject);
        }
        /// <summary>
        /// 播放喘气特效
        /// </summary>
        /// <returns></returns>
        IEnumerator PlayBreatheEffect()
        {
            // Waits 0.9 s, then repeats a 1.6 s cycle: the breath effect shows for 0.6 s and hides
            // for 1 s. The loop never exits by itself and runs until the coroutine is stopped.
            var waitTime = 0.9f;
            yield return Coro.Wait(waitTime);
            while(true)
            {
                App.Main.EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(0.6f);
                App.Main.EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(1f);
            }
        }
    }
}
