/*
 * Runs a chase game in which the character runs after an enemy while the scene background scrolls
 * on its own. Each correct answer restarts an energy-burst effect and flies the item effect from
 * the answered item back to its anchor. Then the `RunSpeed` animator float ramps from 0 to 1. In
 * non-final rounds the character dashes forward by `_chaseDistance`, and `SlowDown` eases the
 * speed back to 0 while returning it by the same distance, so each round starts from the same
 * spot. In the final round `GoCatch` stops the background, collapses the enemy and swings the
 * camera. The character closes the gap, and `base.OnAnswerRight` is called at the end.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsKuaFu0203Block : HsGameBaseBlock
    {
        public const string NAME = "HsKuaFu0203Block";

        /// <summary>
        /// `GoCatch` adds 1 to this for its final approach: 3.1 units over 0.9 seconds.
        /// </summary>
        private readonly float _catchDistance = 2.1f;   // 追上敌人的距离
        /// <summary>
        /// Used both forward in `OnAnswerRight` and backward in `SlowDown`, which keeps the
        /// character's net offset at zero per round.
        /// </summary>
        private readonly float _chaseDistance = 2f; // 追赶距离
        /// <summary>
        /// `GoCatch` scales this by 0.6, giving a 0.9-second final run.
        /// </summary>
        private readonly float _chaseTime = 1.5f;   // 追赶时间
        private readonly float _backTime = 2f;  // 每轮跳回时间
        private readonly float _endEffectDelayTime = 0.5f;  // 环境停止延迟时间

        private Animator _enemyAnima;   // 敌人动画
        private Animator _characterAni; // 主角动画
        private ZhuiZhu_CaveWidget _sceneWidget;    // 场景组件
        private Camera _sceneCamera;    // 摄像机
        private Transform _cameraEndPoint;  // 摄像机位置
        private GameObject _breatheEffect;  // 喘气特效物件
        private GameObject _normalRunEffect;  // 主角跑步特效
        private GameObject _enemyRunEffect;  // 敌人跑步特效
        private GameObject _fastRunEffect;  // 主角跑步加速特效
        private GameObject _boomEffect;  // 跳动爆炸特效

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
            _sceneWidget = AddWidget<ZhuiZhu_CaveWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }

        protected override void InitItems(List<string> words)
        {
            // 位置偏差纠正
            Items[0].transform.parent.localPosition = new Vector3(-200, 530, 0);
            Items[1].transform.parent.localPosition = new Vector3(0, 440, 0);
            Items[2].transform.parent.localPosition = new Vector3(75, 245, 0);
            Items[3].transform.parent.localPosition = new Vector3(0, 50, 0);
            base.InitItems(words);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _enemyAnima = FindObjectInGame<Animator>("房日兔_NOani_0");
            _enemyAnima.SetTrigger("Run");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _breatheEffect = FindObjectInGame("房日兔_NOani_0/喘气特效");

            _enemyRunEffect = FindObjectInGame("房日兔_NOani_0/走路特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();

            var res = await AppCore.Res
                .LoadAsync<RuntimeAnimatorController>(
                    "historystory.seg/animator/多宝跑步追逐.controller", Token);
            // The controller is assigned only if loading succeeded and the block was not destroyed
            // during the await; otherwise the character keeps its current controller.
            if (res.IsLoaded && !Destroyed)
            {
                var ani = new AnimatorOverrideController(res.Result);
                _characterAni.runtimeAnimatorController = ani;
            }
        }

        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound(true, true);
            // Anchors the item effect at the burst effect's screen point; the `From()` tween in
            // `OnAnswerRight` flies it back here from each answered item.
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
            // Incremented first, so the check inside the callback sees completed rounds: with
            // `RoundCount` 4 the fourth answer reaches 4 and runs `GoCatch`.
            _currentRoundCount++;
            PlayPursueFlyTrailEffectSound();
            // Hiding then showing restarts the burst effect even when it is still playing from the
            // previous answer; the same is done for the fast-run effect and the item effect's
            // GameObject.
            App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            var tf = _itemEffectTrans[0];
            var go = tf.gameObject;
            go.SetActive(false);
            go.SetActive(true);
            // `From()` reverses the tween, so the effect starts at the item and travels over 1
            // second to the position set in `OnFirstInitItem`.
            tf.DOMove(item.transform.position, 1f).From().SetLink(go).OnComplete(() =>
            {
                PlayPursueFlyFeedbackEffectSound();
                AddTimeOut(() =>
                {
                    App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                    App.Main.EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                    // Ramps `RunSpeed` from 0 to 1 over 0.5 seconds; the reach-out trigger fires
                    // only when the ramp completes.
                    DOTween.To(() => 0f, x => _characterAni.SetFloat("RunSpeed", x), 1f, 0.5f).SetEase(Ease.InOutQuad)
                        .OnComplete(() =>
                        {
                            _characterAni.SetTrigger("伸手");
                        }).SetLink(_characterAni.gameObject);
                    PlayLoopRunSound(false, true);
                    PlayRunSpeedUpSound();
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                    }
                    else
                    {
                        // Restarts the looping run sound 2.228 seconds after the speed-up sound
                        // starts.
                        AddTimeOut(() =>
                        {
                            PlayLoopRunSound(true,true);
                        }, 2.228f);
                        // The forward dash starts 0.4 seconds later and lasts `_chaseTime`.
                        _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime)
                            .SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
                        _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
                        {
                            // The base handler runs only after `SlowDown` has brought the
                            // character back, which is 2 seconds after the background speed
                            // callback fires.
                            SlowDown(_chaseDistance, _backTime, () =>
                            {
                                base.OnAnswerRight(item);
                            });
                        }, 2, 1);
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
        /// Loops with no exit: after 0.9 seconds it shows the breathing effect for 0.6 seconds and
        /// hides it for 1 second, a 1.6-second cycle.
        /// </summary>
        private IEnumerator PlayBreatheEffect()
        {
            yield return Coro.Wait(0.9f);
            while (true)
            {
                App.Main.EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(0.6f);
                App.Main.EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(1f);
            }
        }

        /// <summary>
        /// Mirrors the speed-up: `RunSpeed` eases from 1 to 0 while the character moves left by
        /// `dis`, both over `time`, and `action` fires when the move completes.
        /// </summary>
        private void SlowDown(float dis, float time, System.Action action)
        {
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            DOTween.To(() => 1f, x => _characterAni.SetFloat("RunSpeed", x), 0, time).SetEase(Ease.InOutQuad)
                .SetLink(_characterAni.gameObject);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -dis, time).SetEase(Ease.InOutQuad)
                .SetLink(_characterAni.gameObject).OnComplete(() =>
                {
                    action?.Invoke();
                });
        }

        /// <summary>
        /// Timeline: the enemy moves 1 unit, then at 1 second it collapses and the camera starts a
        /// 1-second move. The brake trigger fires at 1.5 seconds and the final run starts at 2
        /// seconds. The happy pose comes at 3.1 seconds and the base handler at about 4.6 seconds.
        /// </summary>
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            // 展示追到时刻
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() => { _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f); },
                1, 1);
            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right, 1f).SetDelay(0.4f).SetEase(Ease.InOutQuad)
                .SetLink(_enemyAnima.gameObject);
            _enemyRunEffect.SetActive(false);
            yield return Coro.Wait(1);
            _enemyAnima.SetTrigger("累趴");
            AddCoroutine(PlayBreatheEffect());
            PlayLoopRunSound(false, true);
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1)
                .SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1)
                .SetLink(_sceneCamera.gameObject);
            yield return Coro.Wait(0.5f);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(0.5f);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1),
                    _chaseTime * 0.6f)
                .SetEase(Ease.Linear).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(_chaseTime * 0.6f + 0.2f);
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            App.Main.EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // Turns the character toward the point 10 units along negative Z from where it stands.
            _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0, 0, -10), 0.3f,
                    AxisConstraint.None)
                .SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);

            base.OnAnswerRight(item);
        }
    }
}
