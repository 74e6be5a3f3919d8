/*
 * Runs a chase round in which the character, 多宝_NOani_0, pursues an enemy, 处暑_NOani_0, across a
 * scrolling background. Each right answer flies the item effect from the chosen item back to the
 * boom-effect spot. After a further 0.5 s the character speeds up and runs forward. On rounds
 * before the last, SlowDown brings it back to where it started, and the round then ends through
 * base.OnAnswerRight. On the last round, GoCatch runs a timed catch scene instead and hands off to
 * base.OnAnswerRight only at its end.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWeiQing0502Block : HsGameBaseBlock
    {
        private readonly float _catchDistance = 2.1f;

        /// <summary>
        /// Each non-final round moves the character 2 units right over _chaseTime (1.5 s), and
        /// SlowDown moves it 2 units left over _backTime (2 s), so its net offset after a round is
        /// zero.
        /// </summary>
        private readonly float _chaseDistance = 2f;

        private readonly float _chaseTime = 1.5f;

        private readonly float _backTime = 2f;

        public const string NAME = "HsWeiQing0502Block";

        private Animator _characterAni;

        private Animator _enemyAnima;

        private Camera _sceneCamera;

        private Transform _cameraEndPoint;

        private GameObject _breatheEffect;

        private GameObject _normalRunEffect;

        private GameObject _enemyRunEffect;

        private GameObject _fastRunEffect;

        private GameObject _boomEffect;

        private ZhuiZhu_DesertWidget _sceneWidget;


        protected override void FindGameObject()
        {
            base.FindGameObject();
            _enemyAnima = FindObjectInGame<Animator>("处暑_NOani_0");
            // The enemy's "Fly" trigger is set as soon as its Animator is found.
            _enemyAnima.SetTrigger("Fly");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _breatheEffect = FindObjectInGame("处暑_NOani_0/喘气特效");
            _enemyRunEffect = FindObjectInGame("处暑_NOani_0/走路特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }

        protected override void InitData()
        {
            base.InitData();
            // Only one item effect is requested, so _itemEffectTrans[0] is the only effect
            // transform this class uses.
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
            // _characterAni is found here, and Load later replaces its controller.
            _characterAni = FindObjectInGame<Animator>("多宝_NOani_0");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            ZhuiZhu_DesertWidget widget = AddWidget<ZhuiZhu_DesertWidget>(_sceneObj.transform);
            widget.InitBackgroundAutoMove();
            _sceneWidget = widget;
        }

        protected override void InitItems(List<string> words)
        {
            // The four item parents are positioned before base.InitItems runs, which assumes Items
            // holds at least four entries.
            Items[0].transform.parent.localPosition = new Vector3(-200f, 530f, 0f);
            Items[1].transform.parent.localPosition = new Vector3(0f, 440f, 0f);
            Items[2].transform.parent.localPosition = new Vector3(75f, 245f, 0f);
            Items[3].transform.parent.localPosition = new Vector3(0f, 50f, 0f);
            base.InitItems(words);
        }

        protected override async Cysharp.Threading.Tasks.UniTask Load()
        {
            // Cancellation of the base load is suppressed so the controller load still runs. Its
            // result is applied only if it loaded and the block was not destroyed meanwhile.
            await base.Load().SuppressCancellationThrow();
            IRes<RuntimeAnimatorController> res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>(
                $"historystory.seg/animator/多宝跑步追逐.controller", Token);
            if (res.IsLoaded && !Destroyed)
            {
                // The character gets an override controller that wraps the loaded chase
                // controller.
                AnimatorOverrideController controller =
                    new AnimatorOverrideController(res.Result);
                _characterAni.runtimeAnimatorController = controller;
            }
        }

        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound();
            // The item effect rests at the screen position of the 3D boom effect, projected
            // through the scene camera.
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
            // The round counter is bumped before the delayed callbacks, so the final-round check
            // at the end sees this answer.
            _currentRoundCount++;
            PlayPursueFlyTrailEffectSound();
            // Hiding and then showing the holders restarts the boom effect; toggling the active
            // state below does the same for the item effect.
            App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            Transform itemEffectTrans = _itemEffectTrans[0];
            GameObject gameObject = itemEffectTrans.gameObject;
            gameObject.SetActive(false);
            gameObject.SetActive(true);
            // With From(), the effect jumps to the item's position and travels back to its resting
            // spot in 1 s.
            itemEffectTrans
                .DOMove(item.transform.position, 1f)
                .From()
                .OnComplete(delegate
                {
                    PlayPursueFlyFeedbackEffectSound();
                    AddTimeOut(delegate
                    {
                        App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                        App.Main.EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                        // RunSpeed ramps from 0 to 1 over 0.5 s, and only then is the 伸手 trigger
                        // fired.
                        DOTween.To(() => 0f, delegate(float x) { _characterAni.SetFloat("RunSpeed", x); }, 1f, 0.5f)
                            .SetEase(Ease.InOutQuad)
                            .OnComplete(() => { _characterAni.SetTrigger("伸手"); })
                            .SetLink(_characterAni.gameObject);
                        PlayLoopRunSound(loop: false);
                        PlayRunSpeedUpSound();
                        if (_currentRoundCount == RoundCount)
                        {
                            // On the last round the catch sequence replaces the slow-down, and
                            // base.OnAnswerRight is called from GoCatch instead.
                            AddCoroutine(GoCatch(item));
                        }
                        else
                        {
                            // The looping run sound starts again 2.228 s later, after being
                            // switched by the loop: false call above.
                            AddTimeOut(delegate { PlayLoopRunSound(); }, 2.228f);
                            // The forward move starts after 0.4 s and lasts 1.5 s, finishing at
                            // 1.9 s.
                            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime)
                                .SetDelay(0.4f)
                                .SetEase(Ease.InOutQuad)
                                .SetLink(_characterAni.gameObject);
                            // The background speed-up's completion callback starts SlowDown, and
                            // the round ends only when SlowDown's move completes.
                            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(delegate
                            {
                                SlowDown(_chaseDistance, _backTime, delegate
                                {
                                    base.OnAnswerRight(item);
                                });
                            }, 2f, 1f);
                        }
                    }, 0.5f);
                })
                .SetLink(gameObject);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }

        /// <summary>
        /// Waits 0.9 s, then loops forever: the breathing effect shows for 0.6 s and hides for 1 s,
        /// a 1.6 s cycle. It stops only when the coroutine itself is stopped.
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
        /// Ramps RunSpeed from 1 to 0 and moves the character dis units left, both over the same
        /// time and easing. action runs when the move completes, so with (2, 2) the chase offset is
        /// undone in 2 s before the callback.
        /// </summary>
        private void SlowDown(float dis, float time, System.Action action)
        {
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            DOTween.To(() => 1f, delegate(float x) { _characterAni.SetFloat("RunSpeed", x); }, 0f, time)
                .SetEase(Ease.InOutQuad)
                .SetLink(_characterAni.gameObject);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (0f - dis), time)
                .SetEase(Ease.InOutQuad)
                .OnComplete(delegate { action?.Invoke(); })
                .SetLink(_characterAni.gameObject);
        }

        /// <summary>
        /// Timeline: at 0 s the background speeds up then stops, and the enemy moves 1 unit right
        /// between 0.4 and 1.4 s. At 1 s the enemy collapses, breathing starts, and the camera
        /// heads to CameraEnd over 1 s. At 1.5 s the character brakes. At 2 s it runs 3.1 units in
        /// 0.9 s. At 3.1 s it celebrates. At 4.6 s the round ends.
        /// </summary>
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(delegate { _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f); },
                1f, 1f);
            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right, 1f).SetDelay(0.4f).SetEase(Ease.InOutQuad)
                .SetLink(_enemyAnima.gameObject);
            _enemyRunEffect.SetActive(false);
            yield return Coro.Wait(1f);
            _enemyAnima.SetTrigger("累趴");
            AddCoroutine(PlayBreatheEffect());
            PlayLoopRunSound(loop: false);
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject);
            yield return Coro.Wait(0.5f);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(0.5f);
            // Moving _catchDistance + 1 (3.1 units) over _chaseTime * 0.6 (0.9 s) takes the
            // character past the enemy. The wait below adds 0.2 s so the move has finished first.
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1f), _chaseTime * 0.6f)
                .SetEase(Ease.Linear)
                .SetLink(_characterAni.gameObject);
            yield return Coro.Wait(_chaseTime * 0.6f + 0.2f);
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            App.Main.EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // Looking at a point 10 units down world −Z turns the character to face that direction
            // over 0.3 s.
            _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0, 0, -10f), 0.3f)
                .SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);
            base.OnAnswerRight(item);
        }
    }
}
