/*
 * Runs a chase round. Each right answer sends a pickup effect from the chosen item to the running
 * character and speeds up the character's run animation. It then plays either a short forward
 * chase that eases back or, on the last round, the catch sequence. Right-answer handling chains
 * tweens and timeouts, and the base OnAnswerRight is called only at the end of that chain: after
 * SlowDown brings the character back, or at the end of GoCatch. Animators, the camera and effects
 * are looked up in FindGameObject and InitData, and Load swaps in the chase animator controller
 * once it has loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI.Impl;
using static XPI.Res;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.History
{
    public class HsKuaFu0502Block : HsGameBaseBlock
    {
        /// <summary>
        /// Used only in GoCatch, where the final walk covers this plus 1.0, i.e. 3.1 units.
        /// </summary>
        private readonly float _catchDistance = 2.1f;// 被抓到的距离    
        /// <summary>
        /// Each non-final round moves the character right by this much and SlowDown moves it back
        /// by the same amount, so its position is unchanged between rounds.
        /// </summary>
        private readonly float _chaseDistance = 2f; //追逐的总距离
        private readonly float _chaseTime = 1.5f;//追逐所用时间
        /// <summary>
        /// Passed to SlowDown, so the 2 s return trip is slower than the 1.5 s run out.
        /// </summary>
        private readonly float _backTime = 2f; //减速回到原来的位置所用时间;
        private readonly float _endEffectDelayTime = 0.5f;

        public const string NAME = "HsKuaFu0502Block";
        private Animator _characterAni;
        private ZhuiZhu_GobiWidget _sceneWidget;

        private Animator _enemyAnima;

        private Camera _sceneCamera;
        private Transform _cameraEndPoint;

        private GameObject _breatheEffect;
        private GameObject _normalRunEffect;
        private GameObject _enemyRunEffect;

        private GameObject _fastRunEffect;
        private GameObject _boomEffect;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _enemyAnima = this.FindObjectInGame<Animator>("大暑_NOani_0");
            // The enemy starts its run animation as soon as it is found, before any round begins.
            _enemyAnima.SetTrigger("Run");
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEnd");
            _breatheEffect = this.FindObjectInGame("大暑_NOani_0/喘气特效");
            _enemyRunEffect = this.FindObjectInGame("大暑_NOani_0/走路特效");
            _normalRunEffect = this.FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = this.FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = this.FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }

        protected override void InitData()
        {
            base.InitData();
            // Only one item effect is set up; OnFirstInitItem and OnAnswerRight both use index 0.
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
            _characterAni = this.FindObjectInGame<Animator>("多宝_NOani_0");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = this.AddWidget<ZhuiZhu_GobiWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }

        protected override void InitItems(List<string> words)
        {
            // Places the parents of the four items in a fixed layout before the base sets them up,
            // so Items must hold at least four entries.
            Items[0].transform.parent.localPosition = new Vector3(-200, 530, 0);
            Items[1].transform.parent.localPosition = new Vector3(0, 440, 0);
            Items[2].transform.parent.localPosition = new Vector3(75, 245, 0);
            Items[3].transform.parent.localPosition = new Vector3(0, 50, 0);
            base.InitItems(words);
        }

        protected override async UniTask Load()
        {
            // SuppressCancellationThrow keeps a cancelled base load from throwing, so the
            // controller load below still runs.
            await base.Load().SuppressCancellationThrow();
            IRes<RuntimeAnimatorController> anim = await AppCore.Res.LoadAsync<RuntimeAnimatorController>(
                "historystory.seg/animator/多宝跑步追逐.controller",
                Token,
                ReleasePolicy.UntilLoadNext);
            if (anim.IsLoaded)
            {
                // The block can be torn down while the await is pending; returning here keeps the
                // controller from being assigned after that.
                if (Destroyed)
                {
                    return;
                }

                // The loaded controller is wrapped in a new override controller rather than
                // assigned directly.
                AnimatorOverrideController anima = new AnimatorOverrideController(anim.Result);

                _characterAni.runtimeAnimatorController = anima;
            }
        }


        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound(true);
            // 设置初始追逐点;
            _itemEffectTrans[0].position = OnSetPos(_boomEffect.transform.position,_sceneCamera);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // Counted before the tweens start, so the RoundCount check inside the timeout sees
            // this answer.
            _currentRoundCount++;
            PlayPursueFlyTrailEffectSound();
            // Hiding then showing restarts the boom effect from its start.
            App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            var temp = _itemEffectTrans[0];
            var effect = temp.gameObject;

            // Toggling the object off and on restarts the flying effect for this answer.
            effect.SetActive(false);
            effect.SetActive(true);
            // From() makes the effect travel from the item's position to where it already sits,
            // over 1 s; the rest of the round runs only after it lands.
            temp.DOMove(item.transform.position, 1.0f).From().OnComplete(() =>
            {
                PlayPursueFlyFeedbackEffectSound();
                // Runs 0.5 s after landing, about 1.5 s after the answer.
                AddTimeOut(() =>
                {
                    // 加速度时，显示加速度特效
                    App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                    App.Main.EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                    // 动画加速;
                    DOTween.To(() => 0, x => _characterAni.SetFloat("RunSpeed", x), 1f, 0.5f)
                        .SetEase(Ease.InOutQuad)
                        .OnComplete(() =>
                        {
                            _characterAni.SetTrigger("伸手");
                        }).SetLink(_characterAni.gameObject);
                    
                    // 尝试逃跑,进行追逐;
                    // 逃跑/追逐音效;
                    PlayLoopRunSound(false);
                    PlayRunSpeedUpSound();
                    // On the last round the chase and slow-down are skipped; GoCatch ends the
                    // round and calls the base handler itself.
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                        return;
                    }

                    // 逃跑结尾增加停顿帧;
                    AddTimeOut(() => { PlayLoopRunSound(true); }, 2.228f);
                    // 展示小男孩逃跑效果;
                    // 展示封面移动效果;
                    _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime)
                        .SetEase(Ease.InOutQuad).SetDelay(0.4f).SetLink(_characterAni.gameObject);
                    // The background speeds up with the arguments shown, and its callback starts
                    // the slow-down, so base.OnAnswerRight is reached only once the character has
                    // moved back.
                    _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
                    {
                        // 结束时减速回到原来的位置;
                        SlowDown(_chaseDistance, _backTime, () => { base.OnAnswerRight(item); });
                    }, 2, 1.0f);
                }, 0.5f);
            }).SetLink(effect);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }

        private IEnumerator PlayBreatheEffect()
        {
            // After the first 0.9 s wait, the effect shows for 0.6 s and hides for 1.0 s, a 1.6 s
            // cycle; the loop has no exit, so it runs until the coroutine is stopped.
            yield return Coro.Wait(0.9f);
            while (true)
            {
                App.Main.EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(0.6f);
                App.Main.EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(1.0f);
            }
        }

        //减速
        private void SlowDown(float dis, float time, Action action)
        {
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            DOTween.To(() => 1f, x => _characterAni.SetFloat("RunSpeed", x), 0.0f, time)
                .SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
            // Moving by -dis undoes the forward chase when dis equals _chaseDistance; action runs
            // only after this move completes.
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -dis, time).SetEase(Ease.InOutQuad).OnComplete(
                () => { action?.Invoke(); }).SetLink(_characterAni.gameObject);
        }


        // 抓住小男孩
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            // The background's speed callback stops it over 0.2 s, so the scene comes to rest
            // while the enemy is caught.
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f);
            }, 1f, 1f);
            // The enemy advances one unit after a 0.4 s delay while its run effect is switched
            // off.
            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right, 1f).SetEase(Ease.InOutQuad).SetDelay(0.4f)
                .SetLink(_enemyAnima.gameObject);
            _enemyRunEffect.SetActive(false);
            yield return Coro.Wait(1f);
            // 抓到的动画;
            _enemyAnima.SetTrigger("累趴");
            // Breathing repeats from here on; see PlayBreatheEffect.
            AddCoroutine(PlayBreatheEffect());
            PlayLoopRunSound(false);
            // 摄像机开始移动;
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject);
            // 等待片刻，小男孩踩住，抬头脸色遗憾;
            yield return Coro.Wait(0.5f);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(0.5f);
            // 玩法小男孩走一段路;
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1.0f), _chaseTime * 0.6f)
                .SetEase(Ease.Linear).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(_chaseTime * 0.6f + 0.2f);
            // 小男孩停住之后;
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            App.Main.EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // Turns the character over 0.3 s to look at a point 10 units along world -z from where
            // it stands.
            _characterAni.transform
                .DOLookAt(_characterAni.transform.position + new Vector3(0, 0, -10f), 0.3f, AxisConstraint.None).SetLink(_characterAni.gameObject);
            // 等待短暂的时间;
            yield return Coro.Wait(1.5f);
            // Reached after 4.6 s of waits (1 + 0.5 + 0.5 + 1.1 + 1.5), which ends the final
            // round.
            base.OnAnswerRight(item);
        }
    }
}
