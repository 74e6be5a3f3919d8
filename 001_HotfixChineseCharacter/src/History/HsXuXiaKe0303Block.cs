/*
 * Runs a chase round game in which each right answer fires an effect from the chosen item to the
 * runner and speeds the runner up. Until the last round, the runner then surges forward and drops
 * back again; the last right answer plays the catch sequence instead. FindGameObject and InitData
 * gather the scene objects, and Load swaps the runner's animator controller. OnAnswerRight chains
 * tweens and timeouts that end in GoChase or GoCatch, and _currentRoundCount picks between them.
 * Both paths call the base OnAnswerRight only after their animation ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using XPI;
using static XPI.Res;
using ILRuntime.Redstone;
using App.Main;
using DG.Tweening.Core;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXuXiaKe0303Block : HsGameBaseBlock
    {
        public const string NAME = "HsXuXiaKe0303Block";

        /// <summary>
        /// Runner animator, found in InitData and given a new controller in Load, then driven by
        /// the RunSpeed float and named triggers.
        /// </summary>
        private Animator _characterAni;
        private Animator _enemyAnima;

        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private ZhuiZhu_RiverSideWidget _sceneWidget;

        private GameObject _normalRunEffect;
        private GameObject _enemyRunEffect;
        private GameObject _fastRunEffect;

        private GameObject _boomEffect;

        /// <summary>
        /// GoChase moves the runner forward by _chaseDistance over _chaseTime and back by the same
        /// distance over _backTime, so the runner ends each round where it began.
        /// </summary>
        private readonly float _chaseDistance = 2f;
        private readonly float _chaseTime = 1.5f;
        private readonly float _backTime = 2f;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _enemyAnima = FindObjectInGame<Animator>("汉字@强盗_互动_移动");
            // The enemy starts its run animation as soon as it is found, so it is already running
            // before any answer.
            _enemyAnima.SetTrigger("Run");

            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");

            // The three run effects are switched off together near the end of GoCatch, and
            // _fastRunEffect is also restarted and hidden each round.
            _enemyRunEffect = FindObjectInGame("汉字@强盗_互动_移动/走路特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }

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
            _sceneWidget = AddWidget<ZhuiZhu_RiverSideWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }

        protected override void InitItems(List<string> words)
        {
            // Fixed local positions for the parents of the first four items are set before the
            // base call lays the items out, so at least four items are needed here.
            Items[0].transform.parent.localPosition = new Vector3(20, 530, 0);
            Items[1].transform.parent.localPosition = new Vector3(220, 440, 0);
            Items[2].transform.parent.localPosition = new Vector3(280, 245, 0);
            Items[3].transform.parent.localPosition = new Vector3(220, 50, 0);
            base.InitItems(words);
        }

        protected override async UniTask Load()
        {
            UniTask task = base.Load();
            // SuppressCancellationThrow lets a cancelled base load fall through instead of
            // throwing, which leaves the Destroyed check below to guard the assignment.
            await task.SuppressCancellationThrow();

            IRes<RuntimeAnimatorController> animatorRes = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/多宝跑步追逐.controller", Token);
            if (animatorRes.IsLoaded && !Destroyed)
            {
                // Wrapping the loaded controller in an AnimatorOverrideController gives the runner
                // its own controller instance built from the loaded one.
                AnimatorOverrideController acontrol = new AnimatorOverrideController(animatorRes.Result);
                _characterAni.runtimeAnimatorController = acontrol;
            }
        }

        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound(true, true);
            // The single fly effect is parked at the boom effect's position, mapped through
            // OnSetPos with the scene camera, and each right answer flies it from the item back to
            // this spot.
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
            // The count rises before the fly tween starts, so the later check sees the updated
            // value: with RoundCount 3, the third right answer gives 3 and runs GoCatch.
            _currentRoundCount++;

            PlayPursueFlyTrailEffectSound();

            // Hiding then showing restarts the boom effect from its start each round, and the same
            // toggle restarts the fly effect below.
            App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);

            Transform fly = _itemEffectTrans[0];

            fly.gameObject.SetActive(false);
            fly.gameObject.SetActive(true);
            // From() makes the tween start at the item's position and end at the fly effect's
            // current spot.
            fly.DOMove(item.transform.position, 1f).From().OnComplete(() =>
            {
                PlayPursueFlyFeedbackEffectSound();

                AddTimeOut(() =>
                {
                    App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                    App.Main.EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);

                    // RunSpeed rises from 0 to 1 over 0.5 s, and GoChase later lowers it from 1
                    // back to 0.
                    DOTween.To(() => 0, x => _characterAni.SetFloat("RunSpeed", x), 1f, 0.5f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
                    PlayLoopRunSound(false, true);
                    PlayRunSpeedUpSound();

                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                    }
                    else
                    {
                        GoChase(item);
                    }

                }, 0.5f);

            }).SetLink(fly.gameObject);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }

        /// <summary>
        /// Final-round coroutine: the enemy slides 5 units left, the background stops, the enemy
        /// disappears and the runner brakes. The camera then moves to the end point and the runner
        /// cheers facing -z. The waits add up to 2.4 + 1 + 0.5 + 0.5 + 1.5 = 5.9 s before the base
        /// OnAnswerRight runs.
        /// </summary>
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(null, 1f, 1f);
            _enemyAnima.transform.DOBlendableLocalMoveBy(-Vector3.right * 5f, 2f).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_enemyAnima.gameObject);

            // The 2.4 s wait covers the 0.4 s delay plus the 2 s enemy move before the background
            // is told to stop.
            yield return Coro.Wait(2.4f);
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() => _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f), 1f, 1f);

            _enemyAnima.gameObject.SetActive(false);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();

            yield return Coro.Wait(1f);
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject);

            yield return Coro.Wait(0.5f);
            _enemyRunEffect.SetActive(false);
            _normalRunEffect.SetActive(false);
            _fastRunEffect.SetActive(false);
            yield return Coro.Wait(0.5f);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();

            // Looking at a point 10 units along -z turns the runner to face that direction over
            // 0.3 s.
            _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0, 0, -10), 0.3f).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);
            base.OnAnswerRight(item);
        }

        /// <summary>
        /// Normal round: the runner moves _chaseDistance right after a 0.4 s delay. In the callback
        /// given to OnSpeed, the fast effect is hidden, RunSpeed eases from 1 to 0 and the runner
        /// moves back by the same distance over _backTime. The base OnAnswerRight runs only when
        /// that return move completes.
        /// </summary>
        public void GoChase(HsGameItemBaseWidget item)
        {
            // Restores the run loop sound after 2.228 s, replacing the sound set in OnAnswerRight.
            AddTimeOut(() =>
            {
                PlayLoopRunSound(true, true);
            }, 2.228f);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                DOTween.To(() => 1f, x => _characterAni.SetFloat("RunSpeed", x), 0f, _backTime).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
                _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -_chaseDistance, _backTime).SetEase(Ease.InOutQuad).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                }).SetLink(_characterAni.gameObject);
            }, 2f, 1f);
        }
    }
}
