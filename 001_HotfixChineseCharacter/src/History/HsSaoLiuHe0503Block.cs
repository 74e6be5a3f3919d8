/*
 * A chase minigame block in which each right answer launches the single item effect from the
 * chosen item to the boost effect's spot and then spurs the character into a short sprint. On the
 * last round, GoCatch stages the catch instead. Load swaps an override controller onto the
 * character animator that InitData found. On other rounds, the character speeds up, slides right
 * while the background speeds up, and SlowDown eases everything back before the base right-answer
 * handling runs. _currentRoundCount, incremented on each right answer and compared with
 * RoundCount, picks which of the two paths runs.
 */
using System;
using System.Collections;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine;
using DG.Tweening;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSaoLiuHe0503Block : HsGameBaseBlock
    {
        public const string NAME = "HsSaoLiuHe0503Block";
        private readonly float _catchDistance = 2.1f;
        /// <summary>
        /// Each ordinary round moves the character right by this amount over _chaseTime (2 over
        /// 1.5s) and SlowDown moves it left by the same amount over _backTime (2 over 2s), so the
        /// net offset is zero.
        /// </summary>
        private readonly float _chaseDistance = 2f;
        private readonly float _chaseTime = 1.5f;
        private readonly float _backTime = 2f;
        private Animator _characterAni;
        private Animator _enemyAnima;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private GameObject _breatheEffect;
        private GameObject _normalRunEffect;
        private GameObject _enemyRunEffect;
        private GameObject _fastRunEffect;
        private GameObject _boomEffect;
        private ZhuiZhu_StreetChunQiuWidget _sceneWidget;

        protected override void InitData()
        {
            base.InitData();

            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
            // Load assigns a controller to this animator, so it must be found here, before Load
            // runs.
            _characterAni = FindObjectInGame<Animator>("多宝_NOani_0");
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            _sceneWidget = AddWidget<ZhuiZhu_StreetChunQiuWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }

        protected override void InitItems(System.Collections.Generic.List<string> words)
        {
            // Parent containers are placed before the base setup runs; indexes 0 to 3 require at
            // least four items.
            Items[0].transform.parent.localPosition = new Vector3(-200f, 530f, 0f);
            Items[1].transform.parent.localPosition = new Vector3(0f, 440f, 0f);
            Items[2].transform.parent.localPosition = new Vector3(75f, 245f, 0f);
            Items[3].transform.parent.localPosition = new Vector3(0f, 50f, 0f);

            base.InitItems(words);
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            IRes<RuntimeAnimatorController> runtimeAnimator = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/多宝跑步追逐.controller", Token);
            // If loading fails or the block is destroyed while waiting, the character keeps its
            // current controller.
            if (!runtimeAnimator.IsLoaded || Destroyed)
            {
                return;
            }

            AnimatorOverrideController overrideController = new AnimatorOverrideController(runtimeAnimator.Result);
            _characterAni.runtimeAnimatorController = overrideController;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _enemyAnima = FindObjectInGame<Animator>("辰龙_NOani_0");
            _enemyAnima.SetTrigger("飞");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _breatheEffect = FindObjectInGame("辰龙_NOani_0/喘气特效");
            _enemyRunEffect = FindObjectInGame("辰龙_NOani_0/走路特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }

        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound(true);
            // Puts the one item effect at the boost effect's position as projected through the
            // scene camera; the fly tween in OnAnswerRight ends here.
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
            // Hiding before showing restarts the boost effect even if it is still playing.
            App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);

            //添加特效
            Transform effectTransform = _itemEffectTrans[0];
            GameObject effectObj = effectTransform.gameObject;
            // Deactivating and then reactivating the object restarts the effect's playback from
            // the beginning.
            effectObj.SetActive(false);
            effectObj.SetActive(true);
            // From() makes the tween start at the answered item and end at the effect's current
            // position, near the boost effect.
            effectTransform.DOMove(item.transform.position, 1f).From().OnComplete(() =>
            {
                PlayPursueFlyFeedbackEffectSound();
                AddTimeOut(() =>
                {
                    App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                    App.Main.EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                    // RunSpeed ramps from 0 to 1 over 0.5s, and the reach trigger fires only once
                    // the ramp completes.
                    DOTween.To(() => 0f, x => { _characterAni.SetFloat("RunSpeed", x); }, 1f, 0.5f).SetEase(Ease.InOutQuad).OnComplete(() =>
                    {
                        _characterAni.SetTrigger("伸手");
                    }).SetLink(_characterAni.gameObject);

                    PlayLoopRunSound(false);
                    PlayRunSpeedUpSound();
                    // The count was incremented at the top of this method, so the last right
                    // answer takes the catch path.
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                    }
                    else
                    {
                        // The looping run sound resumes 2.228s after it was stopped, so that it
                        // overlaps the speed-up sound.
                        AddTimeOut(() =>
                        {
                            PlayLoopRunSound(true);
                        }, 2.228f);

                        _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime).SetDelay(0.4f).SetEase(Ease.InOutQuad)
                            .SetLink(_characterAni.gameObject);

                        // The next round starts only when SlowDown's move finishes, because
                        // base.OnAnswerRight is invoked from that completion callback.
                        _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
                        {
                            SlowDown(_chaseDistance, _backTime, () => { base.OnAnswerRight(item); });
                        }, 2, 1f);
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
        /// After a 0.9s delay, the effect cycles 0.6s shown and 1s hidden; the loop has no exit and
        /// ends only when the coroutine is stopped.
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
        /// RunSpeed drops from 1 to 0 while the character moves left by dis over time; action runs
        /// on completion of the move, not of the speed tween.
        /// </summary>
        private void SlowDown(float dis, float time, Action action)
        {
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);

            DOTween.To(() => 1f, x => { _characterAni.SetFloat("RunSpeed", x); }, 0f, time)
                .SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -dis, time).SetEase(Ease.InOutQuad)
                .OnComplete(() => { action?.Invoke(); }).SetLink(_characterAni.gameObject);
        }

        /// <summary>
        /// Timeline from the start: the enemy moves right from 0.4s to 1.4s, collapses at 1s while
        /// the camera turns, and the character brakes at 1.5s. At 2s it runs 3.1 units in 0.9s,
        /// celebrates at 3.1s, and hands off to the base handler at 4.6s.
        /// </summary>
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f);
            }, 1, 1f);

            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right, 1f).SetDelay(0.4f).SetEase(Ease.InOutQuad)
                .SetLink(_enemyAnima.gameObject);
            _enemyRunEffect.SetActive(false);
            yield return Coro.Wait(1f);

            _enemyAnima.SetTrigger("累趴");
            AddCoroutine(PlayBreatheEffect());
            PlayLoopRunSound(false);

            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject);

            yield return Coro.Wait(0.5f);

            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();

            yield return Coro.Wait(0.5f);

            // _catchDistance + 1 = 3.1 units over _chaseTime * 0.6 = 0.9s, linear so the speed is
            // constant.
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1f), _chaseTime * 0.6f).SetEase(Ease.Linear).SetLink(_characterAni.gameObject);

            yield return Coro.Wait(_chaseTime * 0.6f + 0.2f);

            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            App.Main.EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // Looks at a point 10 units toward negative z from the character, turning it to face
            // that way.
            _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0, 0, -10f), 0.3f)
                .SetLink(_characterAni.gameObject);

            yield return Coro.Wait(1.5f);

            base.OnAnswerRight(item);
        }
    }
}
