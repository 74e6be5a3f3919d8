/*
 * Runs a chase round in which a flying character pursues an enemy over an auto-scrolling
 * background. Each right answer sends a single pursuit effect from the chosen item toward the
 * character. It then speeds the character up and picks one of two paths. GoChase makes a short
 * surge and returns the character to its place. On the final round, GoCatch runs a timed coroutine
 * in which the enemy pulls ahead and disappears, the scene stops and the camera moves. Both paths
 * call the base OnAnswerRight only at the end, so each round finishes after its animation.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using ILRuntime.Redstone;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 多宝
    /// </summary>
    public class HsXuXiaKe0502Block : HsGameBaseBlock
    {
        public const string NAME = "HsXuXiaKe0502Block";

        private Animator _enemyAnima;
        private Animator _characterAni;

        private ZhuiZhu_SpaceWidget _sceneWidget;

        private Camera _sceneCamera;

        private Transform _cameraEndPoint;

        private GameObject _boomEffect;

        private readonly float _catchDistance = 2f;
        private readonly float _chaseDistance = 1.8f;
        private readonly float _chaseTime = 1.5f;
        private readonly float _backTime = 2f;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            _sceneWidget = AddWidget<ZhuiZhu_SpaceWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _enemyAnima = FindObjectInGame<Animator>("多宝_NOani_0");
            _characterAni = FindObjectInGame<Animator>("大寒_NOani_0");
            // Fly is triggered as soon as the character is found, before loading finishes.
            _characterAni.SetTrigger("Fly");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _boomEffect = FindObjectInGame("大寒_NOani_0/加速能量反馈特效");
        }

        protected override void InitItems(List<string> words)
        {
            // The four item parents are placed at fixed local positions before base setup, so this
            // needs at least four items.
            Items[0].transform.parent.localPosition = new Vector3(120f, 650f, 0f);
            Items[1].transform.parent.localPosition = new Vector3(320f, 560f, 0f);
            Items[2].transform.parent.localPosition = new Vector3(380, 365, 0);
            Items[3].transform.parent.localPosition = new Vector3(320f, 170f, 0f);
            base.InitItems(words);
        }

        protected override async UniTask Load()
        {
            // The base load runs first. The enemy controller is only swapped once that load has
            // finished and the block is still alive.
            await base.Load().SuppressCancellationThrow();
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>(
                "historystory.seg/animator/多宝跑步追逐.controller",
                Token);
            if (res.IsLoaded && !Destroyed)
            {
                // Wraps the loaded controller in an override controller and assigns it to the
                // enemy Animator found again here.
                var anim = new AnimatorOverrideController(res.Result);
                _enemyAnima = FindObjectInGame<Animator>("多宝_NOani_0");
                _enemyAnima.runtimeAnimatorController = anim;
            }
        }

        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound(true);
            // Moves the single pursuit effect to the boom effect's position, adjusted through
            // OnSetPos.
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
            // Counted before the tweens, so the last-round check in the delayed callback below
            // compares the updated count.
            _currentRoundCount++;

            PlayPursueFlyTrailEffectSound();

            // Hiding and then showing the holders, and toggling the effect object off and on,
            // restarts both effects from the start.
            App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);

            var t = _itemEffectTrans[0];
            var effect = t.gameObject;
            effect.SetActive(false);
            effect.SetActive(true);
            // With From(), the effect flies over 1s from the chosen item back to its fixed spot
            // beside the character.
            t.DOMove(item.transform.position, 1f)
                .From()
                .OnComplete(() =>
                {
                    PlayPursueFlyFeedbackEffectSound();

                    AddTimeOut(() =>
                    {
                        _characterAni.SetTrigger("SpeedUp");
                        PlayLoopRunSound(false);
                        PlayRunSpeedUpSound();

                        // This choice runs about 1.5s after the answer: 1s of flight plus the 0.5s
                        // timeout.
                        if (_currentRoundCount == RoundCount)
                            AddCoroutine(GoCatch(item));
                        else
                            GoChase(item);
                    }, 0.5f);
                })
                .SetLink(effect);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }

        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(null, 1f, 1f);

            // The enemy drifts 5 units along -x over 2s after a 0.4s delay. The 2.4s wait below
            // matches that delay plus the duration.
            _enemyAnima.transform.DOBlendableLocalMoveBy(-Vector3.right * 5, 2f)
                .SetEase(Ease.InOutQuad)
                .SetDelay(0.4f)
                .SetLink(_enemyAnima.gameObject);
            yield return Coro.Wait(2.4f);
            // The callback stops the background over 0.2s once this speed change finishes.
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() => { _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f); },
                1f, 1f);
            _enemyAnima.gameObject.SetActive(false);
            _characterAni.SetTrigger("Idle");


            PlayBrakeSound();


            yield return Coro.Wait(1f);
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f)
                .SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f)
                .SetLink(_sceneCamera.gameObject);

            yield return Coro.Wait(1f);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // AxisConstraint.Y limits the turn to yaw, so the character faces the camera without
            // tilting.
            _characterAni.transform.DOLookAt(_sceneCamera.transform.position, 0.3f, AxisConstraint.Y).SetLink(_characterAni.gameObject);

            yield return Coro.Wait(1.5f);
            // The base right-answer handling comes about 5.9s after the coroutine starts: 2.4s,
            // 1s, 1s and 1.5s of waits.
            base.OnAnswerRight(item);
        }

        public void GoChase(HsGameItemBaseWidget item)
        {
            // The looping run sound, stopped in OnAnswerRight, resumes after 2.228s.
            AddTimeOut(() => { PlayLoopRunSound(true); }, 2.228f);
            // A blendable move adds +1.8 on x over 1.5s after a 0.4s delay. The matching -1.8 move
            // in the callback leaves the character's net position unchanged after each round.
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime)
                .SetEase(Ease.InOutQuad)
                .SetDelay(0.4f)
                .SetLink(_characterAni.gameObject);

            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                _characterAni.SetTrigger("SpeedDown");
                _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -_chaseDistance,
                        _backTime)
                    .SetEase(Ease.InOutQuad)
                    .OnComplete(() => { base.OnAnswerRight(item); })
                    .SetLink(_characterAni.gameObject);
            }, 2f, 1f);
        }
    }
}
